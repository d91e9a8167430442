/*
 * Trigger pad that, when the player enters, sets its animator's step flag, queues Character's
 * bullet-starter sound and raises onEnter. Character calls MoveFirePoint on entry to place the
 * player's fire point at this pad's inspector coordinates and angle before shooting.
 */
using UnityEngine;
using UnityEngine.Events;

public class BulletStarter : MonoBehaviour
{
    private Character player;
    public UnityEvent onEnter;
    public Animator anim;

    public float axisX;
    public float axisY;
    public float axisZ;
    public float rotation;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("PlayerMaster").GetComponent<Character>();
    }

    public void MoveFirePoint()
    {
        Vector3 parentPosition = new Vector3(axisX, axisY, axisZ);

        player.firePoint.position = parentPosition;
        // Bullets fly along the fire point's right axis, so a rotation of 90 sends them upward.
        player.firePoint.rotation = Quaternion.Euler(0, 0, rotation);
        player.noiseRender.color = new Color(1f, 1f, 1f, 0.37f);
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            anim.SetBool("step", true);
            player.sfxBulletStarterPlay = true;
            onEnter.Invoke();

        }   
    }
}

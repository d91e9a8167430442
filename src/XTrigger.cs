/*
 * Counts a hit when an object tagged Player enters this 2D trigger. It then detaches the point
 * object, adds one to the player's X count, sets the flag that asks for a sound, and starts the
 * explosion animation.
 */
using UnityEngine;

public class XTrigger : MonoBehaviour
{
    private Character player;
    public Animator aPointAnim;
    public Transform aPointTransf;
    private BoxCollider2D xCollider;
    public SpriteRenderer xSprite;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("PlayerMaster").GetComponent<Character>();
        xCollider = gameObject.GetComponent<BoxCollider2D>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if(collision.tag == "Player")
        {
            aPointTransf.SetParent(null);
            player.countX++;
            player.sfxAPointPlay = true;
            // Turning off the collider means this trigger counts at most once.
            xCollider.enabled = false;
            Debug.Log("Count X");
            aPointAnim.SetBool("explo", true);
        }
    }
}

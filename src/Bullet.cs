/*
 * Projectile that reacts to what it touches. On reaching the player it puts the shared Character
 * into its hit state: it flags the tied barrier, reattaches the barrier to the player, stops and
 * resets move counting, turns the camera background red and removes every object tagged Bullet. In
 * turn-based mode Character.MoveBullet calls MoveTurn after each player step, which moves the
 * bullet one unit along its local right axis; otherwise Character.Shoot gives rb a velocity.
 * Touching an Obstacle-tagged collider removes the bullet.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class Bullet : MonoBehaviour
{
    public float speed = 20f;
    private Character player;
    private BoxCollider2D trigger;
    public Rigidbody2D rb;
    private Animator endAnim;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("PlayerMaster").GetComponent<Character>();
    }

    public void MoveTurn() {
        transform.position += transform.right;
    }


    private void OnTriggerEnter2D(Collider2D col)
    {

            if (col.tag == "Player")
            {
                player.tiedBarrier = true;
                player.laidBarrier = false;
                player.noiseAfterHit = true;

                player.HittedByBullet.Invoke();

                // Destroy only takes effect at the end of the frame, so the player updates below
                // still run.
                Destroy(gameObject);

                player.countHitByBullet++;
                player.barrierTransf.SetParent(player.transform);
                player.isHoldingBarrier = true;
                player.canCountMove = false;
                player.countMove = 0;

                player.cam.backgroundColor = new Color(1, 0, 0);

                foreach (GameObject currObj in GameObject.FindGameObjectsWithTag("Bullet"))
                {
                    Destroy(currObj);
                }

                foreach (GameObject currObj in GameObject.FindGameObjectsWithTag("BulletStarter"))
                {

                }
            }

            if (col.tag == "Obstacle")
            {
                Destroy(gameObject);
            }


    }


}

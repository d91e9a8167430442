/*
 * Ends player control when any collider enters its trigger. It sets Character's endRepeatMove so
 * the timed step right begins, disables movement and barrier release, raises onCollison, and
 * starts a timer that logs the player's position once after 43 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class EndTrigger : MonoBehaviour
{
    private Character player;
    public string nameScene;
    public float timePassed;
    public bool startTime;
    

    public UnityEvent onCollison;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("PlayerMaster").GetComponent<Character>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        player.endRepeatMove = true;
        player.canMove = false;
        player.canLetGoBarrier = false;
        startTime = true;

        onCollison.Invoke();
    }

    // Update is called once per frame
    void Update()
    {
        if(startTime == true) {
            timePassed += Time.deltaTime;
        }
        if(timePassed >= 43 && startTime == true) {
            Debug.Log(player.transform.position);
            startTime = false;
        }
    }
}

/*
 * Grid-stepping player controller. Arrow keys move moveObj one unit when MoveToPosition finds the
 * target points free of whatStopsMovement colliders, and each successful step advances turn-based
 * bullets, records the direction, leaves a trail and queues a sound. Space drops the held barrier,
 * which starts phase two. Once countX reaches countXEnd and the player is within one unit of the
 * barrier, Space picks it back up, raising EndPhaseTwo and enabling EndTrigger. Bullet,
 * BulletStarter, EndTrigger and FunctionsScript write many of the public flags and counters here,
 * and Update reacts to them each frame; input is read only while canMove is true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Character : MonoBehaviour
{
    public LayerMask whatStopsMovement;

    /// <summary>
    /// Values start at 1; lastMove holds the direction of the latest successful arrow-key step.
    /// </summary>
    public enum Direction
    {
        Up = 1,
        Right = 2,
        Down = 3,
        Left = 4,
    };

    public Direction lastMove;

    public bool isHoldingBarrier = true;
    public bool isNearBarrier = true;
    public bool tiedBarrier;
    public bool laidBarrier;
    public bool endBarrier;
    /// <summary>
    /// While true, each successful step adds one to countMove; a bullet hit and the barrier pickup
    /// both turn it off.
    /// </summary>
    public bool canCountMove = true;
    public bool canShowEndBarrier = true;
    public bool canShowPlayerTrail = true;
    public bool noiseAfterHit;

    /// <summary>
    /// Start sets this false; FunctionsScript.LetGoBarrier turns it on and EndTrigger turns it off
    /// again.
    /// </summary>
    public bool canLetGoBarrier = true;
    public bool bulletStarter = true;
    public bool noiseAlphaUp;

    public bool endRepeatMove = true;
    public bool testlevel;
    public bool canMove;
    public bool turnBased;
    public int levelNumb;

    public int countMove = 0;
    public int countMoveEnd = 0;

    public int countHitByBullet = 0;
    public int countHitByBulletEnd = 0;

    public int countX = 0;
    public int countXEnd = 0;

    public int countLetGoBarrier = 0;


    public GameObject moveObj;
    public GameObject tiedBarrierObj;
    public GameObject laidBarrierObj;
    public GameObject endBarrierObj;
    public GameObject bulletObj;
    public GameObject playerTrailObj;
    public GameObject apointExploObj;
    public GameObject endTile;
    public GameObject textIntro;
    public GameObject textAfterFirstMove;
    public GameObject textAfterFirstHit;
    public GameObject textAfterFirstLetGoBarrier;
    public GameObject EndBorderCollider;
    public GameObject EndTrigger;
    public GameObject tutoGrabBarrierObj;
    public GameObject tutoCollectObj;

    public Camera cam;

    public Transform moveTranf;
    public Transform barrierTransf;
    public Transform firePoint;

    public Animator endAnim;
    public Animator bsAnim;
    public Animator noiseAnim;
    public Animator tutoMove;
    public Animator tutoSpace;
    public Animator tutoCollect;
    public Animator tutoGrabBarrier;
    public Animator camAnim;

    public SpriteRenderer barrierRender;
    public SpriteRenderer noiseRender;
    public SpriteRenderer bgRender;

    public UnityEvent StartPhaseTwo;
    public UnityEvent HittedByBullet;
    public UnityEvent EndPhaseTwo;
    public UnityEvent ShowEndBarrier;

    public GameObject[] sfxMoveObjs;
    public GameObject sfxClickObj;
    public GameObject sfxBulletStarterObj;
    public GameObject sfxAPointObj;
    /// <summary>
    /// Sound request flags: any script may set one, and the next Update hands it to PlaySFX, which
    /// spawns the sound object and clears the flag.
    /// </summary>
    public bool sfxMovePlay;
    public bool sfxClickPlay;
    public bool sfxBulletStarterPlay;
    public bool sfxAPointPlay;





    /// <summary>
    /// BulletStarter most recently entered, used by BulletManager to place the fire point.
    /// </summary>
    private BulletStarter bs;
    /// <summary>
    /// Noise pulse timing: half a second up to full alpha, then half a second back down to
    /// startAlpha.
    /// </summary>
    private float timeToFade = 0.5f;
    private float distance;
    private float startAlpha;
    private float timeEllapsed = 0;

    // Start is called before the first frame update
    void Start()
    {
        // Calls RepeatTurnRight every 1.1 s after a 1 s delay for the life of the object; it does
        // nothing until EndTrigger sets endRepeatMove.
        InvokeRepeating("RepeatTurnRight", 1f, 1.1f);

        Cursor.visible = false;
        bulletStarter = false;
        canShowEndBarrier = false;
        canLetGoBarrier = false;
        endRepeatMove = false;
        // Same resting noise alpha that BulletStarter.MoveFirePoint and the barrier drop set.
        startAlpha = 0.37f;

       
    }

    // Update is called once per frame
    void Update()
    {
        // Distance is measured before BarrierManager, so the pickup check uses the position from
        // before this frame's step.
        if (canMove) {
            CheckDistance();
            BarrierManager();
            Movement();

            if(countMove == 2 && !testlevel) {
                tutoMove.SetBool("out", true);
                textAfterFirstMove.SetActive(true);
            }

            if(countX == countXEnd && !testlevel){
                canShowEndBarrier = true;
                tutoGrabBarrierObj.SetActive(true);
            }

            if(isHoldingBarrier && canShowEndBarrier) {
                tiedBarrierObj.SetActive(false);
            }

            if(countX == 1 && !testlevel){
                tutoCollect.SetBool("out", true);
            }

            // Runs every frame while both conditions hold, so ShowEndBarrier listeners are invoked
            // repeatedly, not once.
            if(canShowEndBarrier == true && isHoldingBarrier == false) {
              
                 ShowEndBarrier.Invoke();

            }

            // MoveToPosition tests only whatStopsMovement layers, so this layer switch decides
            // whether the end barrier can block steps.
            if(isHoldingBarrier == false) {
                endBarrierObj.layer = LayerMask.NameToLayer("Obstacle");

            }
            else if(isHoldingBarrier  == true) {
                endBarrierObj.layer = LayerMask.NameToLayer("Default");
            }
        }

        



        

        if(noiseAlphaUp) {

                // Alpha rises from startAlpha to 1 over the first timeToFade seconds, then falls
                // back. At 0.25 s, value 0.5 gives about 0.685; at 0.75 s, value is again 0.5, so
                // alpha is again about 0.685.
                timeEllapsed += Time.deltaTime;

                float endAlpha = 1;
                float value = timeEllapsed / timeToFade;
            

                if( timeEllapsed > timeToFade)
                {
                    value = (timeEllapsed - timeToFade) / timeToFade;
                    noiseRender.color = new Color(1, 1, 1, Mathf.Lerp(startAlpha, endAlpha, 1 - value));
                }
                else {noiseRender.color = new Color(1, 1, 1, Mathf.Lerp(startAlpha, endAlpha, value));}

                // After a full second the pulse stops and the timer resets, so the next
                // BulletStarter contact replays it from the start.
                if(timeEllapsed > timeToFade * 2) {
                    noiseAlphaUp = false;
                    timeEllapsed = 0;
                }
        }


        // A bullet hit overrides the pulse and holds the noise fully opaque until the next barrier
        // drop clears noiseAfterHit.
        if(noiseAfterHit) {
            noiseAlphaUp = false;
            noiseRender.color = new Color(1, 1, 1, 1);
        }

        // SFX

        if(sfxMovePlay) {
            // PlaySFX handles every set flag in one call and clears them, so the later checks in
            // this frame usually find nothing left.
            PlaySFX();
        }

        if(sfxClickPlay) {
            PlaySFX();
        }

        if(sfxBulletStarterPlay) {
            PlaySFX();
        }

        if(sfxAPointPlay) {
            PlaySFX();
        }



    }

    void BarrierManager() {

        if ((Input.GetKeyDown(KeyCode.Space)) && isHoldingBarrier == true && canLetGoBarrier == true)
        {
            tiedBarrier = false;
            laidBarrier = true;

            sfxClickPlay = true;

            // Unparenting leaves the barrier at its current world position while the player walks
            // on.
            barrierTransf.SetParent(null);
            isHoldingBarrier = false;
            countMove = 0;
            countLetGoBarrier += 1;

            endAnim.SetBool("open", false);
            tutoSpace.SetBool("out", true);

            noiseAfterHit = false;

            

            // Before any pickup, a drop starts phase two and turns the laid barrier into an
            // obstacle. After a pickup has set endBarrier, a drop instead enables the end border
            // and disables EndTrigger.
            if(endBarrier == false){
                StartPhaseTwo.Invoke();
                laidBarrierObj.layer = LayerMask.NameToLayer("Obstacle");
                noiseRender.color = new Color(1f, 1f, 1f, 0.37f);
                cam.backgroundColor = new Color(0.29f, 0.28f, 0.31f);



                
            } else {

                EndBorderCollider.SetActive(true);
                EndTrigger.SetActive(false);


            }


 
        }

        else if (countX >= countXEnd && (Input.GetKeyDown(KeyCode.Space)) && isHoldingBarrier == false && isNearBarrier == true)
        {

            // Pickup branch: it runs only when the drop branch did not run this frame, and it
            // needs countX at or above countXEnd and the player within one unit of the barrier.
            sfxClickPlay = true;

            endBarrier = true;
            tiedBarrier = false;
            laidBarrier = false;

            EndPhaseTwo.Invoke();

            barrierTransf.SetParent(transform);
            isHoldingBarrier = true;
            canCountMove = false;
            endAnim.SetBool("open", true);
            tutoGrabBarrier.SetBool("out", true);
            laidBarrierObj.layer = LayerMask.NameToLayer("Default");
            

            cam.backgroundColor = new Color(0.53f, 0.81f, 0.92f);

            // endBarrier was set just above, so EndTrigger is enabled on every pickup.
            if(endBarrier == true) {
                
                EndTrigger.SetActive(true);

            }

            
            // Removes every bullet in the scene at the moment of pickup.
            foreach (GameObject currObj in GameObject.FindGameObjectsWithTag("Bullet"))
                {
                    Destroy(currObj);
                }
            
            Debug.Log("Picked up");


            



        }

        

        

    } 

    
    void PlaySFX() {
        if(sfxMovePlay) {
            // Random.Range with int bounds excludes the maximum, so the index is 0, 1 or 2, and
            // sfxMoveObjs needs at least three entries.
            int indx = Random.Range(0,3);
            Instantiate(sfxMoveObjs[indx]);
            sfxMovePlay = false;
        }
        
        if(sfxBulletStarterPlay) {
            Instantiate(sfxBulletStarterObj);
            sfxBulletStarterPlay = false;
        }

        if(sfxClickPlay) {
            Instantiate(sfxClickObj);
            sfxClickPlay = false;
        }

        if(sfxAPointPlay) {
            Instantiate(sfxAPointObj);
            sfxAPointPlay = false;
        }
    }

    void Movement()
    {

      

        // Read once before any key is handled; it becomes the trail position for whichever step
        // succeeds.
        Vector3 prevPosition = transform.position;

        // Each arrow is checked separately, so two arrows pressed in one frame can make two steps.
        // Short-circuit && means MoveToPosition, which performs the move itself, runs only when
        // that key was pressed.
        if (Input.GetKeyDown(KeyCode.UpArrow) && MoveToPosition(new Vector3(0, 1, 0)))
        {

            // Bullets advance after the player's step, one unit per successful move in turn-based
            // mode.
            MoveBullet();
            TurnUp();
            HorizontalOrVertical();

            SpawnTrail(prevPosition);

            sfxMovePlay = true;

        }

        if (Input.GetKeyDown(KeyCode.RightArrow) && MoveToPosition(new Vector3(1, 0, 0)))
        {
            MoveBullet();
            TurnRight();
            HorizontalOrVertical();

            SpawnTrail(prevPosition);

            sfxMovePlay = true;

        }

        if (Input.GetKeyDown(KeyCode.DownArrow) && MoveToPosition(new Vector3(0, -1, 0)))
        {
            MoveBullet();
            TurnDown();
            HorizontalOrVertical();

            SpawnTrail(prevPosition);

            sfxMovePlay = true;

        }


        if (Input.GetKeyDown(KeyCode.LeftArrow) && MoveToPosition(new Vector3(-1, 0, 0)))
        {
  
            MoveBullet();
            TurnLeft();
            HorizontalOrVertical();

            SpawnTrail(prevPosition);

            sfxMovePlay = true;

        }




    }

    /// <summary>
    /// Probes the single point one step away for colliders on whatStopsMovement layers. While
    /// holding the barrier, the target points of both moveObj and tiedBarrierObj must be empty:
    /// moving right fails if the point right of the barrier is blocked, even when the player's is
    /// free. Without the barrier, only moveObj's point is checked. On success it shifts moveObj by
    /// delta and returns true; otherwise nothing moves and it returns false.
    /// </summary>
    bool MoveToPosition(Vector3 delta)
    {
        List<Collider2D> results = new List<Collider2D>();
        List<Collider2D> resultsBarrier = new List<Collider2D>();

        Physics2D.OverlapPoint((moveObj.transform.position) + delta, new ContactFilter2D() { layerMask = whatStopsMovement, useLayerMask = true }, results);
        Physics2D.OverlapPoint((tiedBarrierObj.transform.position) + delta, new ContactFilter2D() { layerMask = whatStopsMovement, useLayerMask = true }, resultsBarrier);
       

        if (isHoldingBarrier == true && results.Count == 0 && resultsBarrier.Count == 0)
        {
            
            moveObj.transform.position += delta;

            return true;

        }

        if (isHoldingBarrier == false &&  results.Count == 0)
        {

            moveObj.transform.position += delta;

            return true;
        }


        return false;
    }

    public void PlayerCanMove(){
        canMove = true;
    }

    /// <summary>
    /// Each Turn method records the step direction and counts it toward countMove unless counting
    /// is switched off.
    /// </summary>
    void TurnUp()
    {

        lastMove = Direction.Up;

        if (canCountMove)
        {
            countMove++;
        }
    }

    void TurnRight()
    {
        

        lastMove = Direction.Right;

        if (canCountMove)
        {
            countMove++;
        }
    }

    void TurnDown()
    {
       

        lastMove = Direction.Down;

        if (canCountMove)
        {
            countMove++;
        }
    }

    void TurnLeft()
    {

        
        lastMove = Direction.Left;

        if (canCountMove)
        {
            countMove++;
        }
    }

    void Shoot()
    {
        // Spawned at the fire point's position and rotation, so it takes the angle set by the last
        // BulletStarter.
        GameObject bullet = Instantiate(bulletObj, firePoint.position, firePoint.rotation);

        // In real-time mode the bullet flies along its right axis at its own speed; in turn-based
        // mode it stays put until MoveBullet steps it.
        if(turnBased == false) {
            Bullet bulletScript = bullet.GetComponent<Bullet>();
            bulletScript.rb.velocity = bullet.transform.right * bulletScript.speed;
        }
        
    }

    void MoveBullet()
    {
        if(turnBased == true)
        foreach(Bullet bullet in FindObjectsOfType<Bullet>()){
            bullet.MoveTurn();
        }
    }

    void SpawnTrail(Vector3 prevPosition)
    {
        if(canShowPlayerTrail == true) {
            // Each trail piece gets a random angle from 0 to 360 degrees, and SetActive(true)
            // makes the copy active even if the template is disabled.
            GameObject playerTrail = Instantiate(playerTrailObj, prevPosition, Quaternion.Euler(0,0, Random.Range(0f, 360f)));
            playerTrail.SetActive(true);
        }
        
    }

    void HorizontalOrVertical()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Entering a BulletStarter starts the noise pulse and fires one bullet right away through
        // BulletManager.
        if (col.tag == "BulletStarter")
        {
            noiseAlphaUp = true;

            bs = col.GetComponent<BulletStarter>();
            bulletStarter = true;
            BulletManager();
        }

    }

    void RepeatTurnRight() {
        // Once EndTrigger has fired, this steps the player right every 1.1 s regardless of
        // canMove; the trail piece is placed before the move, so it is left even when the step is
        // blocked.
        if(endRepeatMove == true) {
            Vector3 prevPosition = transform.position;
            SpawnTrail(prevPosition);
            MoveToPosition(new Vector3(1, 0, 0));
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        // Any trigger exit clears the flag, not only leaving a BulletStarter.
        bulletStarter = false;
    }

    void BulletManager() {
        if(bulletStarter == true)
        {
            bs.MoveFirePoint();
            Shoot();

        }
    }

    void CheckDistance() {

        // A barrier one cell to the side is at distance 1 and counts as near; one cell diagonally
        // is about 1.41 and does not.
        distance = Vector3.Distance(transform.position, barrierTransf.transform.position);

        if(distance > 1) {
            isNearBarrier = false;
        }
        if(distance <= 1){
            isNearBarrier = true;
        }

    }



}

/*
 * Small public actions that toggle animator bools, show or spawn objects, quit, reload the active
 * scene, and write flags and counters on the Character found on the PlayerMaster object at Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class FunctionsScript : MonoBehaviour
{
    private Character player;
    public Animator anim;
    public Animator noiseAnim;
    public Animator camAnim;
    public Animator tutoMoveAnim;
    public Animator creditsAnim;

    public GameObject objToShow;

    public GameObject credits;

    public UnityEvent NextBubble;
    
    void Start()
    {
        player = GameObject.Find("PlayerMaster").GetComponent<Character>();
    }

    public void ShowObject()
    {
        objToShow.SetActive(true);
    }

    public void SpawnObj(GameObject obj)
    {
        Instantiate(obj);
    }

    public void InvokeEvent() {
        NextBubble.Invoke();
    }

    public void CameraStart() {
        camAnim.SetBool("start", true);
    }

    public void CameraEnd() {
        camAnim.SetBool("end", true);
    }

    public void ShowCredits()
    {
        credits.SetActive(true);
    }

    public void ExitCredits() {
        creditsAnim.SetBool("out", true);
    }

    public void QuitApp()
    {
        // Application.Quit has no effect in the editor, where only the print shows.
        Application.Quit();
        print("quit");
    }

    public void RestartLevel()
    {
        // Reloading by build index restarts whichever scene is active, so the same method works in
        // any level.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        print("restart");
    }

    private void Disable()
    {
        gameObject.SetActive(false);
    }

    public void PlayClickSFX()
    {
        // On the next frame Character.Update sees the flag, and PlaySFX spawns the click sound and
        // clears it.
        player.sfxClickPlay = true;
    }

    public void DisableAPoint() {
        gameObject.SetActive(false);
    }

    public void LetGoBarrier() {
        player.canLetGoBarrier = true;
    }

    public void EndBulletStarterAnim() {
        anim.SetBool("step", false);
    }

    public void AddHit()
    {
        player.countHitByBullet += 1;
    }

    public void AddCountLetGoBarrier()
    {
        player.countLetGoBarrier += 1;
    }

    public void EndTutorialSpace() {
        anim.SetBool("out", true);
    }

    public void EndTutorialMove() {
        tutoMoveAnim.SetBool("out", true);
    }

   
}

/*
 * Crossfades among three AudioSources, starting with only tied playing. Each Switch method leaves
 * its one flag set, stops any running fade and starts FadeTrack. FadeTrack plays the chosen source
 * and, over one second, lerps its volume from 0 to 1 while the other two go from 1 to 0, then
 * stops those two and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public bool switchToLaid;
    public bool switchToTied;
    public bool switchToEnd;


    public AudioSource laid;
    public AudioSource tied;
    public AudioSource end;

    private void Start(){
        laid.Stop();
        tied.Play();
        end.Stop();
    }

    private void Update(){
        
    }

    public void SwitchToLaid(){
        // Clears the flags of an interrupted switch and stops its fade, so only this track fades in.
        switchToTied = false;
        switchToEnd = false;
        switchToLaid = true;
        StopAllCoroutines();
        StartCoroutine(FadeTrack());
    }

    public void SwitchToTied(){
        switchToLaid = false;
        switchToEnd = false;
        switchToTied = true;
        StopAllCoroutines();
        StartCoroutine(FadeTrack());
    }

    public void SwitchToEnd(){
        switchToLaid = false;
        switchToTied = false;
        switchToEnd = true;
        StopAllCoroutines();
        StartCoroutine(FadeTrack());
    }

    IEnumerator FadeTrack(){
        float timeToFade = 1;
        float timeEllapsed = 0;

        // Each Switch method leaves only its own flag set, so one of the three blocks runs per
        // fade.
        if(switchToLaid == true){

            // Play restarts the source from the beginning even if it was already playing.
            laid.Play();

           // Volumes follow elapsed frame time: at 0.25 s the incoming track is at 0.25 and the
           // other two are at 0.75.
           while(timeEllapsed < timeToFade){
                laid.volume = Mathf.Lerp(0,1, timeEllapsed/timeToFade);
                tied.volume = Mathf.Lerp(1,0, timeEllapsed/timeToFade);
                end.volume = Mathf.Lerp(1,0, timeEllapsed/timeToFade);

                timeEllapsed += Time.deltaTime;

                yield return null;

           }

           tied.Stop();
           end.Stop();
           switchToLaid = false;
        }

        if(switchToTied == true){

            tied.Play();

            while(timeEllapsed < timeToFade){
                laid.volume = Mathf.Lerp(1,0, timeEllapsed/timeToFade);
                tied.volume = Mathf.Lerp(0,1, timeEllapsed/timeToFade);
                end.volume = Mathf.Lerp(1,0, timeEllapsed/timeToFade);

                timeEllapsed += Time.deltaTime;

                yield return null;

           }

           laid.Stop();
           end.Stop();
           switchToTied = false;

        }

        if(switchToEnd == true){

            end.Play();

            while(timeEllapsed < timeToFade){
                laid.volume = Mathf.Lerp(1,0, timeEllapsed/timeToFade);
                tied.volume = Mathf.Lerp(1,0, timeEllapsed/timeToFade);
                end.volume = Mathf.Lerp(0,1, timeEllapsed/timeToFade);

                timeEllapsed += Time.deltaTime;

                yield return null;

           }

           laid.Stop();
           tied.Stop();
           switchToEnd = false;

        }
    
    }


}

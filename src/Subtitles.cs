using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class Subtitles : MonoBehaviour
{
    // INSPECTOR VARIABLE(S)
    public TMP_Text textBox;
    public List<DialogLine> lines;
    // START IS CALLED BEFORE THE FIRST FRAME UPDATE
    void Start() {
        // Replaces any Inspector reference with the TMP_Text on this GameObject.
        textBox = GetComponent<TMP_Text>();
        StartCoroutine(TheSequence());
    }
    // UPDATE IS CALLED ONCE PER FRAME
    void Update() {

    }
    IEnumerator TheSequence() {

        foreach (DialogLine line in lines) {

            // Each time is a delay after the previous line, not an absolute timestamp; an empty
            // list shows nothing.
            yield return new WaitForSeconds(line.time);
        
            textBox.text = line.text;

            line.onLineStart?.Invoke();
        }
    }
}    

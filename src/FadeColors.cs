using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.Events;

public class FadeColors : MonoBehaviour
{
    public Color targetColor;
    public float time;
    public UnityEvent onEnd;
    public SpriteRenderer sr;
    public Tilemap tm;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The last step snaps to targetColor exactly. Resetting time to 1 means onEnd fires again
        // each second while this stays enabled.
        if (time <= Time.deltaTime)
        {
            // If the remaining time is less than or equal to Time.deltaTime, directly set the color and return early.
            sr.color = targetColor;
            tm.color = targetColor;
            time = 1;
            onEnd.Invoke();
            return;
        }

        // Moving dt/remaining of the remaining gap gives a linear fade. With 1 s left and 0.1 s
        // frames, steps cover a tenth, then a ninth, and so on.
        sr.color = Color.Lerp(sr.color, targetColor, Time.deltaTime / time);
        tm.color = Color.Lerp(tm.color, targetColor, Time.deltaTime / time);
        time -= Time.deltaTime;
    }
}

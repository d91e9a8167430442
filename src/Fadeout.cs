/*
 * Fades the alpha of a SpriteRenderer, UI Image, TextMeshProUGUI or RawImage over startFadeOutTime
 * seconds. FadeOut or FadeIn records the current alpha as the start, resets the countdown and sets
 * one mode; Update then recomputes alpha each frame from the remaining time. When the countdown
 * runs out, a fade-out deactivates this GameObject and raises OnFadeOut, while a fade-in raises
 * OnFadeIn. Any other target type logs an error and leaves the colour unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class Fadeout : MonoBehaviour
{
    public Object whatToFadeOut;
    bool fadeOut;
    bool fadeIn;
    float startOpacity;
    float fadeOutTime = 1f;
    public float startFadeOutTime = 1f;
    public UnityEvent OnFadeIn;
    public UnityEvent OnFadeOut;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (fadeOut || fadeIn)
        {
            if (fadeOutTime > 0)
            {
                fadeOutTime -= Time.deltaTime;
            }
            else
            {
                // The mode is saved before both flags are cleared so the matching event fires;
                // clearing the flags stops Update from finishing again next frame.
                bool wasFadeOut = fadeOut;
                fadeIn = false;
                fadeOut = false;
                if (wasFadeOut)
                {
                    gameObject.SetActive(false);
                    OnFadeOut.Invoke();
                }
                else OnFadeIn.Invoke();
                return;
            }

            float currentOpacity = 0;
            if (fadeOut)
                currentOpacity = startOpacity * (fadeOutTime / startFadeOutTime);
            if (fadeIn)
                currentOpacity = startOpacity + (1-startOpacity) * (1 - (fadeOutTime / startFadeOutTime));
           

           
            if (whatToFadeOut is SpriteRenderer)
            {
                var sR = whatToFadeOut as SpriteRenderer;
                sR.color = new Color(sR.color.r, sR.color.g, sR.color.b, currentOpacity);
            }
            else if (whatToFadeOut is Image)
            {
                var img = whatToFadeOut as Image;
                img.color = new Color(img.color.r, img.color.g, img.color.b, currentOpacity);
                
            }
            else if (whatToFadeOut is TextMeshProUGUI)
            {
                var tmp = whatToFadeOut as TextMeshProUGUI;
                tmp.color = new Color(tmp.color.r, tmp.color.g, tmp.color.b, currentOpacity);
                
            }
            else if (whatToFadeOut is RawImage)
            {
                var img = whatToFadeOut as RawImage;
                img.color = new Color(img.color.r, img.color.g, img.color.b, currentOpacity);
            }
            else
            {
                Debug.LogError("Invalid Object type");
            }
        }
    }

    public void FadeOut()
    { 
        SetStartOpacity();
        fadeOutTime = startFadeOutTime;
        fadeIn = false;
        fadeOut = true;
    }

    public void FadeIn()
    {
        SetStartOpacity();
        fadeOutTime = startFadeOutTime;
        fadeOut = false;
        fadeIn = true;
    }

    void SetStartOpacity()
    {
        if (whatToFadeOut is SpriteRenderer)
        {
            var sR = whatToFadeOut as SpriteRenderer;
            startOpacity = sR.color.a;

        }
        else if (whatToFadeOut is Image)
        {
            var img = whatToFadeOut as Image;
            startOpacity = img.color.a;
            
        }
        else if (whatToFadeOut is TextMeshProUGUI)
        {
            var tmp = whatToFadeOut as TextMeshProUGUI;
            startOpacity = tmp.color.a;
            
        }
        else if (whatToFadeOut is RawImage)
        {
            var img = whatToFadeOut as RawImage;
            startOpacity = img.color.a;
        }
        else
        {
            Debug.LogError("Invalid Object type");
        }
    }


}

using UnityEngine;
using UnityEngine.Events;

public class Menu : MonoBehaviour
{
   public UnityEvent onPress;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true for one frame per press, so onPress fires once per press.
        if(Input.GetKeyDown(KeyCode.Space)) {
            onPress.Invoke();
        }
       
    }
}

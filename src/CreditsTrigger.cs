using UnityEngine;
using UnityEngine.Events;

public class CreditsTrigger : MonoBehaviour
{
    public UnityEvent onEnter;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only colliders tagged "Player" fire onEnter; anything else entering is ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player") {
            onEnter.Invoke();
        }
    }
}

using UnityEngine;

public class SFXManager : MonoBehaviour
{
    private Character player;
    public AudioSource audi;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("PlayerMaster").GetComponent<Character>();
    }

    // Update is called once per frame
    void Update()
    {
        // The audio needs to start playing on or before its first frame, or the object is
        // destroyed at once.
        if(audi.isPlaying == false)
        {
            Destroy(this.gameObject);
        }
    }
}

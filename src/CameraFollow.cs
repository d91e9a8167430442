using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject objectToFollow;
    public float zCoordinate = -10f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the target's position every frame, offset on Z by zCoordinate.
        transform.position = objectToFollow.transform.position + new Vector3(0,0, zCoordinate);
    }
}

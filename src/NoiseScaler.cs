using UnityEngine;

public class NoiseScaler : MonoBehaviour
{
    public Camera targetCamera; // Reference to the camera
    public Transform parentObject; // Parent object (scaling factor)
    public Transform childObject; // Child object to scale

    private void Update()
    {
        // Copy the scale of the parent object to the child object
        childObject.localScale = parentObject.localScale;
    }
}

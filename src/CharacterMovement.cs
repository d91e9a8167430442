/*
 * Moves the object sideways each frame by the last float from ChangeMovement times speed and frame
 * time; that value persists until the input callback sends another.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CharacterMovement : MonoBehaviour
{   
    public float speed = 10f;
    private float horizontalMovement;

    private void Update()
    {
        transform.position += new Vector3(horizontalMovement, 0, 0) * Time.deltaTime * speed;
    }

    public void ChangeMovement(InputAction.CallbackContext context)
    {
        horizontalMovement = context.ReadValue<float>();
    }
}

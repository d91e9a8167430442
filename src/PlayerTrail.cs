/*
 * Destroys its own GameObject when the parameterless Destroy method runs.
 */
using UnityEngine;

public class PlayerTrail : MonoBehaviour
{

    private void Destroy()
    {
        Destroy(gameObject);
    }


}

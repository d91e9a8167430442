/*
 * Sets the named bool parameter on anim to true or false.
 */
using UnityEngine;

public class Parametr : MonoBehaviour
{
    public Animator anim;
    public void SetTrue(string name) {
        anim.SetBool(name, true);
    }

    public void SetFalse(string name) {
        anim.SetBool(name, false);
    }


}

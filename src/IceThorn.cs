/*
 * Plays the thorn's spawn animation as soon as the thorn is created.
 */
using UnityEngine;

public class IceThorn : MonoBehaviour
{
    public Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
        anim.Play("IceThorn_Spawn");
    }
}

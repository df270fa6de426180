/*
 * Destroys its object five seconds after Start, using a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RestFire : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Burning());
    }

    IEnumerator Burning()
    {
        yield return new WaitForSeconds(5f);
        Destroy(gameObject);
    }
}

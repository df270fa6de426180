/*
 * Lights a ray's fire fields one after another, waitTime apart, and after fireDuration puts them
 * out in the same order and spacing. Setting the size stretches the ray along x only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireRay : MonoBehaviour {

    public List<GameObject> fireFields;
    public float waitTime;

    public void SetFireFields(float fireDuration)
    {
        StartCoroutine(ActivateFireFields());
        // Both coroutines start together, so each field stays lit for exactly fireDuration. For
        // example, with five fields, waitTime 0.2 and duration 2, the fields light at 0 to 0.8
        // seconds and go out at 2.0 to 2.8 seconds.
        StartCoroutine(DeactivateFireFields(fireDuration));
    }

    IEnumerator ActivateFireFields()
    {
        foreach(GameObject field in fireFields)
        {
            field.SetActive(true);
            yield return new WaitForSeconds(waitTime);
        }
    }

    IEnumerator DeactivateFireFields(float fireDuration)
    {
        yield return new WaitForSeconds(fireDuration);

        foreach (GameObject field in fireFields)
        {
            field.SetActive(false);
            yield return new WaitForSeconds(waitTime);
        }
    }

    public void SetFireFieldSize(float size)
    {
        Vector3 sizeReal = new Vector3(size, 1, 1);
        gameObject.transform.localScale = sizeReal;
    }
}

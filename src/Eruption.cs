/*
 * Shows a warning spot for waitTime seconds, then swaps it for the explosion object and destroys
 * itself after animationTime; with the defaults the whole eruption lasts one second (0.8 + 0.2).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Eruption : MonoBehaviour
{
    public float waitTime = 0.8f;
    public float animationTime = 0.2f;
    public GameObject aimSpot;
    public GameObject explosion;

    void Start()
    {
        StartCoroutine(SpotEruption());
    }

    private IEnumerator SpotEruption()
    {
        aimSpot.SetActive(true);

        yield return new WaitForSeconds(waitTime);

        aimSpot.SetActive(false);
        explosion.SetActive(true);

        yield return new WaitForSeconds(animationTime);
        Destroy(gameObject);
    }
}

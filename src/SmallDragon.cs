/*
 * Flies from its starting point to the destination in steps, then tells its fire ray to create
 * fire fields for the given duration, jumps back to the start and disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmallDragon : MonoBehaviour
{
    public float speed;
    public float waitTime;
    private Vector3 startPos;
    public GameObject destination;
    private Vector3 destinationPos;
    public FireRay rayOfFire;

    void Start()
    {
        startPos = new Vector3(transform.position.x, transform.position.y, 0);
        destinationPos = destination.transform.position;
    }

    public void CastFireRay(float fireDuration)
    {
        StartCoroutine(FireRayCasting(fireDuration));
    }

    public void SetFireRaySize(float size)
    {
        rayOfFire.SetFireFieldSize(size);
    }

    IEnumerator FireRayCasting (float fireDuration)
    {
        yield return StartCoroutine(FireRayAttack(fireDuration));
        transform.position = startPos;
        gameObject.SetActive(false);
    }

    IEnumerator FireRayAttack (float fireDuration)
    {
        // Each step moves speed times the current frame's deltaTime, but steps are waitTime
        // seconds apart. MoveTowards lands exactly on the target on the last step, which ends the
        // loop.
        while(transform.position != destinationPos)
        {
            float singleStep = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, destinationPos, singleStep);
            yield return new WaitForSeconds (waitTime);
        }
        rayOfFire.SetFireFields(fireDuration);
    }
}

/*
 * Keeps the circle centred on the player every frame and destroys it five seconds after it spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlowCircle : MonoBehaviour
{
    GameObject player;
    void Start()
    {
        // The player is looked up once at start and reused every frame.
        player = FindObjectOfType<Titan_Player>().gameObject;
        transform.position = player.transform.position;
        StartCoroutine(Spinning());
    }

    void Update()
    {
        transform.position = player.transform.position;
    }

    IEnumerator Spinning ()
    {
        yield return new WaitForSeconds (5);
        Destroy(gameObject);
    }
}

/*
 * Teleports the player into the house on touching the door: the fade starts, the player's
 * transform jumps to the waypoint after half a second, and the fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : MonoBehaviour
{
    private Animator doorAnimator;
    public GameObject houseWaypoint;
    private Vector3 waypointPosition;
    public Animator fadeAnim;

    protected void Start()
    {
        doorAnimator = GetComponent<Animator>();
        // The waypoint is read once here with z forced to 0, so moving the waypoint later has no
        // effect.
        waypointPosition = new Vector3(houseWaypoint.transform.position.x, houseWaypoint.transform.position.y, 0);
    }

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player") {
            StartCoroutine(Teleport(collision));
        }
    }

    IEnumerator Teleport(Collider2D collision)
    {
        fadeAnim.SetTrigger("Start");
        yield return new WaitForSeconds(0.5f);
        collision.transform.position = waypointPosition;
        fadeAnim.SetTrigger("End");
    }
}

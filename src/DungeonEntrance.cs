/*
 * Moves the player through a doorway. On contact it starts a screen fade, calls PickUpArrow on the
 * player, turns the music on or off according to outside, and 0.2 seconds later moves the player
 * to the cached destination while the screen is still darkening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungeonEntrance : MonoBehaviour
{
    public GameObject DestinedPosition;
    public FadeManager fadeManager;
    private Vector3 teleportPosition;
    public Animator audioAnim;
    public AudioSource audio;
    public AudioClip song;
    public bool outside;

    void Start()
    {
        // The target is cached once here, so moving DestinedPosition afterwards has no effect.
        teleportPosition = DestinedPosition.transform.position;
        fadeManager = TitanManager.instance.fadeManager;
    }

    protected void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag == "Player")
        {
            StartCoroutine(MovePlayer(collision));
        }
    }

    IEnumerator MovePlayer(Collider2D collision)
    {
        StartCoroutine(fadeManager.FadeInAndOut());
        collision.GetComponent<Titan_PlayerController>().PickUpArrow();
        if(!outside)
        {
            audioAnim.SetBool("playing", false);
        }
        else
        {
            audio.clip = song;
            audio.Play();
            audioAnim.SetBool("playing", true);
        }
        yield return new WaitForSeconds(0.2f);
        collision.transform.position = teleportPosition;
    }
}

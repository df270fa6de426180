/*
 * Any arrow that enters this trigger is handed back to the player through PickUpArrow on the
 * controller found at start.
 */
using UnityEngine;

public class RingOfFire : MonoBehaviour
{
    public Titan_PlayerController player;
    void Start()
    {
        player = FindObjectOfType<Titan_PlayerController>();
    }
    protected void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag == "Arrow")
        {
            player.PickUpArrow();
        }
    }
}

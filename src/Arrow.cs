/*
 * A player entering this trigger picks the arrow up through its Titan_PlayerController.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            collision.GetComponent<Titan_PlayerController>().PickUpArrow();
        }
    }
}

/*
 * Picks up this object's item when a collider with Farm_Player enters its trigger, adding it to
 * the Backpack inventory and destroying the world object.
 */
using UnityEngine;

[RequireComponent(typeof(Item))]
public class Collectable : MonoBehaviour
{
    protected void OnTriggerEnter2D(Collider2D collision)
    {
        Farm_Player player = collision.GetComponent<Farm_Player>();

        if (player)
        {
            Item item = GetComponent<Item>();
            if (item != null)
            {
                player.inventory.Add("Backpack", item);
                Destroy(gameObject);
            }
        }
    }
}

/*
 * Passes arrow hits on this collider to the stone boss, but only while it is not invincible.
 */
using UnityEngine;

public class Hurtbox : MonoBehaviour
{
    public StoneBossFight boss;

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Arrow" && !boss.isInvincible)
        {
            boss.TakeHit();
        }
    }
}

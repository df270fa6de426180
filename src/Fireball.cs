/*
 * Sends a spawned fireball in a straight line toward where the player stood when it spawned, and
 * destroys it when it touches an object tagged FireballDeath.
 */
using UnityEngine;

public class Fireball : MonoBehaviour {

    public float fireballSpeed;
    public GameObject player;
    public Rigidbody2D rb;

    Vector3 direction;
    Vector3 playerPos;

	void Start () {
        // An object tagged Player must exist when the fireball spawns, or this lookup returns
        // null.
        player = GameObject.FindGameObjectWithTag("Player");
        rb = GetComponent<Rigidbody2D>();
        playerPos = new Vector3(player.transform.position.x, player.transform.position.y, 0);
        // The direction is normalized, so every fireball flies at fireballSpeed however far the
        // player is.
        direction = new Vector3(playerPos.x - transform.position.x, playerPos.y - transform.position.y, 0);
        rb.velocity = direction.normalized * fireballSpeed;
	}
	
	void Update () {

	}

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "FireballDeath")
        {
            Destroy(gameObject);
        }
    }
}

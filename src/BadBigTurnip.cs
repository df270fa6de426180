/*
 * Drives a bouncing projectile that starts in a random direction, reflects off most surfaces, and
 * explodes when it touches an arrow or the player. Update records the velocity every frame because
 * by the time OnCollisionEnter2D runs, the collision response has already changed rb.velocity, so
 * the bounce uses the pre-impact value. The explosion coroutine leaves a fire object behind only
 * while the final boss reports phase three.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BadBigTurnip : MonoBehaviour
{
    public float speed;
    private Rigidbody2D rb;
    private FinalBossFight finalBoss;

    private float lastSpeed;
    private Vector3 lastVelocity;

    public GameObject explosion;
    public GameObject restFirePrefab;
    public float animTime;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        finalBoss = FindObjectOfType<FinalBossFight>();
        MoveToRandomDirection();
    }

    void Update()
    {
        lastVelocity = rb.velocity;
    }

    void MoveToRandomDirection()
    {
        // Each axis is drawn from -1 to 1 and not normalized, so the start speed ranges from 0 to
        // about 1.41 times speed; for example (0.3, -0.4) gives 0.5 × speed.
        Vector3 randomDirection = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
        rb.velocity = randomDirection * speed;
    }

    private IEnumerator Explosion()
    {
        // Removing the renderer hides the turnip while the explosion child keeps playing; removing
        // the collider keeps a second touch from starting the explosion again.
        Destroy(GetComponent<SpriteRenderer>());
        Destroy(GetComponent<Collider2D>());
        explosion.SetActive(true);

        yield return new WaitForSeconds(animTime);

        if (finalBoss.inPhaseThree)
        {
            Instantiate(restFirePrefab, transform.position, Quaternion.identity);
        }

        Destroy(gameObject);
    }

    protected void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Arrow" || collision.transform.tag == "Player")
        {
            rb.velocity = Vector3.zero;
            StartCoroutine(Explosion());
        }
        else if(collision.transform.tag == "Attack")
        {
            // Hits tagged Attack are ignored, so the turnip keeps its current velocity.
            return;
        }
        else
        {
            // Reflect off universal walls
            var speed = lastVelocity.magnitude;
            var direction = Vector3.Reflect(lastVelocity.normalized, collision.contacts[0].normal);

            // The bounce keeps the incoming speed but never drops below 2 units per second, so a
            // hit at 0.5 leaves at 2.
            rb.velocity = direction * Mathf.Max(speed, 2);
        }
    }
}

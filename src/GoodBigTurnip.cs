/*
 * Bounces a good turnip around in a random starting direction. An arrow hit removes one of the
 * final boss's shield turnips and destroys this turnip.
 */
using UnityEngine;

public class GoodBigTurnip : MonoBehaviour
{
    public float speed;

    Rigidbody2D rb;
    FinalBossFight finalBoss;
    float lastSpeed;
    Vector3 lastVelocity;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        finalBoss = FindObjectOfType<FinalBossFight>();
        MoveToRandomDirection();
    }

    void Update()
    {
        // The velocity is saved every frame because by the time of the collision callback, physics
        // may already have changed rb.velocity.
        lastVelocity = rb.velocity;
    }

    void MoveToRandomDirection()
    {
        // Each component is in -1 to 1, so the starting speed ranges from 0 to about 1.41 times
        // speed.
        Vector3 dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
        rb.velocity = dir * speed;
    }

    protected void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Arrow")
        {
            finalBoss.LoseTurnip();
            Destroy(gameObject);
        }
        else if (collision.transform.tag == "Attack")
        {

        }
        else
        {
            var speed = lastVelocity.magnitude;
            var direction = Vector3.Reflect(lastVelocity.normalized, collision.contacts[0].normal);
            // Reflects about the contact normal with a floor of 2; for example, a saved speed of
            // 0.5 bounces away at 2.
            rb.velocity = direction * Mathf.Max(speed, 2f);
        }
    }
}

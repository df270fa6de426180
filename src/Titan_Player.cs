/*
 * Tracks the player's hit points. A trigger tagged Attack or Icicle costs one point and starts a
 * short timed invincibility. Slow zones scale the controller's speed on entry and restore it on
 * exit. Each frame, Update copies the controller's dodge invincibility, tints the sprite and
 * hearts while either invincibility holds, and counts down the hit timer. Death is flagged in
 * GetDamaged and handled in the next Update by restoring health, returning the arrow and
 * respawning.
 */
using UnityEngine;

public class Titan_Player : MonoBehaviour
{
    public int maxHP = 3;
    public int currentHP;
    public bool isInvincible;
    public bool isDead;

    public bool damaged;
    public float hitInvincibleTime = 1;
    public bool hitInvincible;
    public float invincibleTimer;

    public float slowedSpeed;

    public Titan_PlayerController playerController;
    public SpriteRenderer renderer;
    public HealthManager healthManager;
    public RespawnManager respawnManager;

    public Color white = new Color(255, 255, 255, 255);
    public Color lightBlue = new Color(0, 255, 255, 255);

    void Start()
    {
        currentHP = maxHP;
        isInvincible = false;
        isDead = false;
        hitInvincible = false;
        damaged = false;

        playerController = GetComponent<Titan_PlayerController>();
        isInvincible = playerController.invincible;
        healthManager = TitanManager.instance.healthManager;
        respawnManager = TitanManager.instance.respawnManager;
    }

    void Update()
    {
        // Copied every frame, so a dodge also blocks damage in GetDamaged.
        isInvincible = playerController.invincible;

        if (isInvincible || hitInvincible)
        {
            healthManager.showInvincible();
            renderer.color = lightBlue;
        } else {
            healthManager.stopInvincible();
            renderer.color = white;
        }

        if (isDead)
        {
            RestoreHealth();
            playerController.PickUpArrow();
            respawnManager.Respawn();
            isDead = false;
        }

        // hitInvincible clears only after the timer runs out, so with hitInvincibleTime 1 it lasts
        // about one second.
        if (invincibleTimer > 0)
        {
            invincibleTimer -= Time.deltaTime;
        } else {
            hitInvincible = false;
        }
    }

    public void RestoreHealth()
    {
        currentHP = maxHP;
        healthManager.RestoreHearts();
    }

    void GetDamaged()
    {
        // Each accepted hit costs one point, so with maxHP 3 the third separate hit sets isDead.
        if (!isInvincible && !hitInvincible)
        {
            currentHP--;
            hitInvincible = true;
            invincibleTimer = hitInvincibleTime;
            damaged = false;
            if (currentHP <= 0)
            {
                isDead = true;
            }
            // The new count may be zero or below when the player dies.
            healthManager.UpdateHearts(currentHP);
        }
       
    }

    public void SetSlowedSpeed(float speed)
    {
        slowedSpeed = speed;
    }

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Attack" || collision.tag == "Icicle")
        {
            if (!damaged)
            {
                damaged = true;
                GetDamaged();
                damaged = false;
            }
        }
        if (collision.tag == "Slow")
        {
            // slowedSpeed is a factor on the current speed, so 0.5 halves it.
            playerController.SlowDown(slowedSpeed);
        }
    }

    protected void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Slow")
        {
            // This resets the speed to base even if the player is aiming or dodging.
            playerController.SpeedUp();
        }
    }
    
}

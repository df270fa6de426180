using System;
using System.Collections.Generic;
using UnityEngine;

public class Titan_PlayerController : MonoBehaviour
{
    // Base movement speed of player
    public float BASE_MOVEMENT_SPEED = 2.0f;
    // Movement speed when  player is aiming
    public float aimingMovementSpeed = 1.0f;
    // How long a player will be blasted back after shooting arrow
    public float SHOOTING_RECOIL_TIME = 0.2f;
    // Movement speed while dodging
    public float dodgingSpeed = 5f;

    [Header("Movement Stats:")]
    public Vector2 movementDirection;
    public float movementSpeed;
    Vector2 lastMovementDirection;


    // Dodge cooldown
    public float BASE_DODGE_CD = 1f;
    // Time taken to perform the dodge
    public float BASE_DODGE_TIME = 1f;

    [Space]
    [Header("Dodging: ")]
    public bool dodging;
    public float dodgeCD;
    public float dodgeTime;

    [Space]
    [Header("Components:")]
    public GameObject player;
    public Rigidbody2D rb;
    public Animator animator;

    // Base arrow flying speed
    public float BASE_ARROW_SPEED = 1f;

    // Speed at which the arrow is pulled back to the player
    public float arrowPullbackSpeed = 6f;

    // Acceleration of arrow pullback
    public float acceleration = 3f;

    // Maximum arrow flying speed
    public float maxSpeed = 12f;

    public Dictionary<Vector2, int> arrowRotation = new Dictionary<Vector2, int>();

    [Space]
    [Header("Arrow: ")]
    public GameObject arrowPrefab;
    GameObject arrow;
    Vector3 arrowStartPosition;
    Vector3 currentArrowPosition;
    public float arrowCD = 1f;
    bool coolingDown;
    bool endOfAiming;
    bool aiming;
    bool dragging;
    bool onPlayer;
    public float shootingRecoil;

    [Space]
    [Header("Misc: ")]
    public bool invincible;
    // Factor of the slow zone the player stands in, 1 outside
    float slowFactor = 1f;


    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();  
    }

    void Start()
    {
        movementSpeed = BASE_MOVEMENT_SPEED;
        arrowStartPosition = arrowPrefab.transform.position;
        onPlayer = true;
        aiming = false;
        endOfAiming = false;
        coolingDown=false;
        dodging = false;
    }

    // Update is called once per frame
    void Update()
    {
        ProcessInputs();
        Move();
        Animate();
        Aim();
        Shoot();
        DragBack();
        Dodge();
    }

    /// <summary>
    /// Reads input and runs the arrow, recoil and dodge timers once per frame.
    /// </summary>
    void ProcessInputs()
    {
        // Default movementDirection at Vector2.zero (stationary)
        // When movementDirection has a value (eg. when moving)
        // lastMovement is updated as well
        // Last movement is used for precise control of bow and arrow
        movementDirection = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        // Keeps the last direction that was not zero and not normalized, so the player still faces
        // that way when standing still. Shoot normalizes it.
        if (movementDirection != Vector2.zero)
        {
            lastMovementDirection = movementDirection;
        }
        movementDirection.Normalize();

        // Aiming input is read only while the arrow is on the player and no dodge is active. The
        // arrow cooldown also counts down only in this state.
        if (onPlayer && !dodging)
        {
            if (!coolingDown)
            {
                aiming = Input.GetKey(KeyCode.E);
                endOfAiming = Input.GetKeyUp(KeyCode.E);
            } else
            {
                arrowCD -= Time.deltaTime;
                if (arrowCD <= 0)
                {
                    coolingDown = false;
                }
            }
        }
        // While the arrow is out, holding E pulls it back and the arrow turns to face the player.
        // Releasing E resets the pullback speed to 4.
        if (!onPlayer)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                Vector2 direction = player.transform.position - arrow.transform.position;
                arrow.transform.rotation = Quaternion.Euler(0,0,Mathf.Atan2(direction.y,direction.x) * Mathf.Rad2Deg);
            }
            if (Input.GetKeyUp(KeyCode.E))
            {
                arrowPullbackSpeed = 4;
            }
            dragging = Input.GetKey(KeyCode.E);
        }

        if (shootingRecoil > 0)
        {
            shootingRecoil -= Time.deltaTime;
        }

        // Setting Player to invincible and dodging
        if (Input.GetKeyDown(KeyCode.Space) && movementDirection != Vector2.zero && dodgeCD <= 0 && dodgeTime <= 0)
        {
            invincible = true;
            dodging = true;
            dodgeTime = BASE_DODGE_TIME;
        }
        // Managing cooldown period before another dodge can be performed
        if (dodgeCD > 0 && !dodging)
        {
            dodgeCD -= Time.deltaTime;
        }
        if (dodgeTime > 0)
        {
            dodgeTime -= Time.deltaTime;
        }
        
    }

    void Move()
    {
        // Velocity is overwritten every frame, so any speed change shows up at once.
        rb.velocity = movementDirection * movementSpeed;
    }

    void Animate()
    {
        if (movementDirection != Vector2.zero)
        {
            animator.SetFloat("Horizontal", movementDirection.x);
            animator.SetFloat("Vertical", movementDirection.y);
        }
        // Input is normalized, so a diagonal gives about 1.41 and a straight move gives 1.
        animator.SetFloat("Speed", Mathf.Abs(movementDirection.x) + Mathf.Abs(movementDirection.y));

        // AimingState is 0.5 while aiming, 1 during shooting recoil and 0 otherwise.
        if (aiming)
        {
            animator.SetFloat("AimingState", 0.5f);
        } else if (shootingRecoil > 0)
        {
            animator.SetFloat("AimingState", 1f);
        } else
        {
            animator.SetFloat("AimingState", 0f);
        }
    }

    /// <summary>
    /// The speed set here stays until Shoot restores the base speed when E is released; both keep a
    /// slow zone's factor.
    /// </summary>
    void Aim()
    {
        if (aiming)
        {
            movementSpeed = aimingMovementSpeed * slowFactor;
        }
    }

    void Shoot()
    {
        // If the player has never moved, this is zero, and the arrow spawns on the player with no
        // velocity.
        Vector2 lastLookedDirection = lastMovementDirection;
        lastLookedDirection.Normalize();
        if (endOfAiming)
        {
            movementSpeed = BASE_MOVEMENT_SPEED * slowFactor;
            shootingRecoil = SHOOTING_RECOIL_TIME;
            onPlayer = false;
            endOfAiming = false;
            // The cooldown restarts at one second each shot.
            arrowCD = 1;
            coolingDown = true;
            // Spawn arrow prefab towards direction vector
            Vector3 arrowStartPosition = new Vector3(transform.position.x + lastLookedDirection.x * 0.75f, transform.position.y + lastLookedDirection.y * 0.75f, 0);
            arrow = Instantiate(arrowPrefab, arrowStartPosition, Quaternion.identity);
            arrow.GetComponent<Rigidbody2D>().velocity = lastLookedDirection * BASE_ARROW_SPEED;
            
            // Turns the sprite to face the flight direction, in degrees.
            arrow.transform.Rotate(0,0,Mathf.Atan2(lastLookedDirection.y,lastLookedDirection.x) * Mathf.Rad2Deg);
        }
    }

    void DragBack()
    {
        // The step uses the speed from before this frame's acceleration.
        float speedDistance = arrowPullbackSpeed * Time.deltaTime;
        if (dragging)
        {
            if (arrow != null)
            {
                // Speed grows while E is held. For example, 4 + 3 × 0.5 = 5.5 after half a second.
                arrowPullbackSpeed += acceleration * Time.deltaTime;
                // The arrow is moved by hand only once both velocity components are at most 5. Its
                // physics velocity is then cleared, so it does not fight the pull.
                if (Mathf.Abs(arrow.GetComponent<Rigidbody2D>().velocity.x) <= 5f && Mathf.Abs(arrow.GetComponent<Rigidbody2D>().velocity.y) <= 5f)
                {
                    arrow.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    arrow.transform.position = Vector3.MoveTowards(arrow.transform.position, player.transform.position, speedDistance);
                }
            }
        }
    }

    /// <summary>
    /// Called when the arrow touches the player and on respawn. It also resets the pullback speed
    /// and ends the pull, so the next shot is not pulled back in its first frame.
    /// </summary>
    public void PickUpArrow()
    {
        Destroy(arrow, 0);
        onPlayer = true;
        dragging = false;
        arrowPullbackSpeed = 4;
    }

    void Dodge()
    {
        if (dodging) 
        {
            movementSpeed = dodgingSpeed * slowFactor;
            
            // The dodge ends once dodgeTime reaches zero. Then the cooldown starts, speed returns
            // to base (still slowed inside a slow zone) and invincibility ends.
            if (dodgeTime <= 0) 
            {
                dodgeCD = BASE_DODGE_CD;
                movementSpeed = BASE_MOVEMENT_SPEED * slowFactor;
                invincible = false;

                dodging = false;
            }
        }
    }


    
    /// <summary>
    /// The factor multiplies whatever speed is current, including aiming or dodging speed.
    /// </summary>
    public void SlowDown(float speed)
    {
        slowFactor = speed;
        movementSpeed = movementSpeed * speed;
    }

    public void SpeedUp()
    {
        // This restores base speed, not the speed before slowing.
        slowFactor = 1f;
        movementSpeed = BASE_MOVEMENT_SPEED;
    }
}

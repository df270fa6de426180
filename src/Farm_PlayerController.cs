/*
 * Sets the rigidbody velocity from raw axis input each frame and drives the walk animation.
 * StopWalk freezes movement until other code sets canWalk back to true.
 */
using UnityEngine;

public class Farm_PlayerController : MonoBehaviour
{
    [Header("Walking attributes:")]
    public float movementSpeed = 2.5f;
    public Vector2 movementDirection;
    public bool canWalk;

    [Space]
    [Header("Components:")]
    public Rigidbody2D rb;
    public Animator animator;

    void Start()
    {
        canWalk = true;
    }

    void Update()
    {
        ProcessInputs();
        if (canWalk)
        {
            Move();
            Animate();
        }
    }

    private void ProcessInputs()
    {
        movementDirection = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        // Normalizing makes diagonal speed equal straight speed; zero input stays zero.
        movementDirection.Normalize();
    }

    private void Move()
    {
        rb.velocity = movementDirection * movementSpeed;
    }

    private void Animate()
    {
        // Facing updates only while moving, so idle keeps the last direction. Speed is |x|+|y|: 1
        // when walking straight, about 1.41 on a diagonal, 0 when idle.
        if (movementDirection != Vector2.zero)
        {
            animator.SetFloat("Horizontal", movementDirection.x);
            animator.SetFloat("Vertical", movementDirection.y);
        }
        animator.SetFloat("Speed", Mathf.Abs(movementDirection.x) + Mathf.Abs(movementDirection.y));
    }

    public void StopWalk()
    {
        canWalk = false;
        rb.velocity = Vector2.zero;
        animator.SetFloat("Speed", 0);
    }

}

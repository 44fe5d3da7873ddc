/*
 * Turns horizontal input and the Jump button into the velocity that the PhysicsObject base
 * applies.
 */
using plarformerbillder.controllers;
using UnityEngine;

public class PlayerPlatformerController : PhysicsObject
{

    public float maxSpeed = 7;
    public float jumpTakeOffSpeed = 7;

    private SpriteRenderer spriteRenderer;
    private Animator animator;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
    }

    protected override void ComputeVelocity()
    {
        Vector2 move = Vector2.zero;
        move.x = Input.GetAxis("Horizontal");

        // A jump starts only on the ground. Releasing Jump while rising halves the upward speed,
        // so short presses give shorter hops.
        if (Input.GetButtonDown("Jump") && grounded)
        {
            velocity.y = jumpTakeOffSpeed;
        }
        else if (Input.GetButtonUp("Jump"))
        {
            if (velocity.y > 0)
            {
                velocity.y = velocity.y * 0.5f;
            }
        }

        // The sprite flips only when input points against its current facing by more than
        // shellRadius, which acts as a dead zone.
        bool flipSprite = (spriteRenderer.flipX ? (move.x > shellRadius) : (move.x < -shellRadius));
        if (flipSprite)
        {
            spriteRenderer.flipX = !spriteRenderer.flipX;
        }

        targetVelocity = move * maxSpeed;
    }

  
}

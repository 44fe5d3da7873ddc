// Replacement of the "PlatformerMotor2D" asset (the platformer motor the hero of the levels moves with): a small motor on the object's Rigidbody2D.
using UnityEngine;

/// <summary>
/// Walk, held jump, ladders, death and revival, worked on the object's Rigidbody2D each FixedUpdate.
/// The owner sets normalizedXMovement (walk, -1..1) and normalizedYMovement (climb, -1..1).
/// </summary>
public class PlatformerMotor2D : MonoBehaviour
{
	public float normalizedXMovement;
	public float normalizedYMovement;

	public float groundSpeed = 3f;
	public float climbSpeed = 2f;
	public float jumpSpeed = 5f;
	// The longest time a held jump keeps rising at jumpSpeed.
	public float jumpHoldTime = 0.2f;

	// Feet point (from the object's position) for the ground check; the ladder check is at the position itself.
	public Vector2 groundCheckOffset = new Vector2(0f, -0.5f);
	public float checkRadius = 0.1f;
	public LayerMask groundLayer;   // layer 8 Ground
	public LayerMask ladderLayer;   // layer 9 Ladder

	private Rigidbody2D rb2D;
	private float gravity;
	private bool grounded;
	private bool climbing;
	private bool killed;
	private float jumpTime;

	void Start()
	{
		rb2D = GetComponent<Rigidbody2D>();
		gravity = rb2D.gravityScale;
	}

	void FixedUpdate()
	{
		Vector2 pos = transform.position;
		grounded = Physics2D.OverlapCircle(pos + groundCheckOffset, checkRadius, groundLayer) != null;
		bool ladder = Physics2D.OverlapCircle(pos, checkRadius, ladderLayer) != null;

		Vector2 v = rb2D.velocity;
		if (killed)
		{
			rb2D.gravityScale = gravity;
			rb2D.velocity = new Vector2(0, v.y);
			return;
		}

		// A ladder is taken by climbing input while touching it, and left when it is no longer touched.
		if (!ladder)
			climbing = false;
		else if (normalizedYMovement != 0 && jumpTime <= 0)
			climbing = true;

		// Gravity is off while climbing, so the hero hangs still without input.
		rb2D.gravityScale = climbing ? 0 : gravity;

		v.x = normalizedXMovement * groundSpeed;
		if (climbing)
			v.y = normalizedYMovement * climbSpeed;

		// A held jump keeps rising until EndJump or the hold limit.
		if (jumpTime > 0)
		{
			v.y = jumpSpeed;
			jumpTime -= Time.deltaTime;
		}
		rb2D.velocity = v;
	}

	/// <summary>
	/// Jumps from the ground or off a ladder; false when neither.
	/// </summary>
	public bool Jump()
	{
		if (killed || (!grounded && !climbing))
			return false;

		climbing = false;
		jumpTime = jumpHoldTime;
		rb2D.gravityScale = gravity;
		rb2D.velocity = new Vector2(rb2D.velocity.x, jumpSpeed);
		return true;
	}

	public void EndJump()
	{
		jumpTime = 0;
	}

	/// <summary>
	/// Lets go of the ladder; it is taken again only by new climbing input.
	/// </summary>
	public void DropFromLadder()
	{
		climbing = false;
		normalizedYMovement = 0;
	}

	public void Kill()
	{
		killed = true;
		climbing = false;
		jumpTime = 0;
	}

	public void Revive()
	{
		killed = false;
		normalizedXMovement = 0;
		normalizedYMovement = 0;
		rb2D.velocity = Vector2.zero;
	}

	public bool IsKill()
	{
		return killed;
	}

	public bool IsOnLadder()
	{
		return climbing;
	}

	public bool IsOnGround()
	{
		return grounded;
	}
}

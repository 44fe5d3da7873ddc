using UnityEngine;

namespace plarformerbillder.controllers
{
	// Gravity and ground for a body moved by code: a Kinematic Rigidbody2D whose velocity this class sets.
	// The body's own collider, if any, is a BoxCollider2D; the ground is any non-trigger collider below it.
	public class PhysicsObject : MonoBehaviour
	{
		protected Vector2 targetVelocity;
		protected bool grounded;
		protected Vector2 velocity;
		protected const float shellRadius = 0.01f;

		Rigidbody2D rb2d;

		protected void Start()
		{
			rb2d = GetComponent<Rigidbody2D>();
			rb2d.bodyType = RigidbodyType2D.Kinematic;
		}

		protected void Update()
		{
			targetVelocity = Vector2.zero;
			ComputeVelocity();
		}

		protected virtual void ComputeVelocity()
		{
		}

		protected void FixedUpdate()
		{
			float dt = Time.deltaTime;
			if (dt <= 0)
			{
				return;
			}

			velocity.y += Physics2D.gravity.y * rb2d.gravityScale * dt;
			velocity.x = targetVelocity.x;

			// Standing on something: stop falling.
			grounded = velocity.y <= 0 && solidBelow(0, 2 * shellRadius);
			if (grounded)
			{
				velocity.y = 0;
			}

			// A fall that would end in a collider is shortened.
			float dy = velocity.y * dt;
			while (dy < 0 && solidBelow(dy, shellRadius))
			{
				dy *= 0.5f;
			}

			rb2d.velocity = new Vector2(velocity.x, dy / dt);
		}

		// A non-trigger collider in a circle of this radius just under the feet moved by dy
		// (the circle stays clear of the body's own collider).
		bool solidBelow(float dy, float radius)
		{
			Vector2 feet = transform.position;
			BoxCollider2D box = GetComponent<BoxCollider2D>();
			if (box != null)
			{
				feet.y += (box.offset.y - box.size.y / 2) * Mathf.Abs(transform.lossyScale.y);
			}

			Collider2D c = Physics2D.OverlapCircle(feet + new Vector2(0, dy - shellRadius - radius), radius);
			return c != null && !c.isTrigger;
		}
	}
}

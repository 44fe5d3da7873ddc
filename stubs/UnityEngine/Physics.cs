// Plain stand-in for the Unity engine (UnityEngine): plain 2D physics (bodies, box and circle colliders, triggers).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Advances the simulation in fixed steps through Physics2D.step. Each step, motor wheels set
	/// the x velocity, gravity is applied, and moves along each axis are undone on new overlaps
	/// with boxes or circles. Overlapping trigger pairs are then compared with the previous step to
	/// send enter, stay and exit messages.
	/// </summary>
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum ForceMode2D { Force, Impulse }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public RigidbodyType2D bodyType;
		public float gravityScale = 1;
		public float mass = 1;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (bodyType != RigidbodyType2D.Dynamic) return;
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
		}
		// The body of an object or of its nearest parent that has one.
		internal static Rigidbody2D of(Transform t)
		{
			for (; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody2D>(); if (rb) return rb; }
			return null;
		}

		// A 2D body turns about z only.
		public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
			=> AddForce(Quaternion.Euler(0, 0, transform.eulerAngles.z) * (Vector3)force, mode);
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody => Rigidbody2D.of(transform);
		internal Vector2 center => transform.TransformPoint(offset);
		internal abstract Vector2 halfSize { get; }
		internal bool live => !destroyed && enabled && gameObject.activeInHierarchy;

		internal bool overlaps(Collider2D o)
		{
			if (this is CircleCollider2D a) return o.overlapsCircle(a.center, a.worldRadius);
			if (o is CircleCollider2D b) return overlapsCircle(b.center, b.worldRadius);
			Vector2 dc = center - o.center, hs = halfSize + o.halfSize;
			return Mathf.Abs(dc.x) < hs.x && Mathf.Abs(dc.y) < hs.y;
		}
		internal bool overlapsCircle(Vector2 p, float r)
		{
			if (this is CircleCollider2D c) return (c.center - p).magnitude < c.worldRadius + r;
			Vector2 h = halfSize, d = p - center;
			var nearest = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
			return (d - nearest).magnitude < r || Mathf.Abs(d.x) < h.x && Mathf.Abs(d.y) < h.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 halfSize { get { var s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x) * size.x, Mathf.Abs(s.y) * size.y) / 2; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float worldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		internal override Vector2 halfSize => new Vector2(worldRadius, worldRadius);
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
	}

	// The motor (degrees a second) rolls the body it carries along x, as a wheel of radius 1 would.
	public class WheelJoint2D : Behaviour
	{
		public JointMotor2D motor;
		internal const float radius = 1;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

		// The project's layer collision matrix.
		public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}
		static bool collide(Collider2D a, Collider2D b) => !ignored.Contains((a.gameObject.layer, b.gameObject.layer));

		static List<Collider2D> colliders() => Engine.sceneObjects.ToArray().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.live).ToList();

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
			=> colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.overlapsCircle(point, radius));

		// One fixed step: move the bodies, stop Dynamic ones against solid colliders, then send trigger messages.
		internal static void step(float dt)
		{
			var all = colliders();
			var live = Engine.sceneObjects.ToArray().Where(g => g.activeInHierarchy);
			foreach (var w in live.Select(g => g.GetComponent<WheelJoint2D>()).Where(w => w && w.enabled))
			{
				var body = Rigidbody2D.of(w.transform);
				if (body) body.velocity = new Vector2(w.motor.motorSpeed * Mathf.Deg2Rad * WheelJoint2D.radius, body.velocity.y);
			}
			var bodies = live.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b && b.bodyType != RigidbodyType2D.Static).ToList();
			foreach (var rb in bodies)
			{
				if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * rb.gravityScale * dt;
				var own = all.Where(c => c.attachedRigidbody == rb && !c.isTrigger).ToList();
				var solid = rb.bodyType == RigidbodyType2D.Dynamic ? all.Where(c => !c.isTrigger && c.attachedRigidbody != rb && own.Any(o => collide(o, c))).ToList() : new List<Collider2D>();
				// A kinematic body that moved up into a dynamic one puts it back on its top.
				foreach (var o in own)
					foreach (var s in solid.Where(s => s.attachedRigidbody && s.attachedRigidbody.bodyType == RigidbodyType2D.Kinematic && s.center.y < o.center.y && o.overlaps(s)))
					{
						rb.transform.position += new Vector3(0, s.center.y + s.halfSize.y - (o.center.y - o.halfSize.y) + 0.001f, 0);
						rb.velocity = new Vector2(rb.velocity.x, Mathf.Max(rb.velocity.y, 0));
					}
				// Bodies never push or bounce off one another: a blocked move is undone and that
				// velocity part zeroed, whatever the masses, unlike Unity's contact solver.
				move(rb, new Vector3(rb.velocity.x * dt, 0, 0), own, solid, true);
				move(rb, new Vector3(0, rb.velocity.y * dt, 0), own, solid, false);
			}
			// Unlike Unity, solid contacts only stop motion here: no OnCollisionEnter2D, Stay or
			// Exit message is ever sent.
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					// Colliders of one body don't meet, as in Unity.
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (!(a.isTrigger || b.isTrigger) || ra == rb || !collide(a, b)) continue;
					if (a.overlaps(b)) now.Add((a, b));
				}
			foreach (var p in now) send(p, touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var p in touching) if (!now.Contains(p) && p.Item1.live && p.Item2.live) send(p, "OnTriggerExit2D");
			touching = now;
		}

		static void move(Rigidbody2D rb, Vector3 d, List<Collider2D> own, List<Collider2D> solid, bool x)
		{
			if (d == Vector3.zero) return;
			var before = solid.Where(s => own.Any(o => o.overlaps(s))).ToList();
			rb.transform.position += d;
			if (!own.Any(o => solid.Any(s => !before.Contains(s) && o.overlaps(s)))) return;
			rb.transform.position -= d;
			// Resting on something slows the slide (friction).
			if (x) rb.velocity = new Vector2(0, rb.velocity.y); else rb.velocity = new Vector2(d.y < 0 ? rb.velocity.x * 0.8f : rb.velocity.x, 0);
		}

		static void send((Collider2D a, Collider2D b) p, string msg)
		{
			foreach (var c in p.a.gameObject.components.ToArray()) if (c is MonoBehaviour && p.a.live && p.b.live) Engine.call(c, msg, p.b);
			foreach (var c in p.b.gameObject.components.ToArray()) if (c is MonoBehaviour && p.a.live && p.b.live) Engine.call(c, msg, p.a);
		}
	}
}

// Stand-in for UnityEngine 2D physics (Unity engine): axis-aligned collider bounds, overlap tests, trigger/collision messages and plain rigidbody motion.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 Size => Vector2.zero;
		internal virtual Vector2 Center => offset;
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, c = transform.TransformPoint(Center);
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(Mathf.Abs(Size.x * s.x), Mathf.Abs(Size.y * s.y), 0));
			}
		}
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		internal bool Live => !destroyed && isActiveAndEnabled && !go.isPrefab && !go.deferred;
		internal bool Overlaps(Collider2D o)
		{
			Bounds a = bounds, b = o.bounds;
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
		}
		public bool IsTouching(Collider2D other) => other != null && Live && other.Live && Overlaps(other);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Size => size;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
		internal override Vector2 Size => points.Length == 0 ? Vector2.zero : new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y));
		internal override Vector2 Center => points.Length == 0 ? offset : offset + new Vector2(points.Max(p => p.x) + points.Min(p => p.x), points.Max(p => p.y) + points.Min(p => p.y)) / 2;
	}

	public class Rigidbody2D : Behaviour
	{
		public Vector2 velocity;
		public float gravityScale = 1f, mass = 1f;
		public bool isKinematic, simulated = true;
		public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
	}

	public class Collision2D { }

	internal static class Physics2DHost
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step(float dt)
		{
			var objects = EngineHost.AllObjects().Where(g => g.activeInHierarchy && !g.deferred).ToList();
			foreach (Rigidbody2D rb in objects.SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
			{
				if (!rb.enabled || rb.isKinematic || !rb.simulated || rb.destroyed) continue;
				rb.velocity += new Vector2(0, -9.81f * rb.gravityScale * dt);
				rb.transform.position += (Vector3)(rb.velocity * dt);
			}
			var cols = objects.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.Live)
				.Select(c => (c, b: c.bounds, rb: c.attachedRigidbody)).OrderBy(x => x.b.min.x).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count && cols[j].b.min.x <= cols[i].b.max.x; j++)
				{
					var (a, b) = (cols[i], cols[j]);
					if (a.c.go == b.c.go || a.rb != null && a.rb == b.rb) continue;
					if (!a.c.isTrigger && !b.c.isTrigger && a.rb == null && b.rb == null) continue;
					if (a.b.min.y <= b.b.max.y && a.b.max.y >= b.b.min.y) now.Add(a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c));
				}
			foreach (var (a, b) in now)
			{
				if (touching.Contains((a, b))) continue;
				if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
				else if (a.attachedRigidbody != null || b.attachedRigidbody != null)
				{
					Send(a, "OnCollisionEnter2D", new Collision2D());
					Send(b, "OnCollisionEnter2D", new Collision2D());
				}
			}
			foreach (var (a, b) in touching)
				if (!now.Contains((a, b)) && a.Live && b.Live && (a.isTrigger || b.isTrigger)) { Send(a, "OnTriggerExit2D", b); Send(b, "OnTriggerExit2D", a); }
			touching = now;
		}

		static void Send(Collider2D target, string message, object arg)
		{
			if (target.Live) target.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}

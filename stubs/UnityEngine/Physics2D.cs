// Stand-in for the Unity engine's 2D physics (UnityEngine: Rigidbody2D, Collider2D, BoxCollider2D, Collision2D), written for this project: bodies move by velocity and hit boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		internal readonly HashSet<Collider2D> touching = new HashSet<Collider2D>();
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct ContactPoint2D
	{
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
	}

	internal static class Physics2D
	{
		// Moves each body by its velocity; a body entering an active box sends OnCollisionEnter2D to both, the normal pointing from the box to the body.
		internal static void Simulate(float deltaTime)
		{
			List<Rigidbody2D> bodies = StubEngine.gameObjects.SelectMany(g => g.components.OfType<Rigidbody2D>()).Where(b => b.gameObject.activeInHierarchy).ToList();
			if (bodies.Count == 0) return;
			List<BoxCollider2D> boxes = StubEngine.gameObjects.SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(b => b.isActiveAndEnabled).ToList();
			foreach (Rigidbody2D body in bodies)
			{
				if (body.destroyed) continue;
				Vector3 previous = body.transform.position;
				body.transform.position += (Vector3)(body.velocity * deltaTime);
				Vector3 p = body.transform.position;
				foreach (BoxCollider2D box in boxes)
				{
					if (box.gameObject == body.gameObject || box.destroyed || body.destroyed) continue;
					Vector3 center = box.transform.position;
					Vector3 scale = box.transform.lossyScale;
					float halfWidth = Math.Abs(box.size.x * scale.x) / 2, halfHeight = Math.Abs(box.size.y * scale.y) / 2;
					bool inside = Math.Abs(p.x - center.x) <= halfWidth && Math.Abs(p.y - center.y) <= halfHeight;
					if (!inside) { body.touching.Remove(box); continue; }
					if (!body.touching.Add(box)) continue;
					// The normal points out of the side the body came in through.
					float dx = previous.x - center.x, dy = previous.y - center.y;
					Vector2 normal = Math.Abs(dx) - halfWidth > Math.Abs(dy) - halfHeight ? new Vector2(Math.Sign(dx), 0) : new Vector2(0, Math.Sign(dy));
					var contacts = new[] { new ContactPoint2D { normal = normal } };
					body.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = box, contacts = contacts }, SendMessageOptions.DontRequireReceiver);
					box.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = body.GetComponent<Collider2D>(), contacts = contacts }, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}

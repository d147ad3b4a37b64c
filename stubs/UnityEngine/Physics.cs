// Stand-in for the game engine's physics (namespace UnityEngine): colliders as axis-aligned boxes in world space
// (position + center, size * lossyScale; rotation ignored), CharacterController.Move against them, trigger and
// collision entry messages, layer-pair ignoring and ray casts against the boxes. Not a physics engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				return new Bounds(transform.position + Vector3.Scale(LocalCenter(), s), Vector3.Scale(LocalSize(), s));
			}
		}

		internal virtual Vector3 LocalCenter() { return Vector3.zero; }
		internal virtual Vector3 LocalSize() { return Vector3.one; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 LocalSize() { return size; }
	}

	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public GameObject gameObject;
		public Vector3 point;
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2f;
		public float radius = 0.5f;
		public float stepOffset = 0.3f;
		public bool isGrounded;
		public CollisionFlags collisionFlags;

		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 LocalSize() { return new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f); }

		// Moves up or down first, stopping on the first box in the way; then sideways, stepping onto boxes no higher
		// than stepOffset above the feet and stopping at the others (also ones that moved into the controller).
		// Each box touched is reported to this object by OnControllerColliderHit, after the flags are set.
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			List<Collider> solids = new List<Collider>();
			foreach (Collider c in Physics.Colliders())
				if (!c.isTrigger && c != this && !Physics.Ignored(this, c))
					solids.Add(c);

			Bounds me = bounds;
			float dy = motion.y;
			Collider below = null, above = null;
			foreach (Collider c in solids)
			{
				Bounds b = c.bounds;
				if (!Physics.Overlap(me, b, 0, Physics.Skin) || !Physics.Overlap(me, b, 2, Physics.Skin))
					continue;
				if (dy <= 0f && me.min.y >= b.max.y - Physics.Skin && me.min.y + dy < b.max.y)
				{
					dy = b.max.y - me.min.y;
					below = c;
				}
				else if (dy > 0f && me.max.y <= b.min.y + Physics.Skin && me.max.y + dy > b.min.y)
				{
					dy = b.min.y - me.max.y;
					above = c;
				}
			}
			transform.position = transform.position + new Vector3(0f, dy, 0f);
			if (below != null)
			{
				flags |= CollisionFlags.Below;
				hits.Add(Hit(below, new Vector3(me.center.x, below.bounds.max.y, me.center.z)));
			}
			if (above != null)
			{
				flags |= CollisionFlags.Above;
				hits.Add(Hit(above, new Vector3(me.center.x, above.bounds.min.y, me.center.z)));
			}

			transform.position = transform.position + new Vector3(motion.x, 0f, motion.z);
			foreach (Collider c in solids)
			{
				me = bounds;
				Bounds b = c.bounds;
				if (!Physics.Overlap(me, b, 0, Physics.Skin) || !Physics.Overlap(me, b, 1, Physics.Skin) || !Physics.Overlap(me, b, 2, Physics.Skin))
					continue;
				if (b.max.y - me.min.y <= stepOffset)
				{
					transform.position = transform.position + new Vector3(0f, b.max.y - me.min.y, 0f);
					flags |= CollisionFlags.Below;
					hits.Add(Hit(c, new Vector3(me.center.x, b.max.y, me.center.z)));
					continue;
				}
				// Out by the shorter way, on the side the controller is on.
				float px = Math.Min(me.max.x - b.min.x, b.max.x - me.min.x);
				float pz = Math.Min(me.max.z - b.min.z, b.max.z - me.min.z);
				int axis = px < pz ? 0 : 2;
				float push = Math.Min(px, pz) * (me.center[axis] < b.center[axis] ? -1f : 1f);
				Vector3 p = transform.position;
				p[axis] += push;
				transform.position = p;
				flags |= CollisionFlags.Sides;
				Vector3 at = me.center;
				hits.Add(Hit(c, new Vector3(Clamp(at.x, b.min.x, b.max.x), Clamp(at.y, b.min.y, b.max.y), Clamp(at.z, b.min.z, b.max.z))));
			}

			collisionFlags = flags;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			foreach (ControllerColliderHit hit in hits)
				Physics.Send(gameObject, "OnControllerColliderHit", hit);
			return flags;
		}

		static float Clamp(float v, float lo, float hi) { return v < lo ? lo : v > hi ? hi : v; }

		static ControllerColliderHit Hit(Collider c, Vector3 point)
		{
			ControllerColliderHit hit = new ControllerColliderHit();
			hit.collider = c;
			hit.gameObject = c.gameObject;
			hit.point = point;
			return hit;
		}
	}

	public class Rigidbody : Component
	{
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}
	}

	public class Collision
	{
		public Collider collider;
	}

	public static class Physics
	{
		internal const float Skin = 0.001f;
		static bool[,] s_Ignored = new bool[32, 32];
		static Dictionary<Collider, List<Collider>> s_Contacts = new Dictionary<Collider, List<Collider>>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			s_Ignored[layer1, layer2] = ignore;
			s_Ignored[layer2, layer1] = ignore;
		}

		internal static bool Ignored(Collider a, Collider b)
		{
			return s_Ignored[a.gameObject.layer, b.gameObject.layer];
		}

		// The enabled colliders on active objects.
		internal static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if (c.enabled)
					all.Add(c);
			return all;
		}

		// True when the boxes overlap by more than skin along the axis.
		internal static bool Overlap(Bounds a, Bounds b, int axis, float skin)
		{
			return a.min[axis] < b.max[axis] - skin && a.max[axis] > b.min[axis] + skin;
		}

		// The nearest solid box that the ray enters (or starts in).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				if (c.isTrigger)
					continue;
				Bounds b = c.bounds;
				float enter = 0f, exit = float.MaxValue;
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					float o = ray.origin[i], d = ray.direction[i];
					if (Math.Abs(d) < 1e-8f)
					{
						if (o < b.min[i] || o > b.max[i])
							enter = float.MaxValue;
						continue;
					}
					float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter <= exit && enter < nearest)
				{
					nearest = enter;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		// Once a frame: a collider that moves (a CharacterController or one with a Rigidbody) that newly overlaps a
		// trigger sends OnTriggerEnter to both objects; newly touching a solid collider while one of the two has a
		// Rigidbody sends OnCollisionEnter to both.
		internal static void Simulate()
		{
			List<Collider> all = Colliders();
			Dictionary<Collider, List<Collider>> contacts = new Dictionary<Collider, List<Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider a = all[i];
				if (!Moves(a))
					continue;
				List<Collider> now = new List<Collider>();
				contacts[a] = now;
				for (int j = 0; j < all.Count; j++)
				{
					Collider b = all[j];
					if (j == i || (j < i && Moves(b)) || Ignored(a, b) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)
						continue;
					float skin = trigger ? 0f : -Skin;
					Bounds ab = a.bounds, bb = b.bounds;
					if (!Overlap(ab, bb, 0, skin) || !Overlap(ab, bb, 1, skin) || !Overlap(ab, bb, 2, skin))
						continue;
					now.Add(b);
					if (Touched(a, b) || Touched(b, a))
						continue;
					if (trigger)
					{
						Send(a.gameObject, "OnTriggerEnter", b);
						Send(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						Send(a.gameObject, "OnCollisionEnter", Contact(b));
						Send(b.gameObject, "OnCollisionEnter", Contact(a));
					}
				}
			}
			s_Contacts = contacts;
		}

		static bool Moves(Collider c)
		{
			return c is CharacterController || c.GetComponent<Rigidbody>() != null;
		}

		static bool Touched(Collider a, Collider b)
		{
			List<Collider> before;
			return s_Contacts.TryGetValue(a, out before) && before.Contains(b);
		}

		static Collision Contact(Collider other)
		{
			Collision c = new Collision();
			c.collider = other;
			return c;
		}

		// Physics messages go only to objects with a script that receives them, as the engine sends them.
		internal static void Send(GameObject go, string message, object value)
		{
			go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// Stand-in for UnityEngine.Physics: rays against the live colliders, and each fixed step the
// Rigidbody motion and the trigger/collision messages of colliders that overlap (one side needs
// a Rigidbody). There is no solver: bodies pass through each other, but a moving body is pushed
// out of a collider without a Rigidbody (a wall, the ground) and loses its speed into it; wheels
// hold their body up.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static Dictionary<long, KeyValuePair<Collider, Collider>> s_contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		internal static void Reset()
		{
			s_contacts.Clear();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return RaycastIgnoring(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers, null);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return RaycastIgnoring(ray, out hitInfo, distance, DefaultRaycastLayers, null);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return RaycastIgnoring(ray, out hitInfo, distance, layerMask, null);
		}

		/// <summary>The nearest hit, skipping the colliders of one body (a wheel's own car), triggers and those the ray starts in.</summary>
		internal static bool RaycastIgnoring(Ray ray, out RaycastHit hitInfo, float distance, int layerMask, Rigidbody ignore)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (ignore != null && (c.attachedRigidbody == ignore || c.isTrigger)) continue;
				RaycastHit hit;
				if (c.Raycast(ray, out hit, distance) && (!found || hit.distance < hitInfo.distance) && (ignore == null || hit.distance > 0f))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		static long Key(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) ^ (uint)y : (y << 32) ^ (uint)x;
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (WheelCollider w in Object.FindObjectsOfType<WheelCollider>()) if (w.live) w.Step(dt);
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>()) r.Step(dt);

			List<Collider> all = new List<Collider>();
			List<Bounds> boxes = new List<Bounds>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.live || c is WheelCollider) continue;
				all.Add(c);
				boxes.Add(c.bounds);
			}
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				Rigidbody ri = all[i].attachedRigidbody;
				for (int j = i + 1; j < all.Count; j++)
				{
					Rigidbody rj = all[j].attachedRigidbody;
					if ((ri == null && rj == null) || ri == rj || !boxes[i].Intersects(boxes[j])) continue;
					now[Key(all[i], all[j])] = new KeyValuePair<Collider, Collider>(all[i], all[j]);
				}
			}
			Dictionary<long, KeyValuePair<Collider, Collider>> before = s_contacts;
			s_contacts = now;
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in now)
			{
				Collider a = p.Value.Key, b = p.Value.Value;
				bool stay = before.ContainsKey(p.Key);
				if (a.isTrigger || b.isTrigger)
				{
					if (stay) continue;
					Notify(a, "OnTriggerEnter", b);
					Notify(b, "OnTriggerEnter", a);
				}
				else
				{
					Separate(a, b);
					Separate(b, a);
					string message = stay ? "OnCollisionStay" : "OnCollisionEnter";
					Notify(a, message, MakeCollision(a, b));
					Notify(b, message, MakeCollision(b, a));
				}
			}
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in before)
			{
				Collider a = p.Value.Key, b = p.Value.Value;
				if (now.ContainsKey(p.Key) || !(a.isTrigger || b.isTrigger)) continue;
				if (a) Notify(a, "OnTriggerExit", b);
				if (b) Notify(b, "OnTriggerExit", a);
			}
		}

		/// <summary>Pushes a moving body's collider out of a fixed one along the shallowest axis.</summary>
		static void Separate(Collider moving, Collider fixedCollider)
		{
			Rigidbody body = moving.attachedRigidbody;
			if (body == null || body.isKinematic || fixedCollider.attachedRigidbody != null) return;
			Bounds m = moving.bounds, f = fixedCollider.bounds;
			int axis = 0;
			Vector3 depth = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				depth[i] = m.extents[i] + f.extents[i] - Mathf.Abs(m.center[i] - f.center[i]);
				if (depth[i] < depth[axis]) axis = i;
			}
			Vector3 normal = Vector3.zero;
			normal[axis] = m.center[axis] < f.center[axis] ? -1f : 1f;
			body.transform.position += normal * depth[axis];
			float into = Vector3.Dot(body.velocity, normal);
			if (into < 0f) body.velocity -= normal * into;
		}

		/// <summary>A message goes to the collider's object and, when apart, to its Rigidbody's.</summary>
		static void Notify(Collider self, string message, object arg)
		{
			if (!self) return;
			Engine.SendCallback(self.gameObject, message, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) Engine.SendCallback(body.gameObject, message, arg);
		}

		static Collision MakeCollision(Collider self, Collider other)
		{
			Collision c = new Collision();
			c.collider = other;
			Vector3 centre = self.bounds.center;
			ContactPoint contact = new ContactPoint();
			contact.point = other.bounds.ClosestPoint(centre);
			Vector3 n = centre - contact.point;
			contact.normal = n.sqrMagnitude > 1e-8f ? n.normalized : Vector3.up;
			contact.thisCollider = self;
			contact.otherCollider = other;
			c.contacts = new ContactPoint[] { contact };
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			c.relativeVelocity = (rs != null ? rs.velocity : Vector3.zero) - (ro != null ? ro.velocity : Vector3.zero);
			return c;
		}
	}
}

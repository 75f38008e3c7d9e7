// Stand-in for UnityEngine.Collider: a shape with a world bounding box that rays and other
// colliders can hit; a trigger only reports overlaps. A disabled collider is never hit.
namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool m_enabled = true;
		public bool isTrigger;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>The Rigidbody on this object or the nearest parent, or null.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
				{
					Rigidbody r = t.m_gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal bool live { get { return m_enabled && !m_destroyed && gameObject.activeInHierarchy && !gameObject.m_prefab; } }

		/// <summary>Distance along the ray to the shape's surface (0 from inside), or false.</summary>
		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			normal = -ray.direction;
			return bounds.IntersectRay(ray, out distance);
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float d;
			Vector3 n;
			if (!Intersect(ray, out d, out n) || d > distance) return false;
			hitInfo.m_Collider = this;
			hitInfo.m_Distance = d;
			hitInfo.m_Point = ray.GetPoint(d);
			hitInfo.m_Normal = n;
			return true;
		}
	}
}

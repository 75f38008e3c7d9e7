// Stand-in for UnityEngine.BoxCollider: a box of the given size around center, in the object's
// space (so it turns and scales with it).
namespace UnityEngine
{
	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 e = size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
					b.Encapsulate(transform.TransformPoint(corner));
				}
				return b;
			}
		}

		/// <summary>
		/// A ray that starts inside the box returns true here, with distance 0 and the reversed ray
		/// as normal, whereas Unity's raycasts do not hit a collider they start inside.
		/// </summary>
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 far = transform.InverseTransformPoint(ray.origin + ray.direction);
			Vector3 d = far - o;
			float tmin = 0f, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0f;
			distance = 0f;
			normal = -ray.direction;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - size[i] * 0.5f, hi = center[i] + size[i] * 0.5f;
				if (Mathf.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo || o[i] > hi) return false;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2)
				{
					float tmp = t1; t1 = t2; t2 = tmp;
					s = 1f;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					axis = i;
					sign = s;
				}
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			distance = tmin;
			if (axis >= 0)
			{
				Vector3 local = Vector3.zero;
				local[axis] = sign;
				normal = transform.TransformDirection(local).normalized;
			}
			return true;
		}
	}
}

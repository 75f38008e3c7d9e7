// Stand-in for UnityEngine.WheelCollider: it checks the ground with a ray down its suspension
// and, each fixed step while grounded, holds its body up at mid-travel (a plain critically damped
// support that carries its share of the weight) and cancels half the sideways slip along its
// axle, turned by steerAngle. Torques and friction curves are stored only.
namespace UnityEngine
{
	public struct JointSpring
	{
		public float spring;
		public float damper;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Vector3 normal;
		public Vector3 forwardDir;
		public Vector3 sidewaysDir;
		public float force;
		public Collider collider;
	}

	public sealed class WheelCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction;
		public WheelFrictionCurve sidewaysFriction;
		public float steerAngle;
		public float mass = 1f;

		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f); } }

		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.up;
			return false;
		}

		public bool isGrounded
		{
			get
			{
				WheelHit hit;
				return GetGroundHit(out hit);
			}
		}

		internal void Step(float dt)
		{
			Rigidbody body = attachedRigidbody;
			WheelHit hit;
			if (body == null || body.isKinematic || !GetGroundHit(out hit)) return;
			float share = body.mass / body.GetComponentsInChildren<WheelCollider>().Length;
			Vector3 origin = transform.TransformPoint(center);
			Vector3 v = body.GetPointVelocity(origin);
			float compression = radius + suspensionDistance * 0.5f - Vector3.Distance(origin, hit.point);
			float support = Mathf.Max(0f, share * (-Physics.gravity.y + 100f * compression - 20f * Vector3.Dot(v, hit.normal)));
			Vector3 side = Quaternion.AngleAxis(steerAngle, transform.up) * transform.right;
			body.AddForceAtPosition(hit.normal * support - side * Vector3.Dot(v, side) * share * 0.5f / dt, origin);
		}

		/// <summary>The ground under the wheel within its suspension travel and radius.</summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			Rigidbody body = attachedRigidbody;
			Ray ray = new Ray(transform.TransformPoint(center), -transform.up);
			RaycastHit rh;
			if (!Physics.RaycastIgnoring(ray, out rh, suspensionDistance + radius, Physics.DefaultRaycastLayers, body)) return false;
			hit.point = rh.point;
			hit.normal = rh.normal;
			hit.collider = rh.collider;
			hit.forwardDir = transform.forward;
			hit.sidewaysDir = transform.right;
			hit.force = body != null ? body.mass * -Physics.gravity.y : 0f;
			return true;
		}
	}
}

// Stand-in for UnityEngine.WheelCollider: it only checks the ground with a ray down its
// suspension; the settings are stored for the vehicle code to read.
namespace UnityEngine
{
	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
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
		public float forwardSlip;
		public float sidewaysSlip;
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
		public float motorTorque;
		public float brakeTorque;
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

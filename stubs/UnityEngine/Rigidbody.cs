// Stand-in for UnityEngine.Rigidbody: each fixed step it turns the forces added since the last
// step (and gravity) into velocity, and velocity into motion. There is no collision response.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 centerOfMass;
		Vector3 m_force;
		Vector3 m_torque;

		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: m_force += force; break;
				case ForceMode.Acceleration: m_force += force * mass; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			m_force += force;
			m_torque += Vector3.Cross(position - worldCenterOfMass, force);
		}

		public void AddRelativeTorque(Vector3 torque)
		{
			m_torque += transform.TransformDirection(torque);
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);
		}

		internal void Step(float dt)
		{
			if (isKinematic)
			{
				m_force = m_torque = Vector3.zero;
				return;
			}
			float m = mass > 0f ? mass : 1f;
			velocity += (m_force / m + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			// Torque is divided by mass here, unlike Unity, which turns torque into angular
			// acceleration through the body's inertia tensor.
			angularVelocity += m_torque / m * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			m_force = m_torque = Vector3.zero;
			transform.position += velocity * dt;
			float speed = angularVelocity.magnitude;
			if (speed > 1e-6f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * transform.rotation;
		}
	}
}

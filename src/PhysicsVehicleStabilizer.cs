/*
 * Keeps the car upright by rotating it toward the ground normal below, using an up vector
 * predicted from its current spin.
 */
using UnityEngine;

public class PhysicsVehicleStabilizer : PhysicsVehicleComponent {

	public Vector3	offset;
	public float	stability = 180f;
	public float	speed = 900f;
	
	private void FixedUpdate () {
		int mask = 1 << LayerMask.NameToLayer("Road") | 1 << LayerMask.NameToLayer("Ground");
		RaycastHit hit;
		if (Physics.Raycast(new Ray(transform.position + new Vector3(0, 1f, 0) + transform.TransformDirection(offset), Vector3.down), out hit, float.PositiveInfinity, mask)) {
			Debug.DrawRay(transform.position + transform.TransformDirection(offset), hit.normal * 100, Color.cyan);
			
			// The spin is extrapolated stability/speed seconds ahead, 0.2 s at the defaults, so
			// torque counters where the car is heading rather than where it is.
			Quaternion   q = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * stability / speed, rigidbody.angularVelocity);
			Vector3 predfall = q * transform.up;
			// The cross product's direction is the axis that turns the predicted up onto the
			// normal, and its length grows with the angle between them.
			Vector3	desiredUp = transform.InverseTransformDirection(Vector3.Cross(predfall, hit.normal));
			rigidbody.AddRelativeTorque(desiredUp * speed * speed);
		}
	}
}

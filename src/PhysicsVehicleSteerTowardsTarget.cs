/*
 * Sets steering so the car turns toward the target transform, scaled by the vehicle's maximum
 * steering angle.
 */
using UnityEngine;

public class PhysicsVehicleSteerTowardsTarget : PhysicsVehicleComponent {

	public Transform target;
	
	private void FixedUpdate () {
		if (!target) return;
		
		Vector3 desiredDir = target.position - transform.position;
		// A target 14 degrees off with a 28 degree maximum gives 0.5; with no target, the last
		// steering value stays.
		vehicle.steering = Mathf.Clamp(Vector3.Angle(transform.forward, desiredDir) * MathUtil.AngleDirection(transform.forward, desiredDir, transform.up) / vehicle.maxSteeringAngle, -1f, 1f);
	}
}

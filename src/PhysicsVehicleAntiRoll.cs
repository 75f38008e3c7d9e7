/*
 * Acts as an anti-roll bar: for each pair of adjacent wheels it compares suspension travel and
 * pushes the wheels apart in proportion to the difference.
 */
using UnityEngine;

public class PhysicsVehicleAntiRoll : PhysicsVehicleComponent {
	
	public float coefficient = 50000f;
	
	private void FixedUpdate () {
		// anti roll
		for (int i = 0; i < vehicle.wheels.Length; i += 2) {
			WheelHit hit;
			
			WheelCollider wheel1 = vehicle.wheels[i].collider;
			WheelCollider wheel2 = vehicle.wheels[i + 1].collider;
			// A travel of 1 means fully extended and is kept for a wheel with no ground hit.
			float travelL = 1.0f;
			float travelR = 1.0f;
			
			var left = wheel1.GetGroundHit(out hit);
			
			if (left) {
				// Distance from the wheel centre to the contact, minus radius, over suspension
				// length: 0 is fully compressed and 1 is fully extended.
				travelL = (-wheel1.transform.InverseTransformPoint(hit.point).y - wheel1.radius) / wheel1.suspensionDistance;
			}
			
			var right = wheel2.GetGroundHit(out hit);
			
			if (right) {
				travelR = (-wheel2.transform.InverseTransformPoint(hit.point).y - wheel2.radius) / wheel2.suspensionDistance;
			}
			
			// Left 0.2 and right 0.6 give -20000 at the default coefficient, lifting the left
			// wheel and pressing the right wheel down.
			float force = (travelL - travelR) * coefficient;
			
			if (left) rigidbody.AddForceAtPosition(wheel1.transform.up * -force, wheel1.transform.position);
			if (right) rigidbody.AddForceAtPosition(wheel2.transform.up * force, wheel2.transform.position);
		}
	}
}

/*
 * Scales the Rigidbody's velocity by a received speed event's amount; 0.5 halves the speed.
 */
using UnityEngine;

public class PhysicsVehicleSpeedController : MonoBehaviour {
	
	private void OnSpeedEvent (SpeedEvent speedEvent) {
		rigidbody.velocity = rigidbody.velocity * speedEvent.amount;
	}
}

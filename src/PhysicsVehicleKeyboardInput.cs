/*
 * Turns the horizontal keyboard axis into steering, optionally blended with the road's target
 * direction, and can pass the vertical axis straight through as throttle.
 */
using UnityEngine;


[RequireComponent(typeof(PhysicsVehicleRoadController))]
public class PhysicsVehicleKeyboardInput : PhysicsVehicleComponent {

	public bool 	steering = true;
	public bool 	throttle;
	public float 	assistance;
	public float 	smooth = 5f;
	public float 	turnSpeed = 0.5f;
	public bool		useSmoothing;
	
	private PhysicsVehicleRoadController   m_roadController;
	private float m_steering;
	
	// Methods
	private void Awake () {
		m_roadController = gameObject.GetComponent<PhysicsVehicleRoadController>();
	}
	
	private void OnDisable () {
		if (steering) {
			// Only the channels this component drives are zeroed, so the car is not left turning
			// or accelerating.
			vehicle.steering = 0f;
		}
		
		if (throttle) {
			vehicle.throttle = 0f;
		}
	}
	
	private void Update () {
		if (useSmoothing) {
			// With smooth 5 at 60 fps each frame closes about 8 percent of the gap to the raw
			// axis.
			m_steering = Mathf.Lerp(m_steering, Input.GetAxisRaw("Horizontal"), smooth * Time.deltaTime);
		}
		else {
			if (Input.GetAxisRaw("Horizontal") != 0) {
				// Steering ramps at 1/turnSpeed per second; turnSpeed 0.5 reaches full lock from
				// centre in half a second.
				m_steering = Mathf.Clamp(m_steering + Input.GetAxisRaw("Horizontal") * (Time.deltaTime / turnSpeed), -1f, 1f);
			}
			else {
				if (m_steering > 0) {
					// Recentring runs at the same rate and clamps at zero so it stops at centre
					// instead of crossing it.
					m_steering = Mathf.Clamp(m_steering - Time.deltaTime / turnSpeed, 0, 1f);
				}
				else if (m_steering < 0) {
					m_steering = Mathf.Clamp(m_steering + Time.deltaTime / turnSpeed, -1f, 0);
				}
			}
		}
		
		
		// clamp
		assistance = Mathf.Clamp01(assistance);
		
		// steering
		if (steering) vehicle.steering = m_steering * (1f - assistance) + Vector3.Dot(m_roadController.targetDirection, transform.right) * assistance;
		// throttle
		if (throttle) vehicle.throttle = Input.GetAxis("Vertical");
	}
}

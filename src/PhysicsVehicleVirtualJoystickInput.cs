using UnityEngine;

[RequireComponent(typeof(PhysicsVehicleRoadController))]
public class PhysicsVehicleVirtualJoystickInput : PhysicsVehicleComponent {
	
	public float threshold = 0.2f;
	public float deadzone = 0.2f;
	public float sensitivity = 1.0f;
	public float assistance;	
	public bool dragging;

	private PhysicsVehicleRoadController   m_roadController;
	private Vector3 origin = Vector3.zero;
	private Vector3 delta = Vector3.zero;
	
	// Methods
	private void Awake () {
		m_roadController = GetComponent<PhysicsVehicleRoadController>();
	}
	
	private void Update () {
		// A press lasts one frame, which may run no physics step, so its origin is stored here too.
		if (Input.GetMouseButtonDown(0)) {
			origin = Input.mousePosition;
			origin.x = Mathf.Clamp(origin.x, Screen.width * threshold, Screen.width - Screen.width * threshold);
		}
	}
	
	private void FixedUpdate () {
		// clamp
		assistance = Mathf.Clamp01(assistance);
		
		// get input
		Vector2 axis = Vector2.zero;
		// min is both the edge margin for the touch origin and the drag distance for full
		// deflection. With 0.2 on a 1000 px wide screen, 200 px of drag gives full steer.
		float min = Screen.width * threshold;	
		// store mouse origin if pressed
		if (Input.GetMouseButtonDown(0)) {
			origin = Input.mousePosition;
			// Keeping the origin min away from the screen edges leaves room to drag the full
			// distance either way.
			origin.x = Mathf.Clamp(origin.x, min, Screen.width - min);
		}
		// is the mouse being pressed?
		if (Input.GetMouseButton(0)) {
			var position = Input.mousePosition;
			axis.x = Mathf.Clamp((position.x - origin.x) / min, -1, 1);
			axis.y = Mathf.Clamp((position.y - origin.y) / min, -1, 1);
			delta = axis * min; // offset for the stick
			delta.y = 0;
			delta = Vector3.ClampMagnitude(delta, min);				
			// The deadzone is tested on the raw -1..1 value, before sensitivity and timestep
			// scaling.
			if (Mathf.Abs(axis.x) <= deadzone) axis.x = 0;
			// Scaling by fixedDeltaTime shrinks the result. At 0.02 s with sensitivity 1, a full
			// drag gives 0.02.
			axis = axis * sensitivity * Time.fixedDeltaTime;
			dragging = true;
		}
		else {
			axis = Vector2.zero;
			dragging = false;
		}
		Debug.Log(axis);
		Debug.Log(vehicle);

		// steering
		vehicle.steering = axis.x * (1f - assistance) + Vector3.Dot(m_roadController.targetDirection, transform.right) * assistance;
	}
}

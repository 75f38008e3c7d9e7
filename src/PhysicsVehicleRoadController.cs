/*
 * Each physics step finds the directional road under the car, publishes its direction for the
 * steering assistance, and turns the car by the angle the road reports when its heading strays
 * past turnRange.
 */
using UnityEngine;

public class PhysicsVehicleRoadController : PhysicsVehicleComponent {

	public float	turnRange = 105;
	 
	private Vector3			m_targetDirection;
	private DirectionalRoad m_road;
	private int 			m_mask;
	
	public Vector3 targetDirection {
		get {
			return m_targetDirection;
		}
	}
	
	public DirectionalRoad road {
		get {
			return m_road;
		}
	}
	
	private void Awake () {		
		m_mask = 1 << LayerMask.NameToLayer("Road");
	}
	
	private void FixedUpdate () {
		
		Vector3 cast = transform.position + new Vector3(0, 1.5f, 0);
		
		// get road
		RaycastHit hit;
		// The ray starts a metre above the origin so a car resting on the road still hits it.
		if(Physics.Raycast(new Ray(transform.position + new Vector3(0, 1f, 0), Vector3.down), out hit, float.PositiveInfinity, m_mask)) {
			// A hit without a DirectionalRoad sets road to null, and targetDirection keeps its
			// last value.
			m_road = hit.collider.gameObject.GetComponentInChildren<DirectionalRoad>();
			
			// if road is available
			if (null != road) {
				// target direction from road
				m_targetDirection = road.GetDirection();
				
				// Assist car at orientation of lines signal on road
				float angle = MathUtil.Angle360(transform.forward); 
				float leftAngle = m_road.GetAngleFromLeft(this.transform,turnRange);
				float rightAngle = m_road.GetAngleFromRight(this.transform,turnRange);
				// The left correction wins when both apply; the car is rotated directly, not
				// through steering.
				if(leftAngle > 0){
					transform.Rotate(new Vector3(0, leftAngle,0));
				}
				else if(rightAngle < 0){
					transform.Rotate(new Vector3(0, rightAngle,0));
				}
				Debug.DrawRay(cast, Quaternion.AngleAxis(angle + leftAngle, Vector3.up) * Vector3.forward * 10, Color.blue);
				Debug.DrawRay(cast, Quaternion.AngleAxis(angle + rightAngle, Vector3.up) * Vector3.forward * 10, Color.blue);
			}
		}
	}
}

/*
 * Lays skidmarks behind each grounded wheel whose sideways slip passes a threshold, and keeps a
 * slowly wandering intensity factor that scales them.
 */
using UnityEngine;

public class PhysicsVehicleSkidmarks : PhysicsVehicleComponent {

	private SkidmarkController 	m_controller;
	/// <summary>
	/// One chain index per wheel; AddSkidmark returns the index to continue a mark, and -1 starts a
	/// new one.
	/// </summary>
	private int[] 				m_skidmarkIndex;

	// engine sound
	private float 				skidGroundSpeed;

	// engine noise
    private float intensity = 0.1f;
    private float targetIntensity = 0.1f;	
		
	public float Intensity{
		get { return skidGroundSpeed; }
	}
		
	private void Awake () {
		m_controller = FindObjectOfType(typeof(SkidmarkController)) as SkidmarkController;
	}
	
	private void Start () {	
		m_skidmarkIndex = new int[vehicle.wheels.Length];
	}
	
	private void FixedUpdate () {
		for (int i = 0; i < vehicle.wheels.Length; i++) {
			WheelCollider	wheelCollider = vehicle.wheels[i].collider;
			WheelHit 		hit = new WheelHit();
			
			// has contact?
			if (wheelCollider.GetGroundHit(out hit)) {
				// calculate sideways velocity at wheel
				Vector3 	vel = rigidbody.GetPointVelocity(hit.point);
				Vector3		local = wheelCollider.transform.InverseTransformDirection(vel);
				
				// add skid
				skidGroundSpeed = Mathf.Abs(local.x) - 2.5f;
				if(skidGroundSpeed > 0f){
					float skidIntensity = skidGroundSpeed * 
						 intensity * Mathf.Clamp01(hit.force / wheelCollider.suspensionSpring.spring);	
					
					// The mark is placed two physics steps ahead along the contact point's
					// velocity.
					m_skidmarkIndex[i] = m_controller.AddSkidmark(hit.point + (vel * Time.fixedDeltaTime * 2f), vehicle.wheels[i].collider.transform.up, skidIntensity, m_skidmarkIndex[i]);
				}
				else {
					m_skidmarkIndex[i] = -1;
				}
			}
			else {
				m_skidmarkIndex[i] = -1;
			}
			
			if(Time.frameCount % 200 == 0){ // engine noise
				// Runs inside the wheel loop, so the lerp below moves toward the target once per
				// wheel each step.
				targetIntensity = Random.Range(0.2f, 0.6f); 
			}
			intensity = Mathf.Lerp(intensity, targetIntensity, Time.fixedDeltaTime*3);
			
			
		}
	}
}

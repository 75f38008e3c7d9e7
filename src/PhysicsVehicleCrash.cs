/*
 * Decides when the vehicle is stuck or has hit a wall and then puts it back on the road. A low
 * speed starts OnCollision, which sets the reset flag if the car is still slow after
 * delayResetSpeed seconds; a head-on wall contact sets crashed, spawns debris and holds the car
 * still for delay seconds before setting the flag. FixedUpdate carries out the reset: it finds the
 * road below, turns and lifts the car onto it, clears obstacles there and restores drive and
 * input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PhysicsVehicleCrash : PhysicsVehicleComponent {

	public GameObject[]		prefabs;
	public float			crashThreshold = 0.7f;
	public float			force = 100f;
	public float			delay = 2f;
	public float			delayResetSpeed = 2f;
	public float			speedMin = 5f;
	public bool				truck;
	
	private bool m_reset;
	private bool crashed;
	private bool mayCrashed;
	
	// Methods
	private void OnDisable () {
		// Clearing these flags stops a pending reset, stall check or crash from carrying over when
		// the component is enabled again; a crash cut short gives the engine its force back.
		StopCoroutine("OnCollision");
		if (crashed) {
			vehicle.forceMultiplier = 1f;
		}
		m_reset = false;
		crashed = false;
		mayCrashed = false;
	}
	
	private void FixedUpdate () {		
		// check for reset
		if (m_reset) {
			// stop boost
			SendMessage("StopBoost", SendMessageOptions.DontRequireReceiver);
			
			// find road to raycast
			int mask = 1 << LayerMask.NameToLayer("Road");
			RaycastHit hit;
			// If no road is found below, the reset flag stays set and the attempt repeats every
			// physics step.
			if (Physics.Raycast(new Ray(transform.position + new Vector3(0, 1f, 0), Vector3.down), out hit, float.PositiveInfinity, mask)) {
				// directional road?
				DirectionalRoad road = hit.collider.gameObject.GetComponentInChildren<DirectionalRoad>();
				if (null != road && m_reset) {
					// position to road
					StartCoroutine(ResetRigidBody());
					// The car first faces the road's reset direction; the cross product below then
					// lays forward along the road surface while keeping that heading.
					transform.forward = road.GetResetDirection();
					Vector3 pos;

					if (Physics.Raycast(new Ray(road.transform.position + new Vector3(0, 1, 0), Vector3.up), out hit, 5f, mask)) {
						// turn the car the direction of two vectors product				
						transform.rotation = Quaternion.LookRotation(Vector3.Cross(hit.normal, transform.right));
						// lift the car to surface road (1f -> player / 1.5 = truck)
						if (truck) {
							pos = hit.point + new Vector3(0, 1.5f, 0);
						}
						else {
							pos = hit.point + new Vector3(0f, 1f, 0);
						}
						
					}
					else {
						// Without a road surface above the road object, the car is placed half a
						// metre above that object.
						pos = road.transform.position + new Vector3(0, 0.5f, 0);
					}
					
					// find the Obstacle Layer above car and destroy
					if (Physics.Raycast(new Ray(pos + new Vector3(0, 1, 0), Vector3.down), out hit, 2f, 1 << LayerMask.NameToLayer("Obstacle"))) {
						Destroy(hit.collider.gameObject);
					}
					// move				
					transform.position = pos;					
					
					// change cameraFollow
					OnCrashCamera();
					
					// reset values
					vehicle.forceMultiplier = 1f;
					// Clears held input so a key still pressed during the crash does not act at
					// once after the reset.
					Input.ResetInputAxes();
					m_reset = false;
					crashed = false;					
					mayCrashed = false;
				}
			}
		}
		else {
			if(!mayCrashed && !crashed){
				// Only one stall check runs at a time, and none runs while a crash is in progress.
				if(gameObject.rigidbody.velocity.magnitude < speedMin){
					mayCrashed = true;
					StopCoroutine("OnCollision");
					StartCoroutine("OnCollision");
				}
			}
		}
	}
	
	/// <summary>
	/// Frozen for a tenth of a second so the teleport is not undone by leftover velocity or
	/// gravity.
	/// </summary>
	private IEnumerator ResetRigidBody() {
		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.useGravity = false;
		gameObject.rigidbody.isKinematic = true;
		yield return new WaitForSeconds(0.1f);
		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.useGravity = true;
	}

	private void OnCollisionStay(Collision collision) {	
		
		if (collision.collider.CompareTag("Wall") && collision.contacts.Length > 0) {
			
			// The contact normal crossed with up gives the wall's horizontal direction; when the
			// wall faces the car head-on this equals transform.right, so the default threshold of
			// 0.7 accepts impacts within about 45 degrees of straight on.
			Vector3 crashDir = Vector3.Cross(collision.contacts[0].normal, Vector3.up);
			
			// hit wall, crash!
			if (Vector3.Dot(crashDir, transform.right) > crashThreshold && !crashed) {
				SendMessage("OnCreateParticles", collision.contacts[0].point);
				crashed = true;
				// Ends any running stall check so it cannot set a reset of its own while the crash
				// runs.
				StopAllCoroutines();
				StartCoroutine(OnCollisionWalls(collision.contacts[0].point));
			}
			else {
				// Glancing wall contacts only raise the sidewalk audio event.
				Messenger<AudioPoliceEmergnecy, string>.Broadcast("Audio", AudioPoliceEmergnecy.HittingSidewalk, null, MessengerMode.DONT_REQUIRE_LISTENER);
			}
			
		}
		else if(!collision.collider.CompareTag("Road")){
			
			RaycastHit hit;
			if (Physics.Raycast(new Ray(transform.position + new Vector3(0, 1f, 0), Vector3.down), out hit, 4f, 1 << LayerMask.NameToLayer("Road"))){
				// A road more than a metre below the car's origin means it is resting on
				// something; an obstacle within 4 metres toward the contact is then destroyed.
				if(Vector3.Distance(hit.point, transform.position) > 1f ) {		
					// remove obstacles above road (if exist)
					if (collision.contacts.Length > 0){
						if (Physics.Raycast(new Ray(transform.position, (collision.contacts[0].point - transform.position).normalized), out hit, 4f, 1 << LayerMask.NameToLayer("Obstacle"))) {
							Destroy(hit.collider.gameObject);
						}
					}
				}
			}
		}
	}
	
	private IEnumerator OnCollision() {		
		float time = 0f;
		// Counted in frame time; if speed recovers or a crash starts during the wait, the check
		// ends without a reset.
		while(delayResetSpeed > time){
			time += Time.deltaTime;
			if(gameObject.rigidbody.velocity.magnitude >= speedMin || crashed){
				mayCrashed = false;
				StopCoroutine("OnCollision");
			}
			yield return 0;
		}
		if(gameObject.rigidbody.velocity.magnitude < speedMin){
			m_reset = true;
		}
		mayCrashed = false;
	}

	private IEnumerator OnCollisionWalls(Vector3 point) {		
		float time = 0f;
		if(prefabs != null && prefabs.Length > 0){
			// Fifteen random debris prefabs are thrown upward from the contact point.
			for(int i = 0; i < 15; i++){
				int index = Random.Range(0, prefabs.Length);
				GameObject obj = Instantiate(prefabs[index], point, Quaternion.identity) as GameObject;
				obj.rigidbody.AddForce(Vector3.up * force);
			}
		}
		
		// Stays 0 until the reset path, or OnDisable, restores 1.
		vehicle.forceMultiplier = 0;
		while(delay > time){
			time += Time.deltaTime;
			// Velocity is zeroed every frame for the whole delay so the car stays where it
			// crashed.
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			yield return 0;
		}
		m_reset = true;
	}
	
	private void OnCrashCamera(){
		// Camera transition is switched on now and off one second later through OnFollowCamera.
		Invoke("OnFollowCamera", 1f);
		Camera.main.GetComponent<CameraFollow>().transition = true;
	}
	
	private void OnFollowCamera(){
		if(Camera.main){
			Camera.main.GetComponent<CameraFollow>().transition = false;
		}
	}
}

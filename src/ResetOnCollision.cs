/*
 * Restores the object to its position and rotation from the moment of a collision, and reports
 * Player collisions through audio broadcasts and a particle message. OnCollisionEnter saves the
 * pose into shared fields, and OnReset, reached at once or after a WaitForSeconds coroutine,
 * writes it back and clears m_resetting.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Basic script to reset an interactable object after collision
/// </summary>
public class ResetOnCollision : MonoBehaviour {

	/// <summary>
	/// The default of -1 sets every bit, so a collision on any layer starts a reset.
	/// </summary>
	public LayerMask mask = -1; // layers triggering the message
	public float delay = 1.0f; // delay before resetting

	public CollisionTypeOfObject type;
	
	public enum CollisionTypeOfObject{
		generic_car,fence
	};
	// Private variables
	Vector3 m_position;
	Quaternion m_rotation;
	bool m_resetting;
	
	void Awake()
	{
		m_resetting = false;
		m_position = transform.position;
		m_rotation = transform.rotation;
		
	}
	
	void OnCollisionEnter(Collision collision)
	{


		if (collision.collider.gameObject.CompareTag ("Player")) {
			if(type == CollisionTypeOfObject.generic_car){
				
				collision.collider.gameObject.SendMessageUpwards("OnCreateParticles",collision.contacts[collision.contacts.Length-1].point);
				
			}
			Audio();

		}

		// Tests the collider's layer bit: layer 8 gives 1<<8 = 256, which must be set in mask.
		if ((mask.value & 1<<collision.collider.gameObject.layer) > 0)
		{
			// While a reset is pending, the first saved pose is kept, so repeated hits still
			// restore the pose from before the first hit.
			if (!m_resetting){
				m_position = transform.position;
				m_rotation = transform.rotation;
			}
			if (delay>0){
				m_resetting = true;
				// Cancels the pending timer, so each new hit restarts the full delay.
				StopAllCoroutines();
				SendMessage("OnWillReset",delay,SendMessageOptions.DontRequireReceiver);
				StartCoroutine( ResetAfterSeconds(delay)); 
			} else{
				SendMessage("OnWillReset",delay,SendMessageOptions.DontRequireReceiver);
				SendMessage("OnReset");
			}
		}
	
	}
	
	IEnumerator ResetAfterSeconds(float delay) 
	{
		yield return new WaitForSeconds(delay);
		SendMessage("OnReset");
	}

	public void OnReset(){
		
		if (rigidbody && !rigidbody.isKinematic)
		{
			rigidbody.velocity = Vector3.zero;
		}
		
		transform.position = m_position;
		transform.rotation = m_rotation;
		m_resetting = false;
		
	}

	void Audio () {
	
		switch(type){
		
		case CollisionTypeOfObject.generic_car:
			Messenger<AudioPoliceEmergnecy, string>.Broadcast("Audio", AudioPoliceEmergnecy.HittingCar, null, MessengerMode.DONT_REQUIRE_LISTENER);
			break;
		
		case CollisionTypeOfObject.fence:
			Messenger<AudioPoliceEmergnecy, string>.Broadcast("Audio", AudioPoliceEmergnecy.HittingSidewalk, null, MessengerMode.DONT_REQUIRE_LISTENER);
			break;
		
		}
	
	}
}

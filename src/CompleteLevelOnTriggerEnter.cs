/*
 * When the player enters this trigger, it broadcasts CompleteLevel, reporting failure only when a
 * CargoHold exists with no cargo.
 */
using UnityEngine;

public class CompleteLevelOnTriggerEnter : MonoBehaviour {
	
	void OnTriggerEnter(Collider other)	{
		if (other.CompareTag("Player")) {
			
			var success = true;
			CargoHold hold = FindObjectOfType(typeof(CargoHold)) as CargoHold;
			if (null != hold) {
				success = hold.cargo > 0;
			}
			
            Messenger<bool>.Broadcast("CompleteLevel", success, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}

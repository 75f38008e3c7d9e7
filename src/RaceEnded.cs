/*
 * Ends the race when the player enters this trigger: it turns off playerRunner's PhysicsVehicle
 * and broadcasts StopTimer.
 */
using UnityEngine;

public class RaceEnded : MonoBehaviour
{
	public GameObject playerRunner;
	
	void OnTriggerEnter (Collider other) {

		if(other.tag == "Player" && playerRunner != null)
		{
            playerRunner.GetComponent<PhysicsVehicle>().enabled = false;

            Messenger.Broadcast("StopTimer", MessengerMode.DONT_REQUIRE_LISTENER);
        }
	}
	
}

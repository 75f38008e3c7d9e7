using UnityEngine;

/// <summary>
/// The rescue boat: the helicopter (the player) reaching it drops off the rescued minifigs, which
/// wins the round.
/// </summary>
public class DropZone : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player")) return;
		Messenger<bool>.Broadcast("CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.MiniFigDropOffSafe, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

using UnityEngine;

/// <summary>
/// On the player's car in a chase: touching a chase target catches it, and the round is won once
/// every target is caught.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class CaptureBehaviour : MonoBehaviour
{
	void OnCollisionEnter(Collision collision)
	{
		TrackBot bot = collision.gameObject.GetComponent<TrackBot>();
		if (null == bot || bot.caught) return;
		bot.Catch();
		foreach (TrackBot other in FindObjectsOfType(typeof(TrackBot)) as TrackBot[]) {
			if (!other.caught) return;
		}
		Messenger<bool>.Broadcast("CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

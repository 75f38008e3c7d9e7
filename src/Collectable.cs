using UnityEngine;

/// <summary>
/// A pickup (a stud, tagged "Stud", grouped under its line): touched by the player it is collected
/// once, counts in the round's StudCounter, tells the player's object (OnCollect) and goes away.
/// </summary>
public class Collectable : MonoBehaviour
{
	private bool m_collected;

	void OnTriggerEnter(Collider other)
	{
		if (m_collected || !other.CompareTag("Player")) return;
		m_collected = true;
		StudCounter counter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
		if (null != counter && CompareTag("Stud")) {
			counter.Add(1);
		}
		other.SendMessageUpwards("OnCollect", this, SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
		Messenger<AudioPoliceEmergnecy, string>.Broadcast("Audio", AudioPoliceEmergnecy.Stud, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

using UnityEngine;

/// <summary>
/// The cargo the airplane carries: each box it flies through (a Collectable that is not a stud)
/// goes into the hold.
/// </summary>
public class CargoHold : MonoBehaviour
{
	public int cargo = 0;

	void OnCollect(Collectable collectable)
	{
		if (collectable.CompareTag("Stud")) return;
		cargo++;
		Messenger<AirplaneAudio.AudioEnum, string>.Broadcast("Audio", AirplaneAudio.AudioEnum.HoldCargo, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

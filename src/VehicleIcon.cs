/*
 * A click plays the selection sound and broadcasts this icon's vehicle name as SelectVehicle,
 * which UIGarage handles.
 */
using UnityEngine;

public class VehicleIcon : MonoBehaviour {
	public string vehicle;

	private void OnClick() {
        Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.GenericSelection, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<string>.Broadcast("SelectVehicle", vehicle, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

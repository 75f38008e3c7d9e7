using UnityEngine;

/// <summary>
/// A garage category button: clicking selects its category, as VehicleIcon does for a vehicle.
/// </summary>
public class CategoryIcon : MonoBehaviour
{
	public VehicleType vehicleType;

	private void OnClick()
	{
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.GenericSelection, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<VehicleType>.Broadcast("SelectCategory", vehicleType, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

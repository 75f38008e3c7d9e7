using UnityEngine;

/// <summary>
/// The pause menu's control switch: when the menu shows it tells the tutorial images which controls
/// are chosen ("UpdateTutorialView"), and a click switches between tilting and touch.
/// </summary>
public class UIControlSwitch : MonoBehaviour
{
	public ControlState state = ControlState.Accelerometer;

	void OnEnable()
	{
		Send();
	}

	void OnClick()
	{
		state = state == ControlState.Accelerometer ? ControlState.TouchControl : ControlState.Accelerometer;
		Send();
	}

	void Send()
	{
		Messenger<ControlState>.Broadcast("UpdateTutorialView", state, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

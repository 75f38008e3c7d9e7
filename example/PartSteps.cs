using System;
using UnityEngine;

/// <summary>
/// The player's steps with the City's vehicle parts and redeem popup.
/// </summary>
public static partial class Steps
{
	/// <summary>
	/// Redeems a code in the City's popup: opens it with the Redeem Code Button, types the code,
	/// clicks OK and prints the result the popup shows (none for a code redeemed before).
	/// </summary>
	public static void Redeem(string code)
	{
		Click("UIRoot/Camera/Anchor - Left/Buttons/Redeem Code Button");
		UIRedeemCodePopup popup = UnityEngine.Object.FindObjectOfType<UIRedeemCodePopup>();
		popup.input.text = code;
		Tap(Host.Find("UIRoot/Camera/Redeem Popup/Window/OK"));
		if (popup.window.activeSelf && popup.success.activeSelf) Console.WriteLine("Popup: success, " + code);
		if (popup.window.activeSelf && popup.failure.activeSelf) Console.WriteLine("Popup: failure, " + code);
		Engine.Frame();
	}

	/// <summary>
	/// Clicks a dropped vehicle part as the player does: the camera is brought over it (its Focus),
	/// the pointer put on it, the button pressed and released; prints, when the part was collected,
	/// the category's parts toward its next vehicle as the garage shows them, and the vehicle the
	/// part unlocked.
	/// </summary>
	public static void Part()
	{
		VehiclePart part = UnityEngine.Object.FindObjectOfType<VehiclePart>();
		if (part == null) throw new ArgumentException("no vehicle part dropped");
		VehicleType type = part.type;
		Transform spawn = part.transform.parent;
		string at = spawn.parent.parent.parent.name + "/" + spawn.name;
		string unlocked = User.instance.lastVehicleUnlocked;
		Camera.main.SendMessage("Focus", part.transform);
		Engine.RunSeconds(2f);
		Tap(part.gameObject);
		if (part)
		{
			Console.WriteLine("No part collected at " + at);
			return;
		}
		VehicleCategory category = VehiclePartController.instance.GetVehicleCategories()[(int)type];
		VehicleData next = category.GetCurrent();
		Console.WriteLine("Collected a part at " + at + ": " + type + " parts "
			+ category.count + (next != null ? "/" + next.cost : string.Empty)
			+ (User.instance.lastVehicleUnlocked != unlocked ? ", unlocked " + User.instance.lastVehicleUnlocked : string.Empty));
	}
}

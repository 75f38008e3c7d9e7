using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;

/// <summary>
/// Steps for the city tutorial.
/// </summary>
public static partial class Steps
{
	/// <summary>Clicks the tutorial's Skip button, then runs frames until the City is back.</summary>
	public static void Skip()
	{
		Click("UIRoot/Camera/Tutorial/Skip");
		Engine.RunSeconds(1f);
	}

	/// <summary>Prints the saved stage, where the arrow points, the avatar's pose and what the overlay leaves lit.</summary>
	public static void Tutorial()
	{
		UITutorialArrow arrow = Object.FindObjectOfType<UITutorialArrow>();
		UITutorialAvatar avatar = Object.FindObjectOfType<UITutorialAvatar>();
		OverlayBlocker overlay = Camera.main != null ? Camera.main.GetComponent<OverlayBlocker>() : null;
		List<string> lit = new List<string>();
		if (overlay != null && overlay.enabled) overlay.objects.ForEach(o => lit.Add(o ? o.name : "(gone)"));
		Console.WriteLine("Tutorial " + User.instance.GetTutorialStage()
			+ ": arrow " + (arrow == null || arrow.hidden || arrow.target == null ? "hidden" : "on " + PathOf(arrow.target))
			+ (avatar != null ? ", avatar " + avatar.pose : string.Empty)
			+ (overlay != null && overlay.enabled ? ", lit [" + string.Join(", ", lit) + "]" : string.Empty));
	}

	/// <summary>
	/// Clicks what the arrow points at, as the player following it does (the button under it when
	/// the target itself takes no taps), then runs a frame.
	/// </summary>
	public static void Arrow()
	{
		UITutorialArrow arrow = Object.FindObjectOfType<UITutorialArrow>();
		if (arrow == null || arrow.hidden || arrow.target == null) throw new ArgumentException("the arrow shows nothing");
		Collider tapped = arrow.target.GetComponentInChildren<Collider>();
		GameObject target = tapped != null ? tapped.gameObject : arrow.target.gameObject;
		Console.WriteLine("Clicked " + PathOf(target.transform));
		Tap(target);
	}

	/// <summary>Prints the popup shown in a level and its buttons (where the standalone edition hides City).</summary>
	public static void Popup()
	{
		foreach (UIPopupButtonGroup group in Object.FindObjectsOfType<UIPopupButtonGroup>())
		{
			List<string> shown = new List<string>();
			foreach (GameObject button in group.buttons)
				if (button.activeSelf) shown.Add(button.name);
			Console.WriteLine("Popup " + group.transform.parent.name + ": " + string.Join(", ", shown));
		}
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}

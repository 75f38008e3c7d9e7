using System;
using UnityEngine;

/// <summary>
/// What the player does in a run of the start, one public static method a step: "--name [arg]"
/// calls Name(arg). Each area adds its steps in a file of its own (partial class).
/// </summary>
public static partial class Steps
{
	/// <summary>Runs that many frames.</summary>
	public static void Frames(string count)
	{
		Engine.Run(int.Parse(count));
	}

	/// <summary>Runs frames for that many seconds of game time.</summary>
	public static void Wait(string seconds)
	{
		Engine.RunSeconds(float.Parse(seconds, System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>Clicks the object at that path (as NGUI's UICamera delivers a click), then runs a frame.</summary>
	public static void Click(string path)
	{
		GameObject target = Host.Find(path);
		if (target == null) throw new ArgumentException("no object at " + path);
		UICamera.Click(target);
		Engine.Frame();
	}
}

using System;
using UnityEngine;

public static partial class Steps
{
	/// <summary>Holds the pointer over the object at that path for a frame (Unity's OnMouseOver).</summary>
	public static void Hover(string path)
	{
		GameObject target = Host.Find(path);
		if (target == null) throw new ArgumentException("no object at " + path);
		target.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
		Engine.Frame();
	}

	/// <summary>Prints each broadcast of that message (one with no arguments, as "UI_NoStud") from now on.</summary>
	public static void Listen(string message)
	{
		Messenger.AddListener(message, () => Console.WriteLine("broadcast " + message));
	}
}

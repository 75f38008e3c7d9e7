using System;
using System.Globalization;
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

	/// <summary>Runs frames for that many seconds, as the host counts them (a pause does not stop them).</summary>
	public static void Wait(string seconds)
	{
		Engine.RunSeconds(float.Parse(seconds, System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Taps the object at that path as the player does (the pointer on it, pressed, released a frame
	/// later), then runs a frame; prints where no tap reaches it (inactive, its collider off).
	/// </summary>
	public static void Click(string path)
	{
		GameObject target = Host.Find(path);
		if (target == null) throw new ArgumentException("no object at " + path);
		Tap(target);
	}

	/// <summary>
	/// "PATH,DX,DY": presses on the object at that path as the player does, drags the pointer DX,DY
	/// pixels over ten frames and lets go, then runs a frame.
	/// </summary>
	public static void Swipe(string value)
	{
		string[] v = value.Split(',');
		GameObject target = Host.Find(v[0]);
		if (target == null) throw new ArgumentException("no object at " + v[0]);
		if (!Press(target))
		{
			Console.WriteLine("No tap reaches " + v[0]);
			return;
		}
		Engine.Frame();
		MovePointer(new Vector3(float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture), 0f));
		UICamera.Release();
		Engine.Frame();
	}

	/// <summary>Moves the pointer that many pixels over ten frames.</summary>
	static void MovePointer(Vector3 pixels)
	{
		for (int i = 0; i < 10; i++)
		{
			Input.mousePosition += pixels / 10f;
			Engine.Frame();
		}
	}

	/// <summary>Taps the object as the player does (pressed, released a frame later), then runs a frame; prints where no tap reaches it.</summary>
	static void Tap(GameObject target)
	{
		if (Press(target))
		{
			Engine.Frame();
			UICamera.Release();
		}
		else Console.WriteLine("No tap reaches " + PathOf(target.transform));
		Engine.Frame();
	}

	/// <summary>
	/// Presses on the object: through NGUI where a UICamera takes it, else on the screen where the
	/// main camera shows its enabled collider (for the scripts that read the pointer themselves);
	/// the pointer stays where it is when already on it.
	/// </summary>
	static bool Press(GameObject target)
	{
		if (UICamera.Press(target)) return true;
		Collider collider = target.GetComponent<Collider>();
		Camera camera = Camera.main;
		RaycastHit hit;
		if (collider == null || !collider.enabled || !target.activeInHierarchy || camera == null) return false;
		if (!collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, camera.farClipPlane))
			Input.mousePosition = camera.WorldToScreenPoint(collider.bounds.center);
		if (!collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, camera.farClipPlane)) return false;
		Input.SetMouseButton(0, true);
		return true;
	}
}

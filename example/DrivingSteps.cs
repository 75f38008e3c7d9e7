using System;
using System.Globalization;
using Object = UnityEngine.Object;
using UnityEngine;

/// <summary>
/// Steps for driving and the minigames' actors: hold keys, drag on the screen, move the on-screen
/// joystick, and print where the player is.
/// </summary>
public static partial class Steps
{
	/// <summary>"Vertical=1": holds that axis (as a key held down) until it is set again.</summary>
	public static void Axis(string value)
	{
		string[] parts = value.Split('=');
		Input.SetAxis(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// "DX,FRAMES[,X,Y]": presses at X,Y (the screen's middle by default), drags DX pixels sideways
	/// and holds there for FRAMES frames, then lets go.
	/// </summary>
	public static void Drag(string value)
	{
		float[] v = Array.ConvertAll(value.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
		Vector3 start = v.Length > 3 ? new Vector3(v[2], v[3], 0f) : new Vector3(Screen.width / 2, Screen.height / 2, 0f);
		Input.mousePosition = start;
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.mousePosition = start + new Vector3(v[0], 0f, 0f);
		Engine.Run((int)v[1]);
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	/// <summary>"X,Y,FRAMES": the on-screen joystick held at X,Y (-1..1) for FRAMES frames.</summary>
	public static void Stick(string value)
	{
		float[] v = Array.ConvertAll(value.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
		MovingJoystick move = new MovingJoystick();
		move.joystickAxis = new Vector2(v[0], v[1]);
		for (int i = 0; i < (int)v[2]; i++)
		{
			EasyJoystick.Move(move);
			Engine.Frame();
		}
	}

	/// <summary>Prints where the player is, how fast it goes, its studs and, for a car, its boost, for the plane, its cargo.</summary>
	public static void Player()
	{
		GameObject player = GameObject.FindWithTag("Player");
		Vector3 p = player.transform.position;
		string line = string.Format(CultureInfo.InvariantCulture, "Player at x {0:0.0}, y {1:0.0}, z {2:0.0}, heading {3:0}", p.x, p.y, p.z, player.transform.eulerAngles.y);
		if (player.rigidbody != null && !player.rigidbody.isKinematic)
			line += string.Format(CultureInfo.InvariantCulture, ", speed {0:0.0} m/s", player.rigidbody.velocity.magnitude);
		PhysicsVehicle vehicle = player.GetComponent<PhysicsVehicle>();
		if (vehicle != null)
			line += string.Format(CultureInfo.InvariantCulture, ", engine x{0:0}{1}, {2} skid marks", vehicle.forceMultiplier,
				Camera.main.GetComponent<MotionBlur>().enabled ? " (blur)" : "", Object.FindObjectOfType<SkidmarkController>().count);
		CargoHold hold = player.GetComponent<CargoHold>();
		Console.WriteLine(line + "; studs " + Object.FindObjectOfType<StudCounter>().studs + (hold != null ? ", cargo " + hold.cargo : string.Empty));
	}
}

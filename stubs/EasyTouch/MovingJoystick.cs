// Stand-in for EasyTouch's MovingJoystick: what a joystick move reports to its listeners.
using UnityEngine;

public class MovingJoystick
{
	public Vector2 joystickAxis;
}

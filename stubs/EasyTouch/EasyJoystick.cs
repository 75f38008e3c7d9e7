// Stand-in for EasyTouch's EasyJoystick: an on-screen joystick. It keeps the transforms it would
// drive and the clamping the scripts set; it only reports a move when the host calls Move.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveHandler(MovingJoystick move);

	public static event JoystickMoveHandler On_JoystickMove;

	public Transform XAxisTransform;
	public Transform YAxisTransform;
	public float clampXMin;
	public float clampXMax;
	public float clampYMin;
	public float clampYMax;

	static EasyJoystick()
	{
		Engine.onReset += () => On_JoystickMove = null;
	}

	// Host API: reports a joystick move to the listeners.
	public static void Move(MovingJoystick move)
	{
		if (On_JoystickMove != null) On_JoystickMove(move);
	}
}

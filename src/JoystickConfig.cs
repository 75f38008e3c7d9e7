/*
 * Pushes the inspector clamp values onto the sibling EasyJoystick every frame, so changes made at
 * runtime take effect immediately.
 */
using UnityEngine;

//joystick config clamping
public class JoystickConfig : MonoBehaviour {
	
	EasyJoystick _joystick = null;
	public float clampXMin = 10;
	public float clampXMax = 10;
	public float clampYMin = 10;
	public float clampYMax = 10;
	
	void Start () {
		_joystick = GetComponent (typeof(EasyJoystick)) as EasyJoystick;
		// The event is static, so the handler is removed in OnDestroy; otherwise the event would
		// keep a reference to this destroyed component.
		EasyJoystick.On_JoystickMove += OnJoystickMove;
	}
	
	void OnDestroy () {
		EasyJoystick.On_JoystickMove -= OnJoystickMove;
	}
	
	void OnJoystickMove (MovingJoystick move) {

	}
	
	void Update () {
		
		if(_joystick != null){
		
			_joystick.clampYMin = clampYMin;
			_joystick.clampYMax = clampYMax;
			_joystick.clampXMin = clampXMin;
			_joystick.clampXMax = clampXMax;
		}
	}
}

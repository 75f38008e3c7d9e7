using UnityEngine;
 
//Mobile controller for Thiefraid
//If the joystick moves, the car moves
public class ThiefraidJoystickManager : MonoBehaviour {
 
	// Use this for initialization
	void Awake () {
		//Set the x-axis movement of the joystick to the car
		GetComponent<EasyJoystick>().XAxisTransform = (FindObjectOfType(typeof(CharacterMovement))  as CharacterMovement).transform;
		//Set the y-axis movement of the joystick to the car
		GetComponent<EasyJoystick>().YAxisTransform = (FindObjectOfType(typeof(CharacterMovement))  as CharacterMovement).transform;
	}
}

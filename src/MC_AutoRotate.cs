/*
 * Spins its object every frame by rotation degrees per second around its local axes.
 */
using UnityEngine;

public class MC_AutoRotate : MonoBehaviour 
{
	public Vector3 rotation;
	
	void Update () 
	{
		transform.Rotate(rotation * Time.deltaTime);
	}
}

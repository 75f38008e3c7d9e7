using UnityEngine;

/// <summary>
/// Turns the clicks of its UICamera (the 3D buttons over the city) on and off with the camera's
/// input.
/// </summary>
public class UICameraEnableDisable : MonoBehaviour
{
	public void SetInputEnabled(bool e)
	{
		GetComponent<UICamera>().enabled = e;
	}
}

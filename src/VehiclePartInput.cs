using UnityEngine;

/// <summary>
/// Collects the part the player clicks.
/// </summary>
public class VehiclePartInput : MonoBehaviour
{
	public void SetInputEnabled(bool e)
	{
	}
}

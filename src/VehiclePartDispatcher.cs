using UnityEngine;

/// <summary>
/// Drops vehicle parts on the spawns of the unlocked neighborhoods.
/// </summary>
public class VehiclePartDispatcher : MonoBehaviour
{
	public void AddSpawns(VehiclePartSpawn[] spawns)
	{
	}

	public bool Dispatch(VehicleType type)
	{
		return false;
	}
}

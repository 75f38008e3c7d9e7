using UnityEngine;

/// <summary>
/// The city events of the unlocked neighborhoods.
/// </summary>
public class CityEventController : SingletonBehaviour<CityEventController>
{
	public void AddSpawns(CityEventSpawn[] spawns)
	{
	}
}

using UnityEngine;

/// <summary>
/// The vehicle categories, their unlocks, variants and collected parts.
/// </summary>
public class VehiclePartController : IndestructibleSingletonBehaviour<VehiclePartController>
{
	public VehicleCategory[] GetVehicleCategories()
	{
		return new VehicleCategory[0];
	}

	public string GetDefaultVehicleForCategory(VehicleType type)
	{
		return string.Empty;
	}

	public bool IsUnlocked(string name)
	{
		return false;
	}

	public bool IsGeneric(string name)
	{
		return false;
	}

	public int GetCustomizationCost(string name, int index)
	{
		return 0;
	}

	public void UnlockVehicle(string name, int index = 0)
	{
	}

	public void LockAllVehicles()
	{
	}

	public void CollectVehiclePart(VehicleType type, int count, bool save)
	{
	}

	public VehicleType GetTypeForVehicle(string name)
	{
		return VehicleType.Police;
	}
}

using System.Collections.Generic;

/// <summary>
/// The vehicles of one VehicleType: the ones unlocked by parts, then the promotional ones; count
/// is the parts collected toward the next locked vehicle.
/// </summary>
public class VehicleCategory
{
	public VehicleCategory()
	{
		vehicles = new List<VehicleData>();
		promotions = new List<VehicleData>();
	}

	public int count { get; set; }
	public List<VehicleData> vehicles { get; set; }
	public List<VehicleData> promotions { get; set; }

	public List<VehicleData> GetCombinedVehicleList()
	{
		List<VehicleData> list = new List<VehicleData>(vehicles);
		list.AddRange(promotions);
		return list;
	}

	/// <summary>
	/// The first vehicle still locked, the one parts go to; null when all are unlocked.
	/// </summary>
	public VehicleData GetCurrent()
	{
		foreach(VehicleData data in vehicles)
		{
			if(!data.unlocked) return data;
		}
		return null;
	}
}

using System.Collections.Generic;

/// <summary>
/// A vehicle of a category: unlocked by collecting cost parts; its variants are in customs.
/// </summary>
public class VehicleData
{
	public VehicleData() { customs = new List<VehicleCustom>(); }

	public string name { get; set; }
	public bool unlocked { get; set; }
	public int cost { get; set; }
	public List<VehicleCustom> customs { get; set; }
}

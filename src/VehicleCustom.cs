/// <summary>
/// A variant of a vehicle, bought with studs once the vehicle is owned.
/// </summary>
public class VehicleCustom
{
	public string name { get; set; }
	public bool unlocked { get; set; }
	public int cost { get; set; }
}

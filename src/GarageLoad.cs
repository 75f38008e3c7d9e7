/// <summary>
/// What the garage opens on: a category and, when set, one of its vehicles.
/// </summary>
public struct GarageLoad
{
	public VehicleType category;
	public string vehicle;
}

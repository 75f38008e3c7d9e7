/// <summary>
/// The garage's vehicle categories, in the order of their icons and of the saved categories.
/// </summary>
public enum VehicleType
{
	Police,
	Fire,
	CoastGuard,
	Airport,
	GreatVehicle,
}

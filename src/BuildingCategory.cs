/// <summary>
/// The two models of a building: the low-poly one that stands on the lot, and the rig that plays
/// the construction.
/// </summary>
public enum BuildingCategory
{
	LowPoly,
	Rig,
}

/// <summary>
/// The buildings a lot can hold, in the order of the prefab arrays. NUM_TYPES, None and Null all
/// mean an empty lot.
/// </summary>
public enum BuildingType
{
	Bank,
	School,
	TvStudio,
	PoliceStation,
	FireStation,
	Hospital,
	NUM_TYPES,
	None = NUM_TYPES,
	Null = NUM_TYPES,
}

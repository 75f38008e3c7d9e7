/// <summary>
/// The city tutorial's stages in the order they are played; later stages compare greater.
/// </summary>
public enum TutorialStage
{
	Intro,
	Construction,
	Zooming,
	CameraControls,
	Jobs,
	Neighborhoods,
	MissionBuildings,
	MissionJobs,
	MinifigShowroom,
	ShowCustomMinifig,
	VehiclePartCollection,
	VehicleShowroom,
	ShowVehicleUnlocked,
	Completed,
}

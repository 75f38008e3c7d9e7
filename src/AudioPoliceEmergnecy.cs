/// <summary>
/// The sounds of the police and emergency levels' vehicle.
/// </summary>
public enum AudioPoliceEmergnecy
{
	HittingCar,
	HittingSidewalk,
	Boost,
	Stud,
}

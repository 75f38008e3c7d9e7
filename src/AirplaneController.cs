/// <summary>
/// The airplane landing round.
/// </summary>
public class AirplaneController : RoundController
{
	public override JobType type { get { return JobType.Airport; } }
}

/// <summary>
/// The race round.
/// </summary>
public class RacerController : RoundController
{
	public override JobType type { get { return JobType.Racer; } }
}

/// <summary>
/// The firefighting round.
/// </summary>
public class FirefighterController : RoundController
{
	public override JobType type { get { return JobType.Fire; } }
}

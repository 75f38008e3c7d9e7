/// <summary>
/// The thief raid round.
/// </summary>
public class ThiefRaidController : RoundController
{
	public override JobType type { get { return JobType.Raid; } }
}

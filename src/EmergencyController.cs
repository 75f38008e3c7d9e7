/// <summary>
/// The emergency call round.
/// </summary>
public class EmergencyController : RoundController
{
	public override JobType type { get { return JobType.Emergency; } }
}

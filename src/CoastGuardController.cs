/// <summary>
/// The coast guard rescue round.
/// </summary>
public class CoastGuardController : RoundController
{
	public override JobType type { get { return JobType.CoastGuard; } }
}

/// <summary>
/// The police chase round.
/// </summary>
public class ChaseController : RoundController
{
	public override JobType type { get { return JobType.Police; } }
}

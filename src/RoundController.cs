using UnityEngine;

/// <summary>
/// What every job's round does alike: the score is the studs collected plus the seconds left on a
/// win, a win adds the difficulty's reward to the studs, and the teardown stops what moves. Each
/// job's controller gives its type.
/// </summary>
public abstract class RoundController : MinigameController
{
	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
		StudCounter counter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
		scoring.score = counter.studs + (win && timer ? (int)timer.remaining : 0);
	}

	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		if (win)
		{
			counter.studs += SingletonBehaviour<MinigameLauncher>.instance.GetMinigameReward(type.ToString(), SingletonBehaviour<User>.instance.GetCurrentLevel());
		}
	}

	/// <summary>
	/// Vehicles, runners, the raid character, the chase target and the hose stop where they are,
	/// their bodies too (a car would coast on); the outro plays over them.
	/// </summary>
	protected override void Teardown()
	{
		foreach (System.Type mover in new System.Type[] { typeof(PhysicsVehicle), typeof(Movement), typeof(CharacterMovement), typeof(TrackBot), typeof(HoseSimple) })
		{
			foreach (MonoBehaviour b in FindObjectsOfType(mover))
			{
				b.enabled = false;
				if (b.rigidbody) b.rigidbody.isKinematic = true;
			}
		}
	}
}

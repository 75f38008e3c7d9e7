using UnityEngine;

/// <summary>
/// The speed of a runner that is not a physics vehicle: a SpeedEvent zone scales its Movement.
/// </summary>
[RequireComponent(typeof(Movement))]
public class SpeedController : MonoBehaviour
{
	private void OnSpeedEvent(SpeedEvent speedEvent)
	{
		GetComponent<Movement>().maxSpeed *= speedEvent.amount;
	}
}

using UnityEngine;

/// <summary>
/// Plays the crash effect where the vehicle hit something: PhysicsVehicleCrash sends it
/// "OnCreateParticles" on a wall crash, ResetOnCollision sends it up from the collider it hit.
/// </summary>
public class PhysicsVehicleCrashParticles : MonoBehaviour
{
	public GameObject effect;

	void OnCreateParticles(Vector3 point)
	{
		Instantiate(effect, point, Quaternion.identity);
	}
}

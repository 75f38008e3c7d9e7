using UnityEngine;

/// <summary>
/// A minigame road that knows its driving direction.
/// </summary>
public class DirectionalRoad : MonoBehaviour
{
	public Vector3 GetDirection()
	{
		return transform.forward;
	}

	public float GetAngleFromLeft(Transform target, float range)
	{
		return 0f;
	}

	public float GetAngleFromRight(Transform target, float range)
	{
		return 0f;
	}

	public Vector3 GetResetDirection()
	{
		return transform.forward;
	}
}

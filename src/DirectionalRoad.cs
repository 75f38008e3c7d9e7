using UnityEngine;

/// <summary>
/// A minigame road that knows its driving direction (its forward). A car heading more than the
/// turn range away from it, to the left or to the right, is given the yaw that brings it back.
/// </summary>
public class DirectionalRoad : MonoBehaviour
{
	public Vector3 GetDirection()
	{
		return transform.forward;
	}

	/// <summary>The yaw (above 0, to the right) that brings a car turned too far left back in range.</summary>
	public float GetAngleFromLeft(Transform target, float range)
	{
		return Mathf.Max(0f, -range - Offset(target));
	}

	/// <summary>The yaw (below 0, to the left) that brings a car turned too far right back in range.</summary>
	public float GetAngleFromRight(Transform target, float range)
	{
		return Mathf.Min(0f, range - Offset(target));
	}

	public Vector3 GetResetDirection()
	{
		return transform.forward;
	}

	/// <summary>How far the target heads clockwise of the road, -180..180 degrees.</summary>
	float Offset(Transform target)
	{
		return Mathf.DeltaAngle(MathUtil.Angle360(GetDirection()), MathUtil.Angle360(target.forward));
	}
}

using UnityEngine;

public static class MathUtil
{
	/// <summary>
	/// 1 when target is to the right of forward around up, -1 to the left, 0 straight ahead or behind.
	/// </summary>
	public static float AngleDirection(Vector3 forward, Vector3 target, Vector3 up)
	{
		float dir = Vector3.Dot(Vector3.Cross(forward, target), up);
		if(dir > 0f) return 1f;
		if(dir < 0f) return -1f;
		return 0f;
	}

	/// <summary>
	/// The heading of a direction on the ground, 0..360 degrees clockwise from +Z.
	/// </summary>
	public static float Angle360(Vector3 direction)
	{
		float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
		return angle < 0f ? angle + 360f : angle;
	}

	/// <summary>
	/// Where the ray crosses the horizontal plane at that height (its origin when it never does).
	/// </summary>
	public static Vector3 PointOnRayAtHeight(Ray ray, float height)
	{
		if(Mathf.Abs(ray.direction.y) < 1e-6f) return ray.origin;
		return ray.GetPoint((height - ray.origin.y) / ray.direction.y);
	}

	/// <summary>
	/// The point of the ray that lies distance ahead of its origin along direction.
	/// </summary>
	public static Vector3 PointOnRayAtDistance(Ray ray, float distance, Vector3 direction)
	{
		float along = Vector3.Dot(ray.direction, direction);
		if(Mathf.Abs(along) < 1e-6f) return ray.GetPoint(distance);
		return ray.GetPoint(distance / along);
	}
}

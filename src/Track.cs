using UnityEngine;

/// <summary>
/// A lane from its parent joint to its end joint.
/// </summary>
public class Track : MonoBehaviour
{
	public TrackJoint joint;
	public float length = 0f;
	public bool deadEnd = false;

	public float GetDistance(int index, float current)
	{
		return current;
	}
}

using UnityEngine;

/// <summary>
/// Where tracks meet: the exits left, straight and right, and whether each is open.
/// </summary>
public class TrackJoint : MonoBehaviour
{
	public Track[] connections = new Track[3];
	public bool[] open = new bool[] { true, true, true };

	public int GetAgentsOnDirection()
	{
		return 0;
	}
}

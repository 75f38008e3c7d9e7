using UnityEngine;

/// <summary>
/// Where tracks meet: the exits left, straight and right, and whether each is open.
/// </summary>
public class TrackJoint : MonoBehaviour
{
	public Track[] connections = new Track[3];
	public bool[] open = new bool[] { true, true, true };

	/// <summary>
	/// The agents on the exits that head the joint's way.
	/// </summary>
	public int GetAgentsOnDirection()
	{
		int count = 0;
		foreach(Track track in connections)
		{
			TrafficStreet street = track ? track.GetComponent<TrafficStreet>() : null;
			if(street)
			{
				count += street.GetAgentsOnDirection(transform.forward);
			}
		}
		return count;
	}

	/// <summary>
	/// The exit at that index if it is in the live city, else the first live one; an exit that
	/// leads on is taken before a dead end. Null when no exit is live.
	/// </summary>
	public Track GetExit(int index)
	{
		Track exit = index >= 0 && index < connections.Length && IsLive(connections[index]) ? connections[index] : null;
		foreach(Track track in connections)
		{
			if(IsLive(track) && (!exit || exit.deadEnd && !track.deadEnd))
			{
				exit = track;
			}
		}
		return exit;
	}

	private static bool IsLive(Track track)
	{
		return track && track.gameObject.activeInHierarchy;
	}
}

using UnityEngine;

public delegate void RunnerJumpDelegate(Track fromTrack, Track toTrack, bool forward);

/// <summary>
/// Moves its object along a Track and on through the joints.
/// </summary>
public class Runner : MonoBehaviour
{
	public float startDistance = 0f;
	public float offset = 0f;
	public int index = 0;
	public float current = 0f;

	private Track m_track;
	private float m_directionWeight = 0f;
	private float m_totalDistance = 0f;

	public event RunnerJumpDelegate onJump;

	public Track track
	{
		get { return m_track; }
		set { m_track = value; }
	}

	public float directionWeight
	{
		get { return m_directionWeight; }
		set { m_directionWeight = value; }
	}

	public float totalDistance { get { return m_totalDistance; } }

	public void JumpToJoint(Track t)
	{
		Track from = m_track;
		m_track = t;
		if(onJump != null) onJump(from, t, true);
	}

	public void Move(float distance)
	{
		m_totalDistance += distance;
	}
}

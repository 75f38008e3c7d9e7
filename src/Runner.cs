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
	private bool m_placed = false;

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

	void Start()
	{
		// A track given before the start (and not jumped to) places the runner afresh.
		if(m_track && !m_placed)
		{
			Track first = m_track;
			m_track = null;
			JumpToJoint(first);
			Move(startDistance);
		}
	}

	public void JumpToJoint(Track to)
	{
		m_placed = true;
		Jump(to);
	}

	/// <summary>
	/// Advances along the track (back when negative, not past its start); at its end goes on
	/// through the joint's exit of the direction weight (-1 left, 0 straight, 1 right), and
	/// leaves the tracks when there is none.
	/// </summary>
	public void Move(float distance)
	{
		m_totalDistance += distance;
		if(!m_track)
		{
			return;
		}
		float d = Mathf.Max(m_track.GetDistance(index, current) + distance, 0f);
		while(m_track && d > m_track.length)
		{
			d -= m_track.length;
			Jump(m_track.joint ? m_track.joint.GetExit((int)m_directionWeight + 1) : null);
		}
		if(m_track)
		{
			m_track.GetSegment(d, out index, out current);
			Place();
		}
	}

	/// <summary>
	/// A derailed runner that its object carried on its own (a race car) takes its place on the
	/// track from where the object is, so that the Derailer sets it back from there.
	/// </summary>
	void OnDerail()
	{
		if(m_track)
		{
			m_track.GetSegment(m_track.GetNearestDistance(transform.position), out index, out current);
		}
	}

	private void Jump(Track to)
	{
		Track from = m_track;
		m_track = to;
		index = 0;
		current = 0f;
		if(to)
		{
			Place();
		}
		if(onJump != null)
		{
			onJump(from, to, true);
		}
	}

	private void Place()
	{
		Vector3 direction = m_track.GetDirection(index);
		if(direction != Vector3.zero)
		{
			transform.rotation = Quaternion.LookRotation(direction);
		}
		transform.position = m_track.GetPoint(index, current) + transform.right * offset;
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A lane from where it stands (its parent joint) through its children, in order, to its end
/// joint. A runner's place on it is a segment index and the distance into that segment.
/// </summary>
public class Track : MonoBehaviour
{
	public TrackJoint joint;
	public float length = 0f;
	public bool deadEnd = false;

	private Vector3[] m_points;
	private float[] m_starts;

	void Awake()
	{
		List<Vector3> points = new List<Vector3>();
		points.Add(transform.position);
		foreach(Transform child in transform)
		{
			points.Add(child.position);
		}
		if(joint)
		{
			points.Add(joint.transform.position);
		}
		m_points = points.ToArray();
		m_starts = new float[m_points.Length];
		for(int i = 1; i < m_points.Length; i++)
		{
			m_starts[i] = m_starts[i - 1] + Vector3.Distance(m_points[i - 1], m_points[i]);
		}
		length = m_starts[m_points.Length - 1];
	}

	public float GetDistance(int index, float current)
	{
		return m_starts[index] + current;
	}

	/// <summary>
	/// The segment and the distance into it of a distance from the start (0 to length).
	/// </summary>
	public void GetSegment(float distance, out int index, out float current)
	{
		index = 0;
		while(index < m_points.Length - 2 && m_starts[index + 1] <= distance)
		{
			index++;
		}
		current = distance - m_starts[index];
	}

	/// <summary>
	/// The distance from the start of the track's point nearest to a position.
	/// </summary>
	public float GetNearestDistance(Vector3 position)
	{
		float distance = 0f, nearest = float.MaxValue;
		for(int i = 0; i + 1 < m_points.Length; i++)
		{
			float along = Mathf.Clamp(Vector3.Dot(position - m_points[i], GetDirection(i)), 0f, m_starts[i + 1] - m_starts[i]);
			float away = Vector3.Distance(GetPoint(i, along), position);
			if(away < nearest)
			{
				nearest = away;
				distance = m_starts[i] + along;
			}
		}
		return distance;
	}

	public Vector3 GetDirection(int index)
	{
		if(index + 1 >= m_points.Length)
		{
			return Vector3.zero;
		}
		return (m_points[index + 1] - m_points[index]).normalized;
	}

	public Vector3 GetPoint(int index, float current)
	{
		return m_points[index] + GetDirection(index) * current;
	}
}

using UnityEngine;

/// <summary>
/// Banks a plane along the curves of its track: once SetRotateEnabled(true) is received, it rolls
/// its model into the turn at the end of the runner's segment, more the sharper the turn.
/// </summary>
public class AirplaneRotation : MonoBehaviour
{
	public Track track;
	public float maxAngle = 30f;
	public float bankPerDegree = 0.5f;
	public float smooth = 2f;

	private Runner m_runner;
	private bool m_rotate = false;
	private float m_angle = 0f;

	void Awake()
	{
		m_runner = transform.GetComponentInParents<Runner>();
	}

	void SetRotateEnabled(bool rotate)
	{
		m_rotate = rotate;
	}

	void LateUpdate()
	{
		if(!m_rotate || !track)
		{
			return;
		}
		Vector3 now = track.GetDirection(m_runner.index);
		Vector3 next = track.GetDirection(m_runner.index + 1);
		if(next == Vector3.zero)
		{
			// At the last segment the circuit goes on with the first.
			next = track.GetDirection(0);
		}
		float turn = Vector3.Angle(now, next) * MathUtil.AngleDirection(now, next, Vector3.up);
		m_angle = Mathf.Lerp(m_angle, Mathf.Clamp(-turn * bankPerDegree, -maxAngle, maxAngle), smooth * Time.deltaTime);
		transform.localRotation = Quaternion.Euler(0f, 0f, m_angle);
	}
}

using UnityEngine;

/// <summary>
/// Banks a plane along the curves of its track: rolls its model into each turn, more the sharper
/// it turns, once SetRotateEnabled(true) is received.
/// </summary>
public class AirplaneRotation : MonoBehaviour
{
	public Track track;
	public float maxAngle = 30f;
	public float bankPerDegree = 0.5f;
	public float smooth = 2f;

	private bool m_rotate = false;
	private float m_lastYaw;
	private float m_angle = 0f;

	void SetRotateEnabled(bool rotate)
	{
		m_rotate = rotate;
		m_lastYaw = transform.parent.eulerAngles.y;
	}

	void LateUpdate()
	{
		if(!m_rotate || !track || Time.deltaTime <= 0f)
		{
			return;
		}
		// Degrees per second turned by the runner above, positive to the right.
		float yaw = transform.parent.eulerAngles.y;
		float turn = Mathf.DeltaAngle(m_lastYaw, yaw) / Time.deltaTime;
		m_lastYaw = yaw;
		float target = Mathf.Clamp(-turn * bankPerDegree, -maxAngle, maxAngle);
		m_angle = Mathf.Lerp(m_angle, target, smooth * Time.deltaTime);
		transform.localRotation = Quaternion.Euler(0f, 0f, m_angle);
	}
}

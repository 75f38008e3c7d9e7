using UnityEngine;

/// <summary>
/// Keeps the minigame camera behind the player: at offset (in the player's frame) looking at it.
/// During a transition (after a respawn) it eases there instead of jumping.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public bool transition = false;
	public Vector3 offset = new Vector3(0f, 5f, -10f);
	public float smooth = 5f;

	private Transform m_target;

	void LateUpdate()
	{
		if (null == m_target) {
			GameObject player = GameObject.FindWithTag("Player");
			if (null == player) return;
			m_target = player.transform;
		}
		Vector3 position = m_target.position + Quaternion.AngleAxis(m_target.eulerAngles.y, Vector3.up) * offset;
		transform.position = transition ? Vector3.Lerp(transform.position, position, smooth * Time.deltaTime) : position;
		transform.LookAt(m_target);
	}
}

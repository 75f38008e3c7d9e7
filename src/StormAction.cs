using UnityEngine;

/// <summary>
/// A tornado: it sways from side to side across range at speed, and throws the player it touches
/// back by push.
/// </summary>
public class StormAction : MonoBehaviour
{
	public float range = 10f;
	public float speed = 3f;
	public float push = 10f;

	private Vector3 m_start;

	void Awake()
	{
		m_start = transform.position;
	}

	void Update()
	{
		transform.position = m_start + transform.right * (Mathf.PingPong(Time.time * speed, range) - range * 0.5f);
	}

	void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player")) return;
		Transform player = null != other.attachedRigidbody ? other.attachedRigidbody.transform : other.transform;
		Vector3 away = player.position - transform.position;
		away.y = 0f;
		player.position += away.normalized * push;
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.TornadoHit, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

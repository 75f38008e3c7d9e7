using UnityEngine;

/// <summary>
/// The chase target: a car that drives through its path at speed from the end of the intro until
/// it is caught or at the path's end. It tells the HUD it is there ("CreateEnemy") and when it is
/// caught ("CatchEnemy").
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class TrackBot : MonoBehaviour
{
	public Transform[] path;
	public float speed = 10f;

	private int m_next;
	private bool m_driving;
	private bool m_caught;

	public bool caught { get { return m_caught; } }

	void Awake()
	{
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		rigidbody.isKinematic = true;
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
	}

	void Start()
	{
		Messenger.Broadcast("CreateEnemy", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnCompleteIntro()
	{
		m_driving = true;
	}

	void FixedUpdate()
	{
		if (!m_driving || m_caught || null == path || m_next >= path.Length) return;
		Vector3 to = path[m_next].position - transform.position;
		float step = speed * Time.fixedDeltaTime;
		if (to.magnitude <= step) {
			transform.position = path[m_next++].position;
			return;
		}
		transform.rotation = Quaternion.LookRotation(to);
		transform.position += to.normalized * step;
	}

	public void Catch()
	{
		m_caught = true;
		Messenger.Broadcast("CatchEnemy", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

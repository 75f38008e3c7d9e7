using UnityEngine;

/// <summary>
/// The opponent in a race: once the countdown is over its car drives through its path, steering
/// towards each point in turn, and brakes after the last. It knows whether it crossed the finish.
/// </summary>
[RequireComponent(typeof(PhysicsVehicleSteerTowardsTarget))]
public class RacerBot : MonoBehaviour
{
	public Transform[] path;
	public float reach = 5f;

	private int m_next;
	private bool m_driving;
	private bool m_finished;
	private PhysicsVehicle m_vehicle;

	public bool finished { get { return m_finished; } }

	void Awake()
	{
		Messenger.AddListener("CompleteCountdown", OnCompleteCountdown);
		m_vehicle = GetComponent<PhysicsVehicle>();
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("CompleteCountdown", OnCompleteCountdown);
	}

	void OnCompleteCountdown()
	{
		m_driving = true;
	}

	void FixedUpdate()
	{
		if (!m_driving) return;
		while (m_next < path.Length && Vector3.Distance(path[m_next].position, transform.position) < reach) m_next++;
		if (m_next < path.Length) {
			GetComponent<PhysicsVehicleSteerTowardsTarget>().target = path[m_next];
			m_vehicle.throttle = 1f;
		}
		else {
			m_vehicle.throttle = -Mathf.Clamp01(Vector3.Dot(rigidbody.velocity, transform.forward));
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (null != other.GetComponent<RaceEnded>()) m_finished = true;
	}
}

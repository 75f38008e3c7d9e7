using UnityEngine;
using System.Collections;

/// <summary>
/// The player in a race: its speed and skid for the sound. After the intro it counts down, then
/// lets the car go ("CompleteCountdown"); it tells when it passes the opponent or is passed, and at
/// the finish line it ends the round, won if the opponent has not crossed it first.
/// </summary>
public class Racer : MonoBehaviour
{
	public float speed = 0f;
	public float maxSpeed = 1f;
	public float skid = 0f;
	public float countdown = 3f;

	private PhysicsVehicle m_vehicle;
	private PhysicsVehicleSkidmarks m_skidmarks;
	private RacerBot m_bot;
	private Transform m_finish;
	private bool m_ahead;
	private bool m_finished;

	void Awake()
	{
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
	}

	void Start()
	{
		m_vehicle = GetComponent<PhysicsVehicle>();
		m_skidmarks = GetComponent<PhysicsVehicleSkidmarks>();
		m_bot = FindObjectOfType(typeof(RacerBot)) as RacerBot;
		m_finish = (FindObjectOfType(typeof(RaceEnded)) as RaceEnded).transform;
		m_vehicle.enabled = false;
		m_ahead = Ahead();
	}

	void OnCompleteIntro()
	{
		StartCoroutine(Countdown());
	}

	IEnumerator Countdown()
	{
		Audio(RacerAudio.Audio.CountDown);
		yield return new WaitForSeconds(countdown);
		Audio(RacerAudio.Audio.CountdownGo);
		m_vehicle.enabled = true;
		Messenger.Broadcast("CompleteCountdown", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void Update()
	{
		speed = rigidbody.velocity.magnitude;
		skid = null != m_skidmarks ? Mathf.Clamp01(m_skidmarks.Intensity) * 0.05f : 0f;
		bool ahead = Ahead();
		if (ahead != m_ahead) {
			m_ahead = ahead;
			Audio(ahead ? RacerAudio.Audio.PositionUp : RacerAudio.Audio.PositionDown);
		}
	}

	bool Ahead()
	{
		return null == m_bot || Vector3.Distance(transform.position, m_finish.position) < Vector3.Distance(m_bot.transform.position, m_finish.position);
	}

	void OnTriggerEnter(Collider other)
	{
		if (null == other.GetComponent<RaceEnded>() || m_finished) return;
		m_finished = true;
		Audio(RacerAudio.Audio.CompletingLap);
		Messenger<bool>.Broadcast("CompleteLevel", null == m_bot || !m_bot.finished, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void Audio(RacerAudio.Audio audio)
	{
		Messenger<RacerAudio.Audio, string>.Broadcast("Audio", audio, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

using UnityEngine;

/// <summary>
/// Steers the plane across its route: a drag (as the mobile levels steer) or the Horizontal axis
/// moves its Runner's offset, up to the route's edge, where it is held and the lane warning
/// sounds. Reaching the runway (CompleteLevelOnTriggerEnter) plays the landing.
/// </summary>
[RequireComponent(typeof(Runner))]
public class AirplaneSteering : MonoBehaviour
{
	public float speed = 5f;
	public float edge = 7f;
	public float threshold = 0.2f;

	private Runner m_runner;
	private float m_origin;
	private bool m_held;

	void Awake()
	{
		m_runner = GetComponent<Runner>();
	}

	void Update()
	{
		// A full drag is threshold of the screen's width, as PhysicsVehicleVirtualJoystickInput takes it.
		float input = Input.GetAxis("Horizontal");
		if (Input.GetMouseButtonDown(0)) m_origin = Input.mousePosition.x;
		if (Input.GetMouseButton(0)) input = Mathf.Clamp((Input.mousePosition.x - m_origin) / (Screen.width * threshold), -1f, 1f);
		m_runner.offset = Mathf.Clamp(m_runner.offset + input * speed * Time.deltaTime, -edge, edge);

		bool held = input != 0f && Mathf.Abs(m_runner.offset) == edge;
		if (held && !m_held) Audio(AirplaneAudio.AudioEnum.LaneWarning);
		m_held = held;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<CompleteLevelOnTriggerEnter>()) Audio(AirplaneAudio.AudioEnum.Landing);
	}

	void Audio(AirplaneAudio.AudioEnum audio)
	{
		Messenger<AirplaneAudio.AudioEnum, string>.Broadcast("Audio", audio, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

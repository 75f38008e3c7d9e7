using UnityEngine;

/// <summary>
/// A character the player moves with the on-screen joystick (the raid runner, the rescue
/// helicopter): from the end of the intro it runs forward at run speed, each joystick move takes
/// it sideways and along at speed, and "JumpTrigger" (the jump button) makes it jump.
/// </summary>
public class CharacterMovement : MonoBehaviour
{
	public float run = 6f;
	public float speed = 5f;
	public float jumpSpeed = 6f;

	private bool m_running;
	private bool m_moved;
	private float m_height;
	private float m_climb;

	public bool jumping { get { return m_height > 0f || m_climb > 0f; } }

	void Awake()
	{
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger<bool>.AddListener("JumpTrigger", OnJump);
		EasyJoystick.On_JoystickMove += OnJoystickMove;
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger<bool>.RemoveListener("JumpTrigger", OnJump);
		EasyJoystick.On_JoystickMove -= OnJoystickMove;
	}

	void OnCompleteIntro()
	{
		m_running = true;
	}

	void OnJoystickMove(MovingJoystick move)
	{
		if (!m_running || !enabled) return;
		transform.position += (transform.right * move.joystickAxis.x + transform.forward * move.joystickAxis.y) * speed * Time.deltaTime;
		m_moved = true;
	}

	void OnJump(bool jump)
	{
		if (!m_running || !enabled || jumping) return;
		m_climb = jumpSpeed;
		Audio(ThiefRaidAudio.AudioEnum.jumping);
		Audio(ThiefRaidAudio.AudioEnum.Catching);
	}

	void Update()
	{
		if (!m_running) return;
		// While the sound is not paused, the runner's footsteps go on from clip to clip and the
		// helicopter's engine hovers or, moved this frame, flies; each level's audio hears its own.
		if (!SingletonBehaviour<AudioManager>.instance.IsPause)
		{
			Audio(ThiefRaidAudio.AudioEnum.Running);
			Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", m_moved ? CGRAudio.AudioEnum.HelicopterEngineMoving : CGRAudio.AudioEnum.HelicopterEngineLoop, null, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		m_moved = false;
		float height = Mathf.Max(0f, m_height + m_climb * Time.deltaTime);
		m_climb = height > 0f ? m_climb + Physics.gravity.y * Time.deltaTime : 0f;
		transform.position += transform.forward * run * Time.deltaTime + Vector3.up * (height - m_height);
		m_height = height;
	}

	void OnDisable()
	{
		Audio(ThiefRaidAudio.AudioEnum.Running, "Stop");
	}

	void Audio(ThiefRaidAudio.AudioEnum audio, string data = null)
	{
		Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", audio, data, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

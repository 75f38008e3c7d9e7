/*
 * Drives the airplane level's sound in response to Messenger events. Awake registers five channels
 * on this object with AudioManager and caches the Runner and Movement of the Player object.
 * PlayAudio turns "Audio" events into one-shot or delayed effects, and the intro and outro
 * handlers switch between cinematic audio and the in-game loops. Once the engine and turning loops
 * are running, Update reshapes them every frame, so the pitch and volume they start with are soon
 * replaced.
 */
using UnityEngine;

public class AirplaneAudio : MonoBehaviour
{
	private AudioSource m_turningSource;
	private AudioSource m_engineSource;

	private Runner m_runner;
	private Movement m_movement;

	public enum AudioEnum
	{
		RingFlyThrough = 0,
		LaneWarning = 1,
		Landing = 2,
		HoldCargo = 3
	}

	void Awake()
	{
		Messenger<AudioEnum, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);

		// The sources returned for music, cinematics and events are not kept here; later calls
		// reach them through AudioManager by this object and channel name.
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Music_in_Game");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Cinematics");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Event");
		m_turningSource = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Turn");
		m_engineSource = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Engine");

		// An object tagged Player that carries Runner and Movement must exist when Awake runs,
		// since Update reads both every frame.
		GameObject player = GameObject.FindWithTag("Player");
		m_runner = player.GetComponent<Runner>();
		m_movement = player.GetComponent<Movement>();
	}

	void OnDestroy()
	{
		Messenger<AudioEnum, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
	}

	void PlayAudio(AudioEnum audio, string extraData)
	{
		switch (audio)
		{
			case AudioEnum.RingFlyThrough:
				// extraData becomes a suffix of the clip name, and clip lookup ignores case; a
				// suffix with no matching clip makes PlayOneShot return false, and nothing plays.
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Event", "Sfx_Ring fly-through success_" + extraData);
				break;
			case AudioEnum.Landing:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Event", "Sfx_Landing");
				break;
			case AudioEnum.LaneWarning:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Event", "Sfx_Lane_warning");
				break;
			case AudioEnum.HoldCargo:
				// The cargo sound starts 0.5 s later through a coroutine on AudioManager, and it
				// becomes the Event source's clip instead of being layered as a one-shot.
				SingletonBehaviour<AudioManager>.instance.PlayWithDelay(gameObject, "Event", "Sfx_cargo_drop", 0.5f);
				break;
			default:
				break;
		}
	}

	void Update()
	{
		// The target pitch rises linearly with maxSpeed: 0 gives 0.85, 75 gives 1.125 and 150
		// gives 1.4, and speeds above 150 go past 1.4.
		var curMaxSpeedRatio = m_movement.maxSpeed / 150f;

		// Lerp by Time.deltaTime closes only a small part of the gap each frame (about 1/60 at 60
		// fps), so pitch glides rather than jumps.
		m_engineSource.pitch = Mathf.Lerp(m_engineSource.pitch, 0.85f + (0.55f * curMaxSpeedRatio), Time.deltaTime);

		// The turning loop is audible only when the offset's magnitude is strictly between 1 and
		// 7: an offset of -3 gives 0.6, while 0.5 or 7 gives 0. This replaces the 0.3 volume set
		// in OnCompleteIntro.
		var noTurning = Mathf.Abs(m_runner.offset) <= 1 || Mathf.Abs(m_runner.offset) >= 7;

		m_turningSource.volume = noTurning ? 0 : 0.6f;
	}

	void PlayIntro()
	{
		SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Cinematics");

		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Cinematics", "Sfx_Airplane_intro_montage_audio");
	}

	void OnCompleteIntro()
	{
		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);

		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine", "Sfx_Heliplane engine_loop", 0.3f, true);
		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Turn", "Sfx_Heliplane turning_loop", 0.3f, true);
	}

	void PlayOutro()
	{
		// StopAll halts every source AudioManager has registered on every object, including the
		// engine and turning loops.
		SingletonBehaviour<AudioManager>.instance.StopAll();

		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Cinematics", "Sfx_Airplane_outro_montage_audio");
	}

	void OnCompleteOutro()
	{
		// Only the music restarts here; the engine and turning loops stopped by PlayOutro stay
		// silent unless OnCompleteIntro runs again.
		StopCinematicsAudio();
		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
	}

	void StopCinematicsAudio()
	{
		SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Cinematics");
	}
}

/*
 * Plays the rescue level's sound in response to Messenger events. Awake caches the scene's
 * DropZone and StormAction objects and registers six channels on this object. PlayAudio maps each
 * "Audio" event to a one-shot, a delayed sound or a guarded loop. The intro handler starts the
 * music and ambience and attaches positioned loops to the boat and to each storm. The outro
 * handler stops every managed source before the outro plays and restores only the music and
 * ambience afterward.
 */
using UnityEngine;

public class CGRAudio : MonoBehaviour
{
	public enum AudioEnum
	{
		TornadoHit = 0,
		MiniFigRescued = 1,
		MiniFigDropOffSafe = 2,
		RescueWireDown = 3,
		RescueWireup = 4,
		StudCollected = 5,
		FuelFilled = 6,
		FuelWarning = 7,
		HelicopterEngineLoop = 8,
		HelicopterEngineMoving = 9
	}
	
	private DropZone m_boat;
	private StormAction[] m_storms;
	
	void Awake()
	{
		// A DropZone must exist in the scene at Awake, since OnCompleteIntro uses m_boat's object.
		m_boat = GameObject.FindObjectOfType(typeof(DropZone)) as DropZone;
		m_storms = GameObject.FindObjectsOfType(typeof(StormAction)) as StormAction[];
		
		Messenger<AudioEnum, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);
		
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Cinematics");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Music_in_Game");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Environment");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "UI");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Engine");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Fuel");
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
			case AudioEnum.HelicopterEngineLoop:
				// Both engine loops share the Engine channel, and the clip check keeps a repeated
				// event from restarting the loop; sending the other engine event replaces the
				// clip.
				if (!SingletonBehaviour<AudioManager>.instance.isPlaying(gameObject, "Engine", "Sfx_helicopter_engine_still_loop"))
				{
					SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine", "Sfx_helicopter_engine_still_loop", 0.3f, true);
				}
				break;
			case AudioEnum.HelicopterEngineMoving:
				if (!SingletonBehaviour<AudioManager>.instance.isPlaying(gameObject, "Engine", "Sfx_helicopter_engine_moving_loop"))
				{
					SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Engine", "Sfx_helicopter_engine_moving_loop", 0.3f, true);
				}
				break;
			case AudioEnum.FuelWarning:
				// Any extraData other than "Stop" starts the fuel alarm, and only when the Fuel
				// channel is not already playing something.
				if (extraData == "Stop")
				{
					SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Fuel");
				}
				else
				{
					if (!SingletonBehaviour<AudioManager>.instance.isPlaying(gameObject, "Fuel"))
					{
						SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Fuel", "Sfx_helicopter_running_out_of_fuel", 0.6f, true);
					}
				}
				break;
			case AudioEnum.FuelFilled:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_fuel_going_up");
				break;
			case AudioEnum.TornadoHit:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_tornado_hit");
				break;
			case AudioEnum.RescueWireup:
				// The wire-up sound starts 1.5 s later and becomes the UI source's clip instead of
				// a layered one-shot.
				SingletonBehaviour<AudioManager>.instance.PlayWithDelay(gameObject, "UI", "Sfx_minifig_rescue_wire_up", 1.5f);
				break;
			case AudioEnum.RescueWireDown:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_minifig_rescue_wire_down");
				break;
			case AudioEnum.MiniFigDropOffSafe:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_minifig_dropped_off_safely");
				break;
			case AudioEnum.MiniFigRescued:
				SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_minifig_rescued");
				break;
			default:
				break;
		}
	}
	
	void PlayIntro()
	{
		SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Cinematics");

		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Cinematics", "Sfx_Coast_guard_rescue_intro_sequence_audio", 1, false);
	}

	void OnCompleteIntro()
	{
		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Environment", "Sfx_background_sounds_loop", 0.5f, true);

		//Boat Sound
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_boat.transform.gameObject, "Boat");
		// The positional arguments are volume 1, loop on, pitch 1, playOnAwake off, minDistance 0,
		// maxDistance 50 and priority 150.
		SingletonBehaviour<AudioManager>.instance.Play(m_boat.transform.gameObject, "Boat", "Sfx_rescue_boat_engine_loop", 1, true, 1, false, 0f, 50, 150);
		
		//Tornadoes Sound
		
		foreach (StormAction _storm in m_storms)
		{
			// AddAudioSource returns an existing Storm channel, so running this handler again
			// reuses each storm's source.
			SingletonBehaviour<AudioManager>.instance.AddAudioSource(_storm.transform.gameObject, "Storm");
			// Uses the boat's settings except for a maxDistance of 80.
			SingletonBehaviour<AudioManager>.instance.Play(_storm.transform.gameObject, "Storm", "Sfx_tornado_ambient_sound_loop", 1, true, 1, false, 0f, 80, 150);
		}
	}
	
	void PlayOutro()
	{
		// Also stops the boat and storm loops, since StopAll covers every registered object.
		SingletonBehaviour<AudioManager>.instance.StopAll();
		
		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Cinematics", "Sfx_Coast_guard_rescue_outro_audio_sequence");
	}
	
	void OnCompleteOutro()
	{
		// The boat and storm loops are not restarted here.
		StopCinematicsAudio();
		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
		SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Environment", "Sfx_background_sounds_loop", 0.5f, true);
	}
	
	void StopCinematicsAudio()
	{
		SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Cinematics");
	}
}

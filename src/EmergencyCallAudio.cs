/*
 * Plays the audio for a driving minigame. It listens for cinematic events and for "Audio" messages
 * with AudioPoliceEmergnecy values, and it owns channels on its own object for cinematics, music,
 * engine, skid, truck impacts and UI. Intro and outro events play cinematic mixes. The drive-intro
 * event starts the music and three loops and turns on per-frame updates. From then on, Update
 * bends the two engine loops' pitch toward the player's speed and sets the skid volume from the
 * player's skidmark intensity. Awake requires an object tagged "Player" that has a Rigidbody and a
 * PhysicsVehicleSkidmarks component.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmergencyCallAudio : MonoBehaviour 
{
    private AudioSource m_audioSourceHi;
    private AudioSource m_audioSourceLow;
    private AudioSource m_audioSourceSkidmark;

    /// <summary>
    /// Stays false until OnBeginDriveIntro, so Update leaves the engine and skid sources untouched
    /// during the intro.
    /// </summary>
    bool m_update = false;

    Rigidbody m_rigidbody;
    PhysicsVehicleSkidmarks m_physicsVehicleSkidmarks;


    void Awake()
    {
        Messenger<AudioPoliceEmergnecy, string>.AddListener("Audio", PlayAudio);

        Messenger.AddListener("BeginDriveIntro", OnBeginDriveIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);

        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);

        AudioManager.instance.AddAudioSource(gameObject, "Cinematics");
        m_audioSourceLow = AudioManager.instance.AddAudioSource(gameObject, "EngineLow");
        m_audioSourceHi = AudioManager.instance.AddAudioSource(gameObject, "EngineHigh");
        m_audioSourceSkidmark = AudioManager.instance.AddAudioSource(gameObject, "Skidmark");
        AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game");
        AudioManager.instance.AddAudioSource(gameObject, "Truck");
        AudioManager.instance.AddAudioSource(gameObject, "UI");

        // The player is found only once, here, so a later replacement of the tagged object is not
        // picked up.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        m_rigidbody = player.GetComponent<Rigidbody>();
        m_physicsVehicleSkidmarks = player.GetComponent<PhysicsVehicleSkidmarks>();
    }

    void OnDestroy()
    {
        Messenger<AudioPoliceEmergnecy, string>.RemoveListener("Audio", PlayAudio);

        Messenger.RemoveListener("BeginDriveIntro", OnBeginDriveIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);

        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
    }

    /// <summary>
    /// The id argument is not read here. A sidewalk hit starts only when the "Truck" channel is
    /// idle, so repeated contacts do not restart the clip. Car hits and boosts use one-shots on the
    /// same channel.
    /// </summary>
    void PlayAudio(AudioPoliceEmergnecy audio, string id)
    {
        switch (audio)
        {
            case AudioPoliceEmergnecy.HittingCar:
                AudioManager.instance.PlayOneShot(gameObject, "Truck", "Sfx_Hitting_a_car");
                break;

            case AudioPoliceEmergnecy.HittingSidewalk:
                if (!AudioManager.instance.isPlaying(gameObject, "Truck"))
                {
                    AudioManager.instance.Play(gameObject, "Truck", "Sfx_Hitting_sidewalk");
                }   
                break;

            case AudioPoliceEmergnecy.Boost:
                AudioManager.instance.PlayOneShot(gameObject, "Truck", "Sfx_stud_boost");
                break;

            case AudioPoliceEmergnecy.Stud:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_stud_collected");
                break;
        }
    }

    private void OnCompleteOutro()
    {
        // Stopping the cinematic channel first keeps the outro mix from running under the resumed
        // music.
        StopCinematicsAudio();
        AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
    }

    void StopCinematicsAudio()
    {
        AudioManager.instance.Stop(gameObject, "Cinematics");
    }

    void PlayIntro()
    {
        AudioManager.instance.Stop(gameObject, "Cinematics");
        AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Emergency_intro_video_audio_mix");
    }

    void PlayOutro()
    {
        AudioManager.instance.Remove(gameObject, "Truck");
        AudioManager.instance.StopAll();
        AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Emergency_outro_audio_mix");
    }

    private void OnBeginDriveIntro() 
    {
        m_update = true;
        AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        AudioManager.instance.Play(gameObject, "EngineLow", "Sfx_player's _vehicle_engine_low_rpm_loop", 0.6f, true);
        AudioManager.instance.Play(gameObject, "EngineHigh", "Sfx_Player's_vehicle_engine", 0.6f, true, 0f);
        AudioManager.instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1f, true);

        // Force start values, otherwise the pitch rises slowly
        m_audioSourceLow.pitch = 1f - m_rigidbody.velocity.magnitude / 15f;
        // Pitch is derived from speed divided by 15. At 7.5 units per second both pitches start at
        // 0.5. At 15 the low loop is at 0 and the high loop is at 1. Speeds above 15 give the low
        // loop a negative pitch.
        m_audioSourceHi.pitch = m_rigidbody.velocity.magnitude / 15f;
    }

	void Update ()
    {
        if (m_update)
        {
            float speedMagnitude = m_rigidbody.velocity.magnitude / 15f;
            // Lerp uses Time.deltaTime as its factor, so each frame closes that share of the gap.
            // At 60 frames per second a frame moves about one sixtieth of the way, so a sudden
            // change in speed takes a few seconds to be fully heard.
            m_audioSourceLow.pitch = Mathf.Lerp(m_audioSourceLow.pitch, 1f - speedMagnitude, Time.deltaTime);
            m_audioSourceHi.pitch = Mathf.Lerp(m_audioSourceHi.pitch, speedMagnitude, Time.deltaTime);

            // Intensity is scaled by ten, so an intensity of 0.05 gives a volume of 0.5.
            m_audioSourceSkidmark.volume = m_physicsVehicleSkidmarks.Intensity * 10f;
        }
	}
}

/*
 * Drives the sound of a police chase scene from broadcast messages. Awake subscribes six handlers,
 * registers named channels on this object and one on the TrackBot's object, and caches the chasing
 * car's Rigidbody and skid component plus the game timer. BeginIntro and BeginOutro play cinematic
 * tracks, and BeginDriveIntro starts the music, engine, skid and siren loops and turns on the
 * per-frame work. Update then eases both engine pitches toward speed-based targets, scales skid
 * volume and starts the timer warning once time runs low. OnDestroy removes the same listeners
 * Awake adds, so the two lists must stay matched.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
public class PoliceChaseAudio : MonoBehaviour
{
    private AudioSource m_audioSourceHi;
    private AudioSource m_audioSourceLow;
    private AudioSource m_audioSourceSkidmark;
    /// <summary>
    /// Threshold compared with m_gameTimer.remaining in Update: once remaining drops below it, the
    /// warning loop starts.
    /// </summary>
    public float WarningTimer = 20.0f;
    /// <summary>
    /// Stays false until the drive intro begins, so Update touches no pitch, volume or timer before
    /// the engine loops are playing, and goes false again as the outro begins.
    /// </summary>
    private bool m_update;

    private Rigidbody m_rigidbody;
    private PhysicsVehicleSkidmarks m_physicsVehicleSkidmarks;
    private GameTimer m_gameTimer;

    /// <summary>
    /// The TrackBot's GameObject hosts the AI channel that the opponent engine loop plays on.
    /// </summary>
    private TrackBot m_enemy;

    void Awake()
    {
        Messenger<AudioPoliceEmergnecy, string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("BeginDriveIntro", OnBeginDriveIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);

        // Awake needs a TrackBot and a CaptureBehaviour in the scene, or the dereferences below
        // throw. A missing GameTimer only throws later, in Update, once m_update is set.
        m_enemy = FindObjectOfType(typeof(TrackBot)) as TrackBot;

        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Music_in_Game");
        // Only the engine and skid sources are kept as fields, because Update writes their pitch
        // and volume directly. Every other channel is addressed by name through AudioManager.
        m_audioSourceLow = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "EngineLow");
        m_audioSourceHi = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "EngineHigh");
        m_audioSourceSkidmark = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Skidmark");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "TimerWarnning");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "PoliceCar");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "UI");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Sirene");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_enemy.gameObject, "AI");

        m_gameTimer = FindObjectOfType(typeof(GameTimer)) as GameTimer;

        // The chasing car is the object carrying CaptureBehaviour. Its Rigidbody gives the speed
        // for engine pitch, and its skidmark component gives skid intensity.
        CaptureBehaviour behaviour = FindObjectOfType(typeof(CaptureBehaviour)) as CaptureBehaviour;
        m_rigidbody = behaviour.GetComponent<Rigidbody>();
        m_physicsVehicleSkidmarks = behaviour.GetComponent<PhysicsVehicleSkidmarks>();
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

    void PlayAudio(AudioPoliceEmergnecy audio, string id)
    {
        switch (audio)
        {
            case (AudioPoliceEmergnecy.HittingCar):
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "PoliceCar", "Sfx_Hitting_a_car");
                break;
            case (AudioPoliceEmergnecy.HittingSidewalk):
                // The sidewalk sound starts only when the PoliceCar channel is idle, so repeated
                // sidewalk hits while it sounds are dropped rather than restarting it.
                if (!SingletonBehaviour<AudioManager>.instance.isPlaying(gameObject, "PoliceCar"))
                {
                    SingletonBehaviour<AudioManager>.instance.Play(gameObject, "PoliceCar", "Sfx_Hitting_sidewalk");
                }
                break;
            case (AudioPoliceEmergnecy.Boost):
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "PoliceCar", "Sfx_stud_boost");
                break;
            case (AudioPoliceEmergnecy.Stud):
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_stud_collected");
                break;
        }
    }

    void OnCompleteOutro()
    {
        // Ends the cinematic track, then brings back the in-game music loop.
        StopCinematicsAudio();
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
    }

    void StopCinematicsAudio()
    {
        SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Cinematics");
    }

    void PlayIntro()
    {
        // Stops any cinematic still sounding before the intro starts on the same channel.
        SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Cinematics", "Sfx_Police_chase_intro_sequence_audio");
    }

    void PlayOutro()
    {
        // Cleared before StopAll. Otherwise the next Update would find the warning channel no
        // longer playing, see remaining still below WarningTimer, and restart the warning loop
        // over the outro.
        m_update = false;
        SingletonBehaviour<AudioManager>.instance.StopAll();
        // These two channels are removed outright, not just stopped, before the outro track plays.
        SingletonBehaviour<AudioManager>.instance.Remove(gameObject, "Sirene");
        SingletonBehaviour<AudioManager>.instance.Remove(gameObject, "PoliceCar");
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Cinematics", "Sfx_Police_chase_outro_sequence_audio");
    }

    void OnBeginDriveIntro()
    {
        m_update = true;
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        // The opponent's engine loop plays on the TrackBot's object, registered in Awake. The
        // trailing arguments go to AudioManager as given.
        SingletonBehaviour<AudioManager>.instance.Play(m_enemy.gameObject, "AI", "Sfx_other_vehicle's_engine_loop", 1.0f, true, 1.0f, false, 0.0f, 20.0f);

        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "EngineLow", "Sfx_Police_LoRPM", 0.25f, true);
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "EngineHigh", "Sfx_Police_HiRPM", 0.25f, true, 0.0f);
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1.0f, true);

        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Sirene", "Sfx_sirene_loop_2", 0.1f, true);
        // Pitches are set straight away so the first frame has no jump. At 10 units/s, low = 0.5
        // and high = 0.5; from 20 units/s low stays at 0.
        m_audioSourceLow.pitch = Mathf.Max(0.0f, 1.0f - m_rigidbody.velocity.magnitude / 20.0f);
        m_audioSourceHi.pitch = m_rigidbody.velocity.magnitude / 20.0f;
    }

    void Update()
    {
        if (m_update)
        {
            // Speed is normalised by 20, so at 30 units/s the high target is 1.5 and the low
            // target clamps to 0. Lerp with Time.deltaTime closes about 1/60 of the remaining gap
            // per frame at 60 fps, so pitch glides toward the target instead of jumping.
            float pitch = m_rigidbody.velocity.magnitude / 20.0f;
            m_audioSourceLow.pitch = Mathf.Lerp(m_audioSourceLow.pitch, Mathf.Max(0.0f, 1.0f - pitch), Time.deltaTime);
            m_audioSourceHi.pitch = Mathf.Lerp(m_audioSourceHi.pitch, pitch, Time.deltaTime);

            // Unity clamps AudioSource.volume to 0..1, so any intensity of 0.1 or more gives full
            // skid volume.
            m_audioSourceSkidmark.volume = m_physicsVehicleSkidmarks.Intensity * 10.0f;

            // The isPlaying check keeps the loop from restarting every frame. Once started, it
            // runs until StopAll in PlayOutro.
            if (m_gameTimer.remaining < WarningTimer && !SingletonBehaviour<AudioManager>.instance.isPlaying(gameObject, "TimerWarnning"))
            {
                SingletonBehaviour<AudioManager>.instance.Play(gameObject, "TimerWarnning", "Sfx_timer_warning_loop", 1.0f, true);
            }
        }
    }
}

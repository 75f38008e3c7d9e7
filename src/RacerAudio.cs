/*
 * Plays the sound for a circuit race. Awake finds the RacerBot opponent and the Player-tagged
 * Racer, subscribes seven handlers, and registers channels on both objects. CompleteIntro starts
 * the music and engine start-up sounds. CompleteCountdown swaps in the engine, opponent and skid
 * loops and turns on Update, which eases the player's high-engine pitch and the opponent's engine
 * pitch toward speed-based targets and sets skid volume. PlayAudio maps each Audio value sent with
 * the "Audio" message to a UI or skid sound. The intro and outro messages play and stop cinematic
 * tracks.
 */
using System.Xml.Serialization;
using UnityEngine;
public class RacerAudio : MonoBehaviour
{
    /// <summary>
    /// Payload of the "Audio" message. Each value has its own case in PlayAudio.
    /// </summary>
    public enum Audio
    {
        CompletingLap,
        PositionDown,
        PositionUp,
        CountDown,
        CountdownGo,
        PlayerSkidmark,
        OpponentSkidmark,
        Skidmark
    }

    private AudioSource m_audioSourceEngineHigh;
    private AudioSource m_audioSourceEngineLow;
    private AudioSource m_audioSourceAIEngine;
    private AudioSource m_audioSourceSkidmark;

    /// <summary>
    /// Set only in OnStart, so Update leaves the sources alone through the intro and countdown.
    /// </summary>
    private bool m_update;

    private Racer m_racer;
    private RacerBot m_racerBot;

    private GameObject m_enemy;

    void Awake()
    {
        // A RacerBot and a Player-tagged object with a Racer must exist, or Awake throws on the
        // dereference.
        m_racerBot = FindObjectOfType(typeof(RacerBot)) as RacerBot;
        m_enemy = m_racerBot.gameObject;

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        m_racer = player.GetComponent<Racer>();

        Messenger<Audio, string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);
        Messenger.AddListener("CompleteCountdown", OnStart);

        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Music_in_Game");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "UI");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_enemy, "AICrashed");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "PlayerCrashed");

        // These stored sources are the ones whose pitch or volume Update writes each frame.
        m_audioSourceEngineLow = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "EngineLow");
        m_audioSourceEngineHigh = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "EngineHigh");
        m_audioSourceSkidmark = SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Skidmark");
        m_audioSourceAIEngine = SingletonBehaviour<AudioManager>.instance.AddAudioSource(m_enemy, "AIEngine");
    }

    void OnDestroy()
    {
        Messenger<Audio, string>.RemoveListener("Audio", PlayAudio);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
        Messenger.RemoveListener("CompleteCountdown", OnStart);
    }

    void PlayAudio(Audio audio, string id)
    {
        switch (audio)
        {
            case Audio.CompletingLap:
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_completing_a_lap");
                break;
            case Audio.CountDown:
                SingletonBehaviour<AudioManager>.instance.Play(gameObject, "UI", "Sfx_starting_countdown_1_2_3");
                break;
            case Audio.CountdownGo:
                SingletonBehaviour<AudioManager>.instance.Play(gameObject, "UI", "Sfx_starting_countdown_go");
                break;
            case Audio.PositionDown:
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_position_down");
                break;
            case Audio.PositionUp:
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "UI", "Sfx_position_up");
                break;
            // The two player skid cases exclude each other: the hard skid stops the soft loop, and
            // the soft skid stops the hard skid. This way these two cases never leave both player
            // skid sounds playing.
            case Audio.PlayerSkidmark:
                SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Skidmark");
                SingletonBehaviour<AudioManager>.instance.Play(gameObject, "PlayerCrashed", "Sfx_Player_HardSkid");
                break;
            case Audio.OpponentSkidmark:
                // The opponent's hard skid plays on the RacerBot's object, so it never cuts off a
                // player channel.
                SingletonBehaviour<AudioManager>.instance.Play(m_enemy, "AICrashed", "Sfx_Opponent_HardSkid");
                break;
            case Audio.Skidmark:
                SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "PlayerCrashed");
                SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1.0f, true);
                break;
        }
    }

    void OnCompleteOutro()
    {
        StopCinematicsAudio();
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
    }

    void StopCinematicsAudio()
    {
        SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Cinematics");
    }

    void PlayIntro()
    {
        SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Cinematics", "Sfx_Circuit_race_intro_audio_sequence");
    }

    void PlayOutro()
    {
        // StopAll clears the music and engine loops along with everything else before the outro
        // mix starts.
        SingletonBehaviour<AudioManager>.instance.StopAll();
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Cinematics", "Sfx_Racer_outro_montage_mix");
    }

    void OnCompleteIntro()
    {
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        // The start-up sounds go on the EngineLow and AIEngine channels, which OnStart later
        // overwrites with the running loops after the countdown.
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "EngineLow", "Sfx_player's_motor_start_loop", 0.3f);
        SingletonBehaviour<AudioManager>.instance.Play(m_enemy, "AIEngine", "Sfx_opponent_motor_start_loop", 0.3f, false, 1.0f, false, 1.0f, 50.0f);
    }

    void OnStart()
    {
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "EngineLow", "Sfx_RaceCarEngine", 0.25f, true);
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "EngineHigh", "sfx_Player_vehicle_engine_loop", 0.25f, true);
        SingletonBehaviour<AudioManager>.instance.Play(m_enemy, "AIEngine", "Sfx_opponent_vehicle_engine_loop", 0.3f, true, 1.0f, false, 1.0f, 50.0f);

        // The soft skid loop starts at full volume, but Update replaces its volume from
        // m_racer.skid on the next frame.
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1.0f, true, 1.0f, false, 0.0f, 0.0f, 1);
        m_update = true;
    }

    void Update()
    {
        if (m_update)
        {
            // maxSpeed must be non-zero. For example, speed 30 of max 60 gives 0.5, so the
            // high-engine target is 1 + 2*0.5 = 2.0 and the opponent target is 1.5. At standstill,
            // both targets are 1.
            float speedRatio = m_racer.speed / m_racer.maxSpeed;
            m_audioSourceEngineHigh.pitch = Mathf.Lerp(m_audioSourceEngineHigh.pitch, 1.0f + 2 * speedRatio, Time.deltaTime);
            // Volume is clamped to 1, so any skid value of 0.05 or more plays at full volume.
            m_audioSourceSkidmark.volume = m_racer.skid * 20.0f;

            // The opponent's pitch target is derived from the player's speedRatio, not from the
            // bot's own speed.
            m_audioSourceAIEngine.pitch = Mathf.Lerp(m_audioSourceAIEngine.pitch, 1.0f + speedRatio, Time.deltaTime);
        }
    }
}

/*
 * Plays the sound for a thief raid scene, driven entirely by messages, with no per-frame work.
 * Awake subscribes six handlers and registers six named channels on this object, and OnDestroy
 * removes the same listeners. The intro and outro messages play cinematic tracks; completing the
 * intro starts, and completing the outro restarts, the music and background loop that the outro's
 * StopAll silenced. PlayAudio turns each AudioEnum event into a one-shot, a delayed rope sound, or
 * the next clip in a rotating set of running footsteps.
 */
using System.Xml.Serialization;
using UnityEngine;
public class ThiefRaidAudio : MonoBehaviour
{
    public enum AudioEnum
    {
        Dodging,
        jumping,
        Slidding,
        PoleSlide,
        WireDown,
        MissingADive,
        WireUp,
        Running,
        Catching,
    }
    /// <summary>
    /// Static, so every instance shares it and it keeps its value after this object is destroyed.
    /// It picks the footstep clip suffix, cycling from 4 to 8.
    /// </summary>
    static int m_count = 4;

    private AudioSource m_turningSource;
    private AudioSource m_engineSource;

    private Runner m_runner;
    private Movement m_movement;
    private SpeedController m_speedController;

    void Awake()
    {
        Messenger<AudioEnum, string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);

        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Music_in_Game");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Evironment");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Event");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Running");
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Rope");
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
            case (AudioEnum.Dodging):
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Event", "Sfx_minifig_dodging", 0.5f);
                break;
            case (AudioEnum.jumping):
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Event", "Sfx_minifig_jumping", 0.5f);
                break;
            case (AudioEnum.Slidding):
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Event", "Sfx_minifig_slidding_box", 0.5f);
                break;
            case (AudioEnum.PoleSlide):
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Event", "Sfx_minifig_pole_slide", 0.5f);
                break;
            case (AudioEnum.MissingADive):
                SingletonBehaviour<AudioManager>.instance.PlayOneShot(gameObject, "Event", "Sfx_missing_a_dive", 0.5f);
                break;
            case (AudioEnum.WireDown):
                SingletonBehaviour<AudioManager>.instance.PlayWithDelay(gameObject, "Rope", "Sfx_wire_down", 4.0f, 0.5f);
                break;
            case (AudioEnum.WireUp):
                SingletonBehaviour<AudioManager>.instance.PlayWithDelay(gameObject, "Rope", "Sfx_wire_up", 5.5f, 0.5f);
                break;
            case (AudioEnum.Catching):
                SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Event", "Sfx_catching_a_burglar", 0.8f);
                break;
            case (AudioEnum.Running):
                // "Stop" halts the footsteps and resets the cycle, so the next run starts at clip
                // 4. Any other extraData, null included, counts as a running tick.
                if (extraData == "Stop")
                {
                    m_count = 4;
                    SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Running");
                }
                else if (!SingletonBehaviour<AudioManager>.instance.isPlaying(gameObject, "Running"))
                {
                    // A new clip starts only after the previous one ends, so rapid Running
                    // messages don't cut steps short. After clip 8 plays, m_count becomes 9 and
                    // wraps back to 4.
                    SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Running", "Sfx_minifig_running_" + m_count, 0.3f);
                    ++m_count;
                    if (m_count > 8)
                    {
                        m_count = 4;
                    }
                }
                break;
        }
    }

    void PlayIntro()
    {
        SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Cinematics", "Sfx_Thief_raid_intro_montage_audio");
    }

    void OnCompleteIntro()
    {
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Evironment", "Sfx_background_sounds_loop", 0.35f, true);
    }

    void PlayOutro()
    {
        // StopAll also silences the music and background loop, which OnCompleteOutro restarts
        // after the outro.
        SingletonBehaviour<AudioManager>.instance.StopAll();
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Cinematics", "Sfx_Thief_raid_outro_montage_mix_audio");
    }

    void OnCompleteOutro()
    {
        StopCinematicsAudio();
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        SingletonBehaviour<AudioManager>.instance.Play(gameObject, "Evironment", "Sfx_background_sounds_loop", 0.35f, true);
    }

    void StopCinematicsAudio()
    {
        SingletonBehaviour<AudioManager>.instance.Stop(gameObject, "Cinematics");
    }
}

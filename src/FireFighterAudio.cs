/*
 * Plays the audio for a firefighting minigame. Awake registers listeners for cinematic events and
 * for "Audio" messages that carry FireAudio values, and it creates named channels on this object.
 * The intro and outro events each stop all audio and play a montage mix. Completing the intro
 * starts the music, an ambience loop and a hose loop. Completing the outro restarts the music with
 * a second ambience loop. Fire-burning cues play on a channel created on the fire's own object, so
 * each fire has its own loop. All other cues play on this object's channels.
 */
using UnityEngine;

public class FireFighterAudio : MonoBehaviour {

    /// <summary>
    /// Cue kinds read from FireAudio.audio. Only HeartWarning reads the accompanying data string.
    /// </summary>
    public enum Audio
    {
        FireExtinguished_1,
        FireExtinguished_2,
        FireExtinguished_3,
        FireExtinguishing_1,
        FireExtinguishing_2,
        FireSpawn_1,
        FireSpawn_2,
        HeartWarning,
        FireBurning,
    }

    void Awake()
    {
        Messenger<FireAudio>.AddListener("Audio", PlayAudio);

        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);

        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);

        AudioManager.instance.AddAudioSource(gameObject, "Cinematics");
        AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game");
        AudioManager.instance.AddAudioSource(gameObject, "Environment");

        AudioManager.instance.AddAudioSource(gameObject, "UI");
        AudioManager.instance.AddAudioSource(gameObject, "Warning");
        AudioManager.instance.AddAudioSource(gameObject, "Extinguishing");
        AudioManager.instance.AddAudioSource(gameObject, "Hose");
    }

    void OnDestroy()
    {
        Messenger<FireAudio>.RemoveListener("Audio", PlayAudio);

        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);

        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
    }

    /// <summary>
    /// Looping and repeating cues are guarded by isPlaying, so a stream of the same message does
    /// not restart them. One-shot cues on "UI" can overlap freely.
    /// </summary>
    void PlayAudio(FireAudio fireAudio)
    {
        switch (fireAudio.audio)
        {
            case Audio.FireBurning:
                // The "Burning" channel belongs to the fire's object rather than this one, so
                // separate fires each keep their own loop.
                AudioManager.instance.AddAudioSource(fireAudio.gameObject, "Burning");
                // Checking for the specific clip means the loop starts once. Later messages for
                // the same fire leave it running.
                if (!AudioManager.instance.isPlaying(fireAudio.gameObject, "Burning", "Sfx_Fire_burning_loop"))
                {
                    AudioManager.instance.Stop(fireAudio.gameObject, "Burning");
                    AudioManager.instance.Play(fireAudio.gameObject, "Burning", "Sfx_Fire_burning_loop", 0.5f, true);
                }
                break;

            case Audio.FireExtinguished_1:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_1");
                break;

            case Audio.FireExtinguished_2:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_2");
                break;

            case Audio.FireExtinguished_3:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_3");
                break;

            case Audio.FireExtinguishing_1:
                // Both extinguishing variants share one channel and play only when it is idle.
                // Whichever arrives first runs to its end, and the other is dropped in the
                // meantime.
                if (!AudioManager.instance.isPlaying(gameObject, "Extinguishing"))
                {
                    AudioManager.instance.Stop(gameObject, "Extinguishing");
                    AudioManager.instance.Play(gameObject, "Extinguishing", "Sfx_fire_extinguishing_1");
                }
                break;

            case Audio.FireExtinguishing_2:
                if (!AudioManager.instance.isPlaying(gameObject, "Extinguishing"))
                {
                    AudioManager.instance.Stop(gameObject, "Extinguishing");
                    AudioManager.instance.Play(gameObject, "Extinguishing", "Sfx_fire_extinguishing_2");
                }
                break;

            case Audio.FireSpawn_1:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_fire_spawn_1");
                break;

            case Audio.FireSpawn_2:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_fire_spawn_2");
                break;

            case Audio.HeartWarning:
                // A data value of "Stop" ends the warning. Any other value, including null, starts
                // the warning if the heat warning clip is not already playing.
                if (fireAudio.data == "Stop")
                {
                    AudioManager.instance.Stop(gameObject, "Warning");
                }
                else
                {
                    if (!AudioManager.instance.isPlaying(gameObject, "Warning", "Sfx_heat_warning"))
                    {
                        AudioManager.instance.Stop(gameObject, "Warning");
                        AudioManager.instance.Play(gameObject, "Warning", "Sfx_heat_warning");
                    }
                }
                break;
        }
    }

    void PlayIntro()
    {
        AudioManager.instance.StopAll();
        AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Firefighting_intro_montage_mix");
    }

    void OnCompleteIntro()
    {
        // Unlike OnCompleteOutro, this handler does not stop the "Cinematics" channel first, so
        // the intro montage can keep playing under the music.
        AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        AudioManager.instance.Play(gameObject, "Environment", "Sfx_Background_sounds_loop_1", 0.5f, true);
        AudioManager.instance.Play(gameObject, "Hose", "Sfx_Water_hose_loop", 0.4f, true);
    }

	void PlayOutro()
    {
        AudioManager.instance.StopAll();
        AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Firefighting_outro_montage_mix");
    }

    void OnCompleteOutro()
    {
        // The outro montage is stopped before the music resumes. The ambience then switches to the
        // second background loop.
        StopCinematicsAudio();
        AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        AudioManager.instance.Play(gameObject, "Environment", "Sfx_Background_sounds_loop_2", 0.5f, true);
    }

    void StopCinematicsAudio()
    {
        AudioManager.instance.Stop(gameObject, "Cinematics");
    }
}

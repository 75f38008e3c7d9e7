/*
 * Plays showroom sounds in response to "GarageAudio" messages. The music cue starts the looping
 * showroom track, and the rotation cue plays or stops a vehicle-rotation sound on the "UI"
 * channel.
 */
using UnityEngine;

public class GarageAudio : MonoBehaviour  {

    public enum Audio
    {
        Rotation,
        Music,
    }

    void Awake()
    {
        Messenger<Audio, string>.AddListener("GarageAudio", OnPlay);

        AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game");
        AudioManager.instance.AddAudioSource(gameObject, "UI");
    }

    void OnDestroy()
    {
        Messenger<Audio, string>.RemoveListener("GarageAudio", OnPlay);
    }

    void OnPlay(Audio audio, string data)
    {
        switch (audio)
        {
            case Audio.Rotation:
                // Any data other than "Stop", including null, starts the rotation clip without
                // checking whether it is already playing.
                if (data == "Stop")
                {
                    AudioManager.instance.Stop(gameObject, "UI");
                }
                else
                {
                    AudioManager.instance.Play(gameObject, "UI", "Sfx_vehicle_rotation");
                }
                break;

            case Audio.Music:
                AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_showroom_loop", 0.4f, true);
                break;
        }
    }
}

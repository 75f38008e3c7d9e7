/*
 * Drives the city screen's sound. It creates named audio channels on its own object, starts
 * looping music and two ambience layers, and plays short cues in response to "Audio" messages that
 * carry a cue kind and a string id. Each frame it follows the main camera and cross-fades the
 * close and far ambience layers from the camera's zoom target. Awake must run before Start,
 * because Start plays on the channels that Awake registers. OnDestroy removes the same listener
 * that Awake added.
 */
using UnityEngine;

public class CityAudio : MonoBehaviour {

	/// <summary>
	/// Cue kinds sent with the "Audio" message. The string id that travels with them is read only
	/// for PurchaseNeighborhood, Contruction and RewindBrick.
	/// </summary>
	public enum Audio
	{
		PurchaseNeighborhood,
		LaunchMinigame,
		SelectBuilding,
        SelectEmpty,
        Contruction,
        Decoration,
        RewindBrick,
	}

    private Transform cam;
    private CameraZoom m_zoom;
    private AudioSource m_bgClose;
    private AudioSource m_bgFar;

	void Awake()
	{
        Messenger<Audio, string>.AddListener("Audio", PlayAudio);
        AudioManager.instance.AddAudioSource(gameObject, "UI");
        AudioManager.instance.AddAudioSource(gameObject, "Music");
        AudioManager.instance.AddAudioSource(gameObject, "Brick");

        // Only the two ambience sources are kept, because Update sets their volume every frame.
        m_bgClose = AudioManager.instance.AddAudioSource(gameObject, "BGClose");
        m_bgFar = AudioManager.instance.AddAudioSource(gameObject, "BGFar");

        // Camera.main is looked up once, so this object follows whichever camera was tagged main
        // at Awake.
        cam = Camera.main.transform;
        m_zoom = cam.GetComponent<CameraZoom>();
	}
	
	void Start ()
	{
		// Don't need to stop because always loop
        AudioManager.instance.Play(gameObject, "Music", "sfx_Music_city_background_loop", 0.4f, true);

        AudioManager.instance.Play(gameObject, "BGClose", "Sfx_City_background_sounds_close_loop", 1f, true, 1f, false, 1f, 130.0f);
        AudioManager.instance.Play(gameObject, "BGFar", "Sfx_City_background_sounds_far_loop", 1f, true, 1f, false, 120f, 170.0f);
    }

	void OnDestroy () {
        Messenger<Audio, string>.RemoveListener("Audio", PlayAudio);
	}

	/// <summary>
	/// Routes one cue to a channel. Short cues use PlayOneShot on "UI". The brick sounds share the
	/// "Brick" channel and stop it before each new play, so construction and rewind never overlap.
	/// An id of "Stop" only silences that channel.
	/// </summary>
	void PlayAudio(Audio audio, string id)
	{
		switch(audio)
		{
			case Audio.PurchaseNeighborhood:
                BuildingUnlocked(id);
				break;

			case Audio.LaunchMinigame:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_mini_Game_indicator_selected");
				break;

            case Audio.SelectEmpty:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_empty_lot_selected");
                break;

            case Audio.Contruction:
                if (id == "Stop")
                {
                    AudioManager.instance.Stop(gameObject, "Brick");
                }
                else
                {
                    AudioManager.instance.Stop(gameObject, "Brick");
                    AudioManager.instance.Play(gameObject, "Brick", "Sfx_brick_by_brick_construction");
                }
                break;

            case Audio.Decoration:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_decoration_placed");
                break;

            case Audio.RewindBrick:
                if (id == "Stop")
                {
                    AudioManager.instance.Stop(gameObject, "Brick");
                }
                else
                {
                    AudioManager.instance.Stop(gameObject, "Brick");
                    AudioManager.instance.Play(gameObject, "Brick", "Sfx_rewind_brick_by_brick");
                }
                break;

            case Audio.SelectBuilding:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_building_selected");
                break;
		}
	}

    void Update()
    {
        // Keeps the audio sources at the camera position.
        transform.position = cam.position;

        // Both volumes are capped at 0.6 and fade in opposite directions. With targetZoom 0.3 the
        // close layer gets 0.3 and the far layer gets 0.7, capped to 0.6. At 1 the close layer
        // gets 0.6 and the far layer gets 0.
        m_bgClose.volume = Mathf.Clamp(m_zoom.targetZoom, 0, 0.6f);
        m_bgFar.volume = Mathf.Clamp(1 - m_zoom.targetZoom, 0, 0.6f);
    }

    /// <summary>
    /// Picks an unlock cue by id. Four ids get their own clip. Any other id, including null or
    /// empty, falls to the general neighborhood cue.
    /// </summary>
    void BuildingUnlocked(string id)
    {
        switch (id)
        {
            case "A01":
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_landmark_unlocked_airport");
                break;
            case "C01":
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_landmark_unlocked_stadium");
                break;
            case "H01":
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_landmark_unlocked_coast_guard");
                break;
            case "P01":
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_landmark_unlocked_thief_raid");
                break;
            default:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_neighborhood_unlocked");
                break;
        }
    }
}

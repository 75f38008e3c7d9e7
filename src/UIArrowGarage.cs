/*
 * On click, plays the rotation sound, steps the platform index by val and turns the platform ring
 * by angle, then broadcasts StopInteraction.
 */
using UnityEngine;

public class UIArrowGarage : MonoBehaviour {

    public GameObject platform;
	public int val = 1;
    public float angle = 120;

    void Awake()
    {
        if (platform == null)
        {
            var target = FindObjectOfType(typeof(GarageCirclePlatform)) as GarageCirclePlatform;
            platform = target.gameObject;
                
        }
    }

	void OnClick()
	{
		Messenger<GarageAudio.Audio,string>.Broadcast("GarageAudio",GarageAudio.Audio.Rotation, null, MessengerMode.DONT_REQUIRE_LISTENER);

        // ChangePosition goes first, so the index moves before OnMoveAtAngle marks the turn as
        // running.
        platform.SendMessage("ChangePosition", val, SendMessageOptions.DontRequireReceiver);
        platform.SendMessage("OnMoveAtAngle", angle, SendMessageOptions.DontRequireReceiver);
        Messenger.Broadcast("StopInteraction", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}

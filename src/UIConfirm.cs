/*
 * Handles confirm and cancel for minifig customisation. Valid advances the showroom tutorial when
 * one exists, tells the custom minifig to save, and then runs Cancel. Cancel resets the
 * customisation and broadcasts Unselected.
 */
using UnityEngine;

public class UIConfirm : MonoBehaviour
{
    public GameObject valid;
    public GameObject cancel;

    private UICustomMinifig m_customMinifig;
	private ShowroomTutorial m_showroomTutorial;

    public UIConfirm()
    {

    }

    private void Awake()
    {
        m_customMinifig = FindObjectOfType(typeof(UICustomMinifig)) as UICustomMinifig;
        m_showroomTutorial = FindObjectOfType(typeof(ShowroomTutorial)) as ShowroomTutorial;
    }

    private void Cancel()
    {
        // Both messages use options that tolerate a missing receiver.
        m_customMinifig.SendMessage("ResetCustom", SendMessageOptions.DontRequireReceiver);
        Messenger.Broadcast("Unselected", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void Valid()
    {
        // The tutorial is optional, so it is checked before sending Next.
        if (m_showroomTutorial)
        {
			m_showroomTutorial.SendMessage("Next", SendMessageOptions.DontRequireReceiver);
        }
        m_customMinifig.SendMessage("Save", SendMessageOptions.DontRequireReceiver);
        // Saving is followed by the same reset and Unselected broadcast as a cancel.
        Cancel();
    }
}

/*
 * Shows a child named "CatchButton" when the intro completes and hides it when the outro begins.
 * Both happen only when the scene's MinigameController has type JobType.Raid.
 */
using UnityEngine;

public class JumpButtonHandler : MonoBehaviour {

    private MinigameController m_gameController;


    void Awake()
    {
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("BeginOutro", OnBeginOutro);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("BeginOutro", OnBeginOutro);
    }

    void OnCompleteIntro()
    {
        // m_gameController is set in Start, so an intro that completes before Start has run leaves
        // the button untouched.
        if (m_gameController && m_gameController.type == JobType.Raid)
        {
            transform.Find("CatchButton").gameObject.SetActive(true);
        }
    }

    void OnBeginOutro()
    {
        if (m_gameController && m_gameController.type == JobType.Raid)
        {
            transform.Find("CatchButton").gameObject.SetActive(false);
        }
    }

    void Start () {
        m_gameController = FindObjectOfType(typeof(MinigameController)) as MinigameController;
    }
}

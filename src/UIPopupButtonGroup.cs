/*
 * Shows a row of popup buttons with at most one hidden, placing the visible ones side by side with
 * a fixed gap, centred on x = 0.
 */
using UnityEngine;

public class UIPopupButtonGroup : MonoBehaviour {

    public GameObject[] buttons;
    public float spacing = 200.0f;

    public void ShowAll()
    {
        Hide(PopupButtonType.None);
    }

    public void Hide(PopupButtonType type)
    {
        // The visible count drops only for a type that is above None and below buttons.Length.
        int activeCount = buttons.Length;
        if (type < (PopupButtonType)buttons.Length && type > PopupButtonType.None)
        {
            --activeCount;
        }
        // With three visible buttons and spacing 200, offset starts at -200 and they sit at -200,
        // 0 and 200; hiding index 1 of three leaves the other two at -100 and 100.
        float offset = -((activeCount - 1) * spacing * 0.5f);
        for (int i = 0; i < buttons.Length; ++i)
        {
            if (i == (int)type)
            {
                buttons[i].SetActive(false);
            }
            else
            {
                buttons[i].SetActive(true);
                Vector3 v3 = buttons[i].transform.localPosition;
                v3.x = offset;
                buttons[i].transform.localPosition = v3;
                offset += spacing;
            }
        }
    }
}

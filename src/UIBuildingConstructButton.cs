/*
 * One icon in the building menu. Start writes the type's price followed by "$" into the Cost label
 * and removes any UIPanel on the icon. A click passes the type, or NUM_TYPES for the Remove icon,
 * to the confirm button and to the lot. Hovering previews the type on the lot, and leaving
 * restores the selected one. The price label is red when the player cannot afford it, otherwise it
 * takes the sprite's colour.
 */
using UnityEngine;

public class UIBuildingConstructButton : MonoBehaviour 
{
    public GameObject target;
    [HideInInspector]
    public UIConfirmConstruction confirmBuilding;
    public BuildingType buildingType = BuildingType.NUM_TYPES;
    public bool removeBuilding = false;
    public UISprite sprite = null;

    UILabel m_label;
	// Use this for initialization
    void Start()
    {
        Transform t = transform.Find("Cost");
        if (null != t)
        {
            m_label = t.gameObject.GetComponentInChildren<UILabel>();
            if (m_label)
            {
                m_label.text = SingletonBehaviour<BuildingController>.instance.GetPrice(buildingType).ToString() + "$";
            }
        }

        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if (panel)
        {
            Destroy(panel);
        }
    }
	void OnClick() 
    {
		Messenger<UIAudio.Audio>.Broadcast ("UI_Audio", UIAudio.Audio.GenericSelection, MessengerMode.DONT_REQUIRE_LISTENER);	
        if (removeBuilding)
        {
            confirmBuilding.SetBuilding(BuildingType.NUM_TYPES);
            target.SendMessage("SetSelectedBuilding", BuildingType.NUM_TYPES);
        }
        else
        {
            confirmBuilding.SetBuilding(buildingType);
            target.SendMessage("SetSelectedBuilding", buildingType);
        }
	}
    public void SetLocked(bool locked)
    {
        if (m_label)
        {
            m_label.color = locked ? Color.red : sprite.color; 
        }
    }
    public void IsLocked()
    {
        if (m_label)
        {
            // Red when studs minus price is negative: 40 studs against a price of 50 gives -10.
            // This is reached by the broadcast after each confirm.
            m_label.color = (SingletonBehaviour<User>.instance.GetStuds() - SingletonBehaviour<BuildingController>.instance.GetPrice(buildingType)) < 0 ? Color.red : sprite.color; 
        }
    }
    void OnMouseOver()
    {
        target.SendMessage("SetVisibleBuilding", buildingType);
    }
    void OnMouseOut()
    {
        target.SendMessage("SetSelectedVisible");
    }
}

/*
 * Building menu for the selected lot, reached through static methods that act on the enabled
 * instance kept in s_instance; those that check for it do nothing when none is enabled. Start
 * builds one Remove icon and one icon per building type in the grid. Each time a lot is selected,
 * SetTarget shows only the available types, checks the icon of the lot's current building, and
 * wires every visible button to that lot and the confirm button, reddening prices the player
 * cannot pay. SetSolo, SetEnable and SetDisabled decide which buttons take clicks and how they are
 * coloured.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBuildingMenu : UILotMenu 
{
    public GameObject buildingIcon = null;
    private UIGrid m_grid;

    /// <summary>
    /// Icons by building type; the Remove icon is not in it, so FilterIcons never hides it.
    /// </summary>
    Dictionary<BuildingType, GameObject> m_icons = new Dictionary<BuildingType, GameObject>();
	
    private static UIBuildingMenu s_instance = null;
	protected override void Awake()
	{
        base.Awake();
        m_grid = gameObject.GetComponentInChildren<UIGrid>();
	}
    protected override void Start()
    {
		base.Start();
        CreateIcons();
    }
    /// <summary>
    /// Only the enabled menu is reachable: OnEnable registers it as s_instance and in the base menu
    /// list, and OnDisable undoes both.
    /// </summary>
    void OnEnable()
    {
        SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "UI");
        s_instance = this;
        RegisterMenu(this);
    }
    void OnDisable()
    {
        UnregisterMenu(this);
        s_instance = null;
    }

    public static void Show()
    {
        ShowMenu(s_instance);
    }
    /// <summary>
    /// These four button accessors use s_instance directly, without the check the other static
    /// methods make.
    /// </summary>
    public static void SetCloseButtonEnabled(bool b)
    {
        s_instance.unselect.SetInputEnabled(b);
    }
    public static void SetConfirmButtonEnabled(bool b)
    {
        s_instance.confirm.SetInputEnabled(b);
    }

    public static UILotInputUnselect GetCloseButton()
    {
        return s_instance.unselect;
    }

    public static UIConfirmConstruction GetConfirmButton()
    {
        return s_instance.confirm;
    }

    public static void SetTarget(GameObject target)
    {

        if (s_instance)
        {
            // Filtering comes first because GetComponentsInChildren below skips inactive objects,
            // so only the Remove button and the available types get wired to this lot.
            s_instance.FilterIcons();
            Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.SelectBuilding, null, MessengerMode.DONT_REQUIRE_LISTENER);	


            // A lot without a BuildingTag is empty, so the Remove icon is checked; otherwise the
            // icon of the tagged type is.
            BuildingTag tag = target.GetComponentInChildren<BuildingTag>();
            int budget = SingletonBehaviour<User>.instance.GetStuds();

            UIConfirmConstruction confirm = s_instance.gameObject.GetComponentInChildren<UIConfirmConstruction>();
            confirm.target = target;

            UIBuildingConstructButton[] uiConstructButtons = s_instance.gameObject.GetComponentsInChildren<UIBuildingConstructButton>();
            foreach (UIBuildingConstructButton uiConstructButton in uiConstructButtons)
            {
                if (!tag)
                {
                    if (uiConstructButton.removeBuilding)
                    {
                        uiConstructButton.GetComponent<UICheckbox>().isChecked = true;
                    }
                }
                else if (tag.type == uiConstructButton.buildingType)
                {
                    uiConstructButton.GetComponent<UICheckbox>().isChecked = true;
                }

                uiConstructButton.target = target;
                uiConstructButton.confirmBuilding = confirm;
                // The price turns red when the budget is below it, for example 30 studs against a
                // price of 50.
                uiConstructButton.SetLocked(budget < SingletonBehaviour<BuildingController>.instance.GetPrice(uiConstructButton.buildingType));
            }
        }
    }

    /// <summary>
    /// Makes only the button of this type clickable and white; all others, Remove included, lose
    /// their collider and turn gray.
    /// </summary>
    public static void SetSolo(BuildingType type)
    {
        if (s_instance)
        {
            UIBuildingConstructButton[] uiConstructButtons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
            foreach (UIBuildingConstructButton uiConstructButton in uiConstructButtons)
            {
                if (uiConstructButton.buildingType != type)
                {
                    uiConstructButton.GetComponent<BoxCollider>().enabled = false;
                    uiConstructButton.BroadcastMessage("SetColor", Color.gray);
                }
                else
                {
                    uiConstructButton.GetComponent<BoxCollider>().enabled = true;
                    uiConstructButton.BroadcastMessage("SetColor", Color.white);
                }
            }
        }
    }

    /// <summary>
    /// Turns every button's collider back on and whitens the building icons' sprites except the one
    /// named Selected; the Remove icon's colours are left alone.
    /// </summary>
    public static void SetEnable()
    {
        if (s_instance)
        {
            UIBuildingConstructButton[] uiConstructButtons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
            foreach (UIBuildingConstructButton uiConstructButton in uiConstructButtons)
            {
                uiConstructButton.GetComponent<BoxCollider>().enabled = true;

                if (uiConstructButton.buildingType != BuildingType.NUM_TYPES)
                {
                    UISprite[] sprites = uiConstructButton.GetComponentsInChildren<UISprite>();

                    foreach (UISprite iter in sprites)
                    {
                        if (iter.name != "Selected")
                        {
                            iter.color = Color.white;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Disables and grays every button, Remove included.
    /// </summary>
    public static void SetDisabled()
    {
        if (s_instance)
        {
            UIBuildingConstructButton[] uiConstructButtons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
            foreach (UIBuildingConstructButton uiConstructButton in uiConstructButtons)
            {
                uiConstructButton.GetComponent<BoxCollider>().enabled = false;
                uiConstructButton.BroadcastMessage("SetColor", Color.gray);
            }
        }
    }
    /// <summary>
    /// The first pass disables and grays every building button, leaving Remove untouched, and in
    /// the lite version shows each one's LiteVersion overlay. The second pass re-enables, whitens
    /// and removes the overlay from those whose type is listed. Listing NUM_TYPES only turns the
    /// Remove collider on, and duplicates in types repeat the same work.
    /// </summary>
    public static void SetSolo(BuildingType[] types)
    {
        if (s_instance)
        {
            UIBuildingConstructButton[] uiConstructButtons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
            foreach (UIBuildingConstructButton uiConstructButton in uiConstructButtons)
            {
                if (uiConstructButton.buildingType != BuildingType.NUM_TYPES)
                {
                    uiConstructButton.GetComponent<BoxCollider>().enabled = false;
                    uiConstructButton.BroadcastMessage("SetColor", Color.gray);

                    if (GameController.isLite())
                    {
                        // In the lite version every building icon needs a LiteVersion/LiteVersion
                        // child, or the next line throws NullReferenceException.
                        Transform liteVersionTransform = uiConstructButton.transform.FindChild("LiteVersion/LiteVersion");

                        liteVersionTransform.GetComponentInChildren<UISprite>().enabled = true;

                        liteVersionTransform.GetComponentInChildren<UISprite>().color = Color.white;
                    }
                }
            }

            foreach (BuildingType iterType in types)
            {
                foreach (UIBuildingConstructButton uiConstructButton in uiConstructButtons)
                {
                    if (uiConstructButton.buildingType == iterType)
                    {
                        uiConstructButton.GetComponent<BoxCollider>().enabled = true;

                        if (uiConstructButton.buildingType != BuildingType.NUM_TYPES)
                        {
                            UISprite[] sprites = uiConstructButton.GetComponentsInChildren<UISprite>();

                            foreach (UISprite iter in sprites)
                            {
                                if (iter.name != "Selected")
                                {
                                    iter.color = Color.white;
                                }
                            }

                            if (GameController.isLite())
                            {
                                Transform liteVersionTransform = uiConstructButton.transform.FindChild("LiteVersion/LiteVersion");

                                liteVersionTransform.GetComponentInChildren<UISprite>().enabled = false;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the first enabled button of that type; filtered-out, inactive icons are not
    /// searched, and null comes back when nothing matches or no menu is enabled.
    /// </summary>
    public static UIBuildingConstructButton GetButton(BuildingType type)
    {
        if (s_instance)
        {
            UIBuildingConstructButton[] uiConstructButtons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
            foreach (UIBuildingConstructButton uiConstructButton in uiConstructButtons)
            {
                if (uiConstructButton.buildingType == type)
                {
                    return uiConstructButton;
                }
            }
        }

        return null;
    }
    public void CreateIcons()
    {
        m_icons = new Dictionary<BuildingType, GameObject>();

        List<BuildingType> list = SingletonBehaviour<BuildingController>.instance.GetBuildingList();

        // The Remove icon shares the grid's radio group, shows the reset sprite, hides its price
        // label and sets removeBuilding, which makes clicks choose NUM_TYPES.
        GameObject icon = Instantiate(buildingIcon) as GameObject;
        icon.GetComponent<UICheckbox>().radioButtonRoot = m_grid.transform;
        icon.GetComponent<UIBuildingConstructButton>().removeBuilding = true;
        icon.GetComponent<UIBuildingConstructButton>().sprite.spriteName = "largeResetIcon";
        icon.GetComponent<UIBuildingConstructButton>().sprite.MakePixelPerfect();
 

		icon.GetComponentInChildren<UILabel>().enabled = false;
		
        icon.name = "0) Remove";
        icon.transform.parent = m_grid.transform;
        icon.transform.localPosition = Vector3.zero;
        icon.transform.localScale = Vector3.one;

        // One icon per building type from the controller, named "1) ", "2) " and so on after the
        // Remove icon's "0) ", using the prefab name as its sprite.
        for (int i = 0 ; i < list.Count ; ++i)
        {
            icon = Instantiate(buildingIcon) as GameObject;
            icon.GetComponent<UICheckbox>().radioButtonRoot = m_grid.transform;
            icon.GetComponent<UIBuildingConstructButton>().buildingType = list[i];
            icon.GetComponent<UIBuildingConstructButton>().sprite.spriteName = SingletonBehaviour<BuildingController>.instance.GetPrefabName(list[i]);
            icon.name = (i + 1).ToString() + ") " + list[i].ToString();
            icon.transform.parent = m_grid.transform;
            icon.transform.localPosition = Vector3.forward * -1f;
            icon.transform.localScale = Vector3.one;
            // A type listed twice makes Dictionary.Add throw ArgumentException.
            m_icons.Add(list[i], icon);
        }

        m_grid.Reposition();
      
    }

    /// <summary>
    /// Hides every type icon and re-shows the available ones; an available type without an icon
    /// throws KeyNotFoundException.
    /// </summary>
    void FilterIcons()
    {
        
        foreach (KeyValuePair<BuildingType, GameObject> pair in m_icons)
        {
            pair.Value.SetActive(false);
        }
        
        List<BuildingType> availableList = SingletonBehaviour<BuildingController>.instance.GetAvailableBuildingList();
        for (int i = 0 ; i < availableList.Count ; ++i)
        {
            m_icons[availableList[i]].SetActive(true);
        }
        
        m_grid.Reposition();
        
    }

}

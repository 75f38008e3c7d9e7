/*
 * Confirm button for the lot menus. In Building mode a click sends ConstructBuilding with the type
 * last set by SetBuilding to the target lot, then asks every construct button to refresh its price
 * colour through IsLocked. In Item mode it purchases, or on Cancel resets, every ItemLot under the
 * target's parent. SetInputEnabled greys the button out and turns its collider off, and a disabled
 * button ignores clicks and Cancel.
 */
using UnityEngine;

public class UIConfirmConstruction : MonoBehaviour 
{
    public enum ConfirmType
    {
        Building,
        Item
    }
    
    private UISprite m_sprite;
    private UIBuildingMenu m_uiBuildingMenu;

    private BuildingType buildingType = BuildingType.NUM_TYPES;
    private bool m_inputEnabled = true;
    
    [HideInInspector]
    public GameObject target;
    public ConfirmType type;
    
    void Awake()
    {

        m_sprite = gameObject.GetComponentInChildren<UISprite>();

        if (type == ConfirmType.Building)
        {
            // The menu is looked up only in Building mode, the only branch that uses it.
            m_uiBuildingMenu = FindObjectOfType(typeof(UIBuildingMenu)) as UIBuildingMenu;
        }

    }

    void OnClick()
    {
        
        if (m_inputEnabled)
        {
            if (type == ConfirmType.Building)
            {
                target.SendMessage("ConstructBuilding", buildingType);
                m_uiBuildingMenu.BroadcastMessage("IsLocked", SendMessageOptions.DontRequireReceiver);
            }
            else if (type == ConfirmType.Item)
            {
                ItemLot[] itemList = target.transform.parent.GetComponentsInChildren<ItemLot>();
                foreach (ItemLot itemLot in itemList)
                {
                    itemLot.Purchase(); 
                }
            }
        }
    }
    public void Cancel()
    {
        if (type == ConfirmType.Item)
        {
            ItemLot[] itemList = target.transform.parent.GetComponentsInChildren<ItemLot>();
            if (m_inputEnabled)
            {
                foreach (ItemLot itemLot in itemList)
                {
                    itemLot.Reset();
                }
            }
        }
    }

    public void SetBuilding(BuildingType type)
    {
        buildingType = type;
    }

    public void SetInputEnabled(bool b)
    {
        m_sprite.color = (b ? Color.white : Color.gray);
        m_inputEnabled = b;
        collider.enabled = b;
    }
}

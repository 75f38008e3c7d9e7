using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the tutorial's lot: waits for the required building (and, when itemLotId is set, the item on
/// that spot), pointing the arrow at what to tap next; then leaves the lot, since its close and
/// confirm buttons are off, and sends completeFunction to the tutorial.
/// </summary>
public class BuildingLotTutorial : MonoBehaviour
{
	public string itemLotId;
	public BuildingType requiredBuildingType;
	public string itemName;
	public string completeFunction;

	private BuildingLot m_lot;
	private bool m_built = false;

	void Awake()
	{
		m_lot = GetComponent<BuildingLot>();
	}

	void OnCompleteConstruction(BuildingType type)
	{
		m_built = m_built || type == requiredBuildingType;
	}

	/// <summary>
	/// Checked a frame after the construction, once the lot has taken and saved its new building.
	/// </summary>
	void Update()
	{
		TutorialController tutorial = SingletonBehaviour<TutorialController>.instance;
		if (!m_built)
		{
			if (m_lot.selected)
			{
				tutorial.SetArrow(UIBuildingMenu.GetButton(requiredBuildingType).transform, new Vector3(0, 50, 0));
			}
		}
		else if (string.IsNullOrEmpty(itemLotId) || HasItem())
		{
			tutorial.HideArrow();
			Lot.Unselect();
			tutorial.SendMessage(completeFunction);
			Destroy(this);
		}
		else
		{
			PointAtItem(tutorial);
		}
	}

	bool HasItem()
	{
		List<BuildingItem> items = SingletonBehaviour<ItemController>.instance.GetItemListForLot(m_lot.id);
		return items.Exists(item => item.spotID == itemLotId && item.name == itemName);
	}

	/// <summary>
	/// The spot, then the item's icon once the item menu is open, then its confirm button once the
	/// item shows on the spot.
	/// </summary>
	void PointAtItem(TutorialController tutorial)
	{
		UIItemMenu menu = FindObjectOfType(typeof(UIItemMenu)) as UIItemMenu;
		foreach (ItemLot spot in GetComponentsInChildren<ItemLot>())
		{
			if (spot.id != itemLotId)
			{
				continue;
			}
			if (!menu.shown)
			{
				tutorial.SetArrow(spot.transform, new Vector3(0, 40, 0), true);
			}
			else if (spot.transform.Find(itemName + "(Clone)") == null)
			{
				tutorial.SetArrow(menu.transform.Find("Grid/" + itemName), new Vector3(0, 50, 0));
			}
			else
			{
				tutorial.SetArrow(menu.confirm.transform, new Vector3(0, 50, 0));
			}
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The items placed on each lot's spots, their prices and unlocks.
/// </summary>
public class ItemController : SingletonBehaviour<ItemController>
{
	public List<BuildingItem> GetItemListForLot(string lotId)
	{
		return new List<BuildingItem>();
	}

	public void RemoveAllItemsFromLot(string lotId)
	{
	}

	public void AddItemToLot(string lotId, BuildingItem item)
	{
	}

	public int GetItemPrice(string name)
	{
		return 0;
	}

	public void UnlockItem(string name)
	{
	}
}

using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// The items placed on each lot's spots, kept in the user's data, and the item catalogue: prices
/// and unlocks from the asset, a prefab per item name.
/// </summary>
public class ItemController : SingletonBehaviour<ItemController>
{
	public TextAsset asset;
	public GameObject[] itemPrefabs;

	private Dictionary<string, ItemData> m_data = new Dictionary<string, ItemData>();
	private List<string> m_order = new List<string>();
	private List<BuildingItemLot> m_lots = new List<BuildingItemLot>();

	protected override void Awake()
	{
		base.Awake();
		Load(asset);

		User.onWillSave += HandleUserWillSave;
		User.onDidLoad += HandleUserDidLoad;
		User.onPurge += HandleUserPurge;
	}

	protected override void OnDestroy()
	{
		User.onWillSave -= HandleUserWillSave;
		User.onDidLoad -= HandleUserDidLoad;
		User.onPurge -= HandleUserPurge;

		base.OnDestroy();
	}

	private void HandleUserWillSave(UserData data)
	{
		// The save holds the live list, as MissionController does with its missions.
		data.buildingItemLots = m_lots;
	}

	private void HandleUserDidLoad(UserData data)
	{
		m_lots = data.buildingItemLots;
		SingletonBehaviour<PromoController>.instance.ApplyPropPromos();
	}

	/// <summary>
	/// A purge empties every lot and locks again what promos had unlocked.
	/// </summary>
	private void HandleUserPurge(UserData data)
	{
		m_lots = new List<BuildingItemLot>();
		Load(asset);
	}

	private BuildingItemLot GetLot(string lotId)
	{
		return m_lots.Find(lot => lot.lotID == lotId);
	}

	public List<BuildingItem> GetItemListForLot(string lotId)
	{
		BuildingItemLot lot = GetLot(lotId);
		return lot != null ? lot.items : new List<BuildingItem>();
	}

	public void RemoveAllItemsFromLot(string lotId)
	{
		m_lots.RemoveAll(lot => lot.lotID == lotId);
	}

	/// <summary>
	/// An item on the same spot is replaced.
	/// </summary>
	public void AddItemToLot(string lotId, BuildingItem item)
	{
		BuildingItemLot lot = GetLot(lotId);
		if (lot == null)
		{
			lot = new BuildingItemLot(lotId);
			m_lots.Add(lot);
		}
		lot.items.RemoveAll(i => i.spotID == item.spotID);
		lot.items.Add(item);
	}

	public int GetItemPrice(string name)
	{
		return m_data.ContainsKey(name) ? m_data[name].price : 0;
	}

	public void UnlockItem(string name)
	{
		if (m_data.ContainsKey(name))
		{
			m_data[name].unlocked = true;
		}
	}

	public bool IsUnlocked(string name)
	{
		return m_data.ContainsKey(name) && m_data[name].unlocked;
	}

	/// <summary>
	/// Every item of the catalogue, in the asset's order.
	/// </summary>
	public List<string> GetItemList()
	{
		return m_order;
	}

	/// <summary>
	/// A new instance of the item's prefab, or null when there is none of that name.
	/// </summary>
	public GameObject CreateItem(string name)
	{
		foreach (GameObject prefab in itemPrefabs)
		{
			if (prefab.name == name)
			{
				return Instantiate(prefab) as GameObject;
			}
		}
		Debug.LogWarning("No item prefab named '" + name + "'");
		return null;
	}

	private void Load(TextAsset asset)
	{
		m_data = new Dictionary<string, ItemData>();
		m_order = new List<string>();
		using (StreamReader stream = new StreamReader(new MemoryStream(asset.bytes)))
		{
			Items items = (Items)new XmlSerializer(typeof(Items)).Deserialize(stream);
			foreach (ItemData item in items.items)
			{
				m_data.Add(item.name, item);
				m_order.Add(item.name);
			}
		}
	}
}

using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The vehicle categories, their unlocks, variants and collected parts. The live categories are
/// the ones in the user's data, so the garage and the factory see every change at once.
/// </summary>
public class VehiclePartController : IndestructibleSingletonBehaviour<VehiclePartController>
{
	private VehicleCategory[] m_categories;

	protected override void Awake()
	{
		base.Awake();
		if (isSelfDestructing) return;

		User.onWillSave += HandleUserWillSave;
		User.onDidLoad += HandleUserDidLoad;

		m_categories = Load();
	}

	protected override void OnDestroy()
	{
		User.onWillSave -= HandleUserWillSave;
		User.onDidLoad -= HandleUserDidLoad;

		base.OnDestroy();
	}

	/// <summary>
	/// The categories of the data file, in VehicleType order.
	/// </summary>
	public static VehicleCategory[] Load()
	{
		TextAsset asset = Resources.Load("GameData/Vehicles", typeof(TextAsset)) as TextAsset;
		XmlSerializer serializer = new XmlSerializer(typeof(VehicleCategory[]), new XmlRootAttribute("Vehicles"));
		return (VehicleCategory[])serializer.Deserialize(new MemoryStream(asset.bytes));
	}

	private void HandleUserWillSave(UserData data)
	{
		data.vehicleCategories = m_categories;
	}

	/// <summary>
	/// Takes the saved categories, the data file's for those never saved (all of them after a purge),
	/// and hands the result back to the user's data so that later loads of the same data keep the
	/// same live objects.
	/// </summary>
	private void HandleUserDidLoad(UserData data)
	{
		VehicleCategory[] defaults = Load();
		for (int i = 0; data.vehicleCategories != null && i < data.vehicleCategories.Length && i < defaults.Length; i++)
		{
			if (data.vehicleCategories[i] != null) defaults[i] = data.vehicleCategories[i];
		}
		data.vehicleCategories = m_categories = defaults;
	}

	public VehicleCategory[] GetVehicleCategories()
	{
		return m_categories;
	}

	public string GetDefaultVehicleForCategory(VehicleType type)
	{
		return m_categories[(int)type].GetCombinedVehicleList()[0].name;
	}

	/// <summary>
	/// A vehicle or promotional vehicle by name, with its category; null when no category has it.
	/// </summary>
	private VehicleData GetVehicle(string name, out VehicleType type)
	{
		for (int i = 0; i < m_categories.Length; i++)
		{
			foreach (VehicleData data in m_categories[i].GetCombinedVehicleList())
			{
				if (data.name != name) continue;
				type = (VehicleType)i;
				return data;
			}
		}
		type = VehicleType.Police;
		return null;
	}

	/// <summary>
	/// The variant of that name, or null.
	/// </summary>
	private VehicleCustom GetCustom(string name)
	{
		foreach (VehicleCategory category in m_categories)
		{
			foreach (VehicleData data in category.GetCombinedVehicleList())
			{
				VehicleCustom custom = data.customs.Find(c => c.name == name);
				if (custom != null) return custom;
			}
		}
		return null;
	}

	/// <summary>
	/// A vehicle, promotional vehicle or variant name; false for a name no category holds.
	/// </summary>
	public bool IsUnlocked(string name)
	{
		VehicleType type;
		VehicleData data = GetVehicle(name, out type);
		if (data != null) return data.unlocked;
		VehicleCustom custom = GetCustom(name);
		return custom != null && custom.unlocked;
	}

	/// <summary>
	/// A vehicle of the traffic only: no category holds it.
	/// </summary>
	public bool IsGeneric(string name)
	{
		VehicleType type;
		return GetVehicle(name, out type) == null && GetCustom(name) == null;
	}

	/// <summary>
	/// The studs price of variant index (1 for the first of customs) of the vehicle.
	/// </summary>
	public int GetCustomizationCost(string name, int index)
	{
		VehicleType type;
		return GetVehicle(name, out type).customs[index - 1].cost;
	}

	/// <summary>
	/// Index 0 unlocks the vehicle itself, index n its variant n. The caller saves.
	/// </summary>
	public void UnlockVehicle(string name, int index = 0)
	{
		VehicleType type;
		VehicleData data = GetVehicle(name, out type);
		if (index > 0)
		{
			data.customs[index - 1].unlocked = true;
			return;
		}
		data.unlocked = true;
		if (GameController.isLite())
		{
			SingletonBehaviour<LiteVersionController>.instance.SetUnlockedVehicle(name);
		}
	}

	/// <summary>
	/// Locks the vehicles and promotional vehicles; bought variants stay unlocked.
	/// </summary>
	public void LockAllVehicles()
	{
		foreach (VehicleCategory category in m_categories)
		{
			foreach (VehicleData data in category.GetCombinedVehicleList())
			{
				data.unlocked = false;
			}
		}
	}

	/// <summary>
	/// Adds parts to the category; each time they reach the cost of its current vehicle, that
	/// vehicle unlocks and its cost is taken from the count.
	/// </summary>
	public void CollectVehiclePart(VehicleType type, int count, bool save)
	{
		VehicleCategory category = m_categories[(int)type];
		category.count += count;
		for (VehicleData current = category.GetCurrent(); current != null && category.count >= current.cost; current = category.GetCurrent())
		{
			UnlockVehicle(current.name);
			category.count -= current.cost;
			SingletonBehaviour<User>.instance.lastVehicleUnlocked = current.name;
		}
		if (save)
		{
			SingletonBehaviour<User>.instance.Save();
		}
	}

	public VehicleType GetTypeForVehicle(string name)
	{
		VehicleType type;
		GetVehicle(name, out type);
		return type;
	}
}

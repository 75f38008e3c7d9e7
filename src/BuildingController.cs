/*
 * Loads building prices and unlock flags from an XML text asset (a lite copy from Resources in the
 * lite game) and keeps them per BuildingType with a display order. It turns purchases and refunds
 * into stud changes on the User. Buildings are spawned from prefab arrays indexed by enum value
 * and tagged with their type and category. Awake must run Load before filling m_order, since Load
 * replaces that list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization; 
using System.Xml.Schema;
using System.IO;

public class BuildingController : SingletonBehaviour<BuildingController>
{
	public TextAsset asset;
	
	public GameObject emptyLot;
	
	[HideInInspector]
	public GameObject[] buildingPrefabs;
	
	[HideInInspector]
	public GameObject[] constructionPrefabs;
	
	/// <summary>
	/// Null when no asset was loaded; every lookup below checks for that and falls back to 0 or
	/// false.
	/// </summary>
	private Dictionary<BuildingType, BuildingData> m_data = new Dictionary<BuildingType, BuildingData>();
	
	/// <summary>
	/// XML order first, then any BuildingType the XML left out, appended in enum order.
	/// </summary>
	private List<BuildingType> m_order = new List<BuildingType>();
	
	protected override void Awake()
	{
		base.Awake();
		
		if(GameController.isLite())
		{
			asset = Resources.Load("GameData/BuildingsCost_lite", typeof(TextAsset)) as TextAsset;
		}
		
		//new prices
		m_data = Load(asset);
		
		// Appends types missing from the XML so GetBuildingList covers every value below
		// NUM_TYPES; such types have no m_data entry and so stay locked.
		for(int i =  0 , length = (int)BuildingType.NUM_TYPES; i<length; i++)
		{
			if(!m_order.Contains((BuildingType) i))
			{
				m_order.Add((BuildingType) i);
			}
		}
		
		User.onDidLoad += HandleUserDidLoad;
	}
	
	protected override void OnDestroy()
	{
		User.onDidLoad -= HandleUserDidLoad;	
		
		base.OnDestroy();
	}
	
	void HandleUserDidLoad (UserData data)
	{
		SingletonBehaviour<PromoController>.instance.ApplyBuildingPromos();
	}
	
	public GameObject CreateEmptyLot()
	{
		return GameObject.Instantiate(emptyLot, Vector3.zero, Quaternion.identity) as GameObject;
	}
	
	public string GetPrefabName(BuildingType type)
	{
		return buildingPrefabs[(int)type].name;
	}

	
	public GameObject CreateBuilding(BuildingType buildingType, BuildingCategory category)
	{
		GameObject prefab = null;
		
		switch(category)
		{
		// Both arrays must be laid out in BuildingType order; any other category leaves prefab
		// null and the method returns null.
		case BuildingCategory.Rig: prefab = constructionPrefabs[(int)buildingType]; break;
		case BuildingCategory.LowPoly: prefab = buildingPrefabs[(int)buildingType]; break;
		}
		
		if( null != prefab)
		{
			GameObject building =  GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			// The tag lets later code read back which type and category produced this instance.
			BuildingTag tag = building.AddComponent<BuildingTag>();
			tag.type = buildingType;
			tag.category = category;
			
			return building;
		}
		return null;
	}
	
	public int GetPrice(BuildingType type)
	{
		if(m_data != null && m_data.ContainsKey(type))
		{
			return m_data[type].price;
		}

		return 0;
	}
	
	public bool PurchaseBuilding(BuildingType type)
	{
		int price = GetPrice(type);
		
		if(SingletonBehaviour<User>.instance.HasStuds(price))
		{	
			SingletonBehaviour<User>.instance.RemoveStuds(price);
			return true;
		}
		
		return false;
	}
	
	public bool RefundBuilding(BuildingType type)
	{
		// Adds back whatever GetPrice returns now; the result is always true.
		SingletonBehaviour<User>.instance.AddStuds(GetPrice(type));
		
		return true;
	}
	
	public void UnlockBuilding(BuildingType type)
	{
		if(m_data != null && m_data.ContainsKey(type))
		{
			// Changes the stored BuildingData in place, so GetAvailableBuildingList sees it at
			// once; unknown types are ignored.
			m_data[type].unlocked = true;
		}
	}
	
	public bool IsUnlocked(BuildingType type)
	{
		if(m_data != null && m_data.ContainsKey(type))
		{
			return m_data[type].unlocked;
		}
		
		return false;
	}
	
	public List<BuildingType> GetBuildingList()
	{
		return m_order;
	}
	
	public List<BuildingType> GetAvailableBuildingList()
	{
		List<BuildingType> list = new List<BuildingType>();

		for(int i=0; i< m_order.Count; i++)
		{
			BuildingType type = m_order[i];
			if(IsUnlocked(type))
			{
				list.Add(type);
			}
		}
		
		return list;
	}
	
	public bool IsBuildingAvailable(BuildingType type)
	{
		return IsUnlocked(type);
	}
	
	public Dictionary<BuildingType, BuildingData>  Load(TextAsset asset)
	{
		if(null != asset)
		{
			using(StreamReader stream = new StreamReader(new MemoryStream(asset.bytes)))
			{
				
				XmlRootAttribute xmlRoot = new XmlRootAttribute();
				xmlRoot.ElementName = "Buildings";
				xmlRoot.IsNullable = true;
				
				XmlSerializer serializer = new XmlSerializer(typeof(Buildings), xmlRoot);
				Buildings buildings = (Buildings)serializer.Deserialize( stream );
				
				Dictionary<BuildingType, BuildingData> dictionary = new Dictionary<BuildingType, BuildingData>();
				
				// m_order is rebuilt here to match the XML, in file order.
				m_order = new List<BuildingType>();
				
				foreach(BuildingData  building in buildings.buildings)
				{
					// A repeated building name makes Dictionary.Add throw, ending the load.
					BuildingType type = EnumExtensions.GetEnumFromString<BuildingType>(building.name);
					dictionary.Add(type, building);
					m_order.Add( type );
				}
				
				return dictionary;				
			}
		}
		return null;
	}
}

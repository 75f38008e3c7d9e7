/*
 * In the lite game only, limits each scene to content listed in an XML asset. The city loses its
 * redeem button, shows locked neighborhoods as lite-locked and restricts its menus; vehicles are
 * locked except those flagged unlocked; the plaza keeps one minifig clickable. Vehicle flags live
 * in m_vehicles, seeded from asset defaults, overwritten by saved user data on load and written
 * back on each save. Awake loads the asset and applies vehicles once; Setup repeats this a second
 * later, then runs the scene steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization; 
using System.Xml.Schema;
using System.IO;
public class LiteVersionController : SingletonBehaviour<LiteVersionController> {

	public TextAsset asset;
	/// <summary>
	/// Compared with Application.loadedLevelName to decide which scene step applies.
	/// </summary>
	public const string LITE_CITY_NAME = "City";
	public const string LITE_PLAZA_NAME = "Plaza";
	public const string LITE_GARAGE_NAME = "Garage";
	
	private TutorialStage m_stage;
	private LiteContent m_content;
	/// <summary>
	/// Vehicle name to unlocked flag; this is what HandleUserWillSave writes out.
	/// </summary>
	private Dictionary<string,bool> m_vehicles = new Dictionary<string, bool>();
	
	private List<BuildingType> m_buildings = new List<BuildingType>();
	private List<string> m_items = new List<string>();
	
	public Dictionary<string,bool> GetVehicles
	{
		// Returns the dictionary itself, so changes made through it are saved too.
		get{return m_vehicles;}
	}
	
	protected override void Awake() {
		base.Awake();
		if(GameController.isLite())
		{
			User.onWillSave += HandleUserWillSave;
			User.onDidLoad +=  HandleUserDidLoad;
			User.onPurge += HandleUserPurge;
			Initialize();	
			LiteVehicles();
		}
	}
	
	void Start() {
		if(GameController.isLite())
		{
			StartCoroutine(Setup());
		}
	}
	
	IEnumerator Setup()
	{
		yield return new WaitForSeconds(1);
		// Again now that HandleUserDidLoad has put the saved flags over the defaults, and saved, as
		// a save of the first frames wrote the player's lite vehicles locked.
		LiteVehicles();
		SingletonBehaviour<User>.instance.Save();
		LiteCity();
		LiteGarage();
		LitePlaza();
	}
	
	private void Initialize()
	{
		if(GameController.isLite())
		{			
			if( null == asset)
			{
				asset = Resources.Load("GameData/LiteVersionContent", typeof(TextAsset)) as TextAsset;
			}
			
			m_content = Load (asset);
		}
	}
	
	protected override void OnDestroy() {
		if(GameController.isLite())
		{			
			User.onWillSave -= HandleUserWillSave;
			User.onDidLoad -=  HandleUserDidLoad;
			User.onPurge -= HandleUserPurge;
		}
		base.OnDestroy();
	}
	
	private void HandleUserDidLoad(UserData data)
	{
		m_stage = data.tutorialStage;
		// Saved flags win over asset defaults for the same name; names only in the save are added.
		foreach(LiteVehicle vehicle  in data.liteVehicles)
		{
			if(!m_vehicles.ContainsKey(vehicle.name))
			{
				m_vehicles.Add(vehicle.name,vehicle.unlocked);
			}else{
				m_vehicles[vehicle.name] = vehicle.unlocked;
			}
		}
	}
	
	private void HandleUserWillSave(UserData data)
	{
		// Cleared first so the saved list mirrors m_vehicles exactly, with no stale or repeated
		// entries.
		data.liteVehicles.Clear();
		foreach(KeyValuePair<string, bool> pair in m_vehicles)
		{
			data.liteVehicles.Add(new LiteVehicle(pair.Key,pair.Value));
		}
	}
	
	
	private void HandleUserPurge(UserData data)
	{
		Initialize();
	}
	
	private void LiteCity()
	{
		if(GameController.isLite() && Application.loadedLevelName == LITE_CITY_NAME)
		{
			GameObject uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
			
			if(uiRoot)
			{
				// FindChild takes a slash-separated path below the UI root; a missing button only
				// logs a warning.
				Transform redeemButton = uiRoot.transform.FindChild("Camera/Anchor - Left/Buttons/Redeem Code Button");
				if(redeemButton)
				{
					Destroy(redeemButton.gameObject);
				}else{
					Debug.LogWarning("The RedeemCode path 'Camera/Anchor - Left/Buttons/Redeem Code Button' is not correct !");
				}
				
			}
			
			// The lists are built whatever the stage, but neighborhoods and menus are limited only
			// once the tutorial has reached ShowVehicleUnlocked or Completed.
			foreach(LiteBuilding bldg in m_content.buildings)
			{
				m_buildings.Add(EnumExtensions.GetEnumFromString<BuildingType>(bldg.name));
			}
			
			foreach(LiteItem _item in m_content.items)
			{
				m_items.Add(_item.name);
			}
			
			if(SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.ShowVehicleUnlocked ||
			   SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.Completed)
			{
				LockNeighborhoods();
				UIBuildingMenu.SetSolo(m_buildings.ToArray());
				UIItemMenu.SetSolo(m_items.ToArray());								
			}
		}
	}
	
	private void LitePlaza()
	{
		if(GameController.isLite() && Application.loadedLevelName == LITE_PLAZA_NAME)
		{
			CustomMinifig[] minifigs = FindObjectsOfType(typeof(CustomMinifig)) as CustomMinifig[];
			
			// The kept index rounds up past the middle: 5 minifigs give isOdd 1 and mid 2 + 1 = 3;
			// 4 give mid 2. Every other minifig loses its collider.
			int isOdd = minifigs.Length % 2;
			
			int mid = (int)(minifigs.Length  * 0.5f) + isOdd;
			
			for(int i = 0; i < minifigs.Length; i++)
			{
				if(i != mid)
				{
					minifigs[i].collider.enabled = false;					
				}
			}
			
		}
	}
	private void LiteVehicles()
	{
		if(GameController.isLite() && Application.loadedLevelName == LITE_CITY_NAME)
		{
			if(SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.ShowVehicleUnlocked ||
			   SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.Completed)
			{
				// Everything is locked first, then only names flagged true are unlocked again.
				SingletonBehaviour<VehiclePartController>.instance.LockAllVehicles();
				
				for(int i = 0; i < m_content.vehicles.Length; i++)
				{
					// Defaults are added only while m_vehicles has fewer entries than the asset
					// lists and the name is new: with 3 listed vehicles and 3 saved names nothing
					// is added.
					if(m_vehicles.Count < m_content.vehicles.Length && !m_vehicles.ContainsKey(m_content.vehicles[i].name))
					{
						m_vehicles.Add(m_content.vehicles[i].name,m_content.vehicles[i].unlocked);
					}
				}
				
				// Iterating a copy keeps the loop valid if UnlockVehicle changes m_vehicles, which
				// would otherwise make the enumeration throw.
				Dictionary<string, bool> _tmp = new Dictionary<string, bool>();
				
				foreach(KeyValuePair<string, bool> pair in m_vehicles)
				{
					_tmp.Add(pair.Key,pair.Value);
				}
				
				foreach(KeyValuePair<string, bool> pair in _tmp)
				{
					if(pair.Value)
					{
						SingletonBehaviour<VehiclePartController>.instance.UnlockVehicle(pair.Key);
					}
				}
				
				
			}
			
		}
	}
	
	
	private void LiteGarage()
	{
		if(GameController.isLite()  && Application.loadedLevelName == LITE_GARAGE_NAME)
		{			
			// Seeds defaults under the same count rule as LiteVehicles, without touching vehicle
			// locks.
			for(int i = 0; i < m_content.vehicles.Length; i++)
			{
				if(m_vehicles.Count < m_content.vehicles.Length && !m_vehicles.ContainsKey(m_content.vehicles[i].name))
				{
					m_vehicles.Add(m_content.vehicles[i].name,m_content.vehicles[i].unlocked);
				}
			}
		}
	}

	
	private void LockNeighborhoods()
	{
		foreach(Neighborhood n in Neighborhood.GetAll())
		{
			// Only still-locked neighborhoods change: the locked view is shown, its button, line
			// and cost hidden, the lite sprite enabled, and the active view hidden.
			if(!n.unlocked)
			{
				n.lockedRoot.SetActive(true);
				
				UINeighborhood _uiNeighborhood = n.gameObject.GetComponentInChildren<UINeighborhood>();
				if(_uiNeighborhood)
				{
					Transform _button = _uiNeighborhood.transform.FindChild("UILocked/Unlockable/Animation/Button");							
					Transform _line = _uiNeighborhood.transform.FindChild("UILocked/Unlockable/Animation/Line");			
					Transform _cost = _uiNeighborhood.transform.FindChild("UILocked/Unlockable/Animation/Cost");					
					Transform _lite = _uiNeighborhood.transform.FindChild("UILocked/Unlockable/Animation/LiteVersion");	
					
					// Each child is optional; a missing one is skipped.
					if(_button)	{ _button.gameObject.SetActive(false); }
					if(_line) {	_line.gameObject.SetActive(false); }
					if(_cost) { _cost.gameObject.SetActive(false);}
					if(_lite) { _lite.gameObject.GetComponent<UISprite>().enabled = true;}
				}					
				
				n.activeRoot.SetActive(false);
			}
		}
	}
	
	private LiteContent Load(TextAsset asset)
	{
		if(null != asset)
		{
			using(StreamReader stream = new StreamReader(new MemoryStream(asset.bytes)))
			{
				
				XmlRootAttribute xmlRoot = new XmlRootAttribute();
				// The root element must be named LiteVersion.
				xmlRoot.ElementName = "LiteVersion";
				xmlRoot.IsNullable = true;
				
				XmlSerializer serializer = new XmlSerializer(typeof(LiteContent), xmlRoot);
				return (LiteContent)serializer.Deserialize( stream );
			}
		}
		return null;
	}
	
	public void SetUnlockedVehicle(string name)
	{
		if(m_vehicles.ContainsKey(name))
		{
			m_vehicles[name] = true;
		}else{	
			// A name not yet known is added as unlocked; HandleUserWillSave stores it with the
			// next save.
			m_vehicles.Add(name,true);
		}
	}
	
}

/*
 * Singleton that holds and persists the player's profile. The UserData in m_data is what gets
 * written, while buildings, neighborhoods, minifigs and promo unlocks are kept in dictionaries:
 * HandleWillSave flattens them into parallel key and value lists before each Save, and
 * HandleDidLoad rebuilds them from those lists after each load, purge and scene load. Save writes
 * to PlayerPrefs, an XML file or a JSON file according to format, and also sends XML as remote
 * state when logged in; Load leaves the local copy unread once remote state has been loaded.
 * Static events let other components act before saves and after loads and purges.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using LitJson;
using System.IO;

public class User : IndestructibleSingletonBehaviour<User> {
	/// <summary>
	/// Default PlayerPrefs key or file name, used by Awake and by Load when an id is empty.
	/// </summary>
	public const string DEFAULT_ID = "user_dev";
	
	private string 		m_id = DEFAULT_ID;
	private UserData 	m_data = new UserData();
	
	private Dictionary<string, BuildingType> m_buildings = new Dictionary<string, BuildingType>();
	private Dictionary<string, bool> 		 m_neighborhoods = new Dictionary<string, bool>();
	private Dictionary<string, bool>		 m_minifigs = new Dictionary<string, bool>();
	private Dictionary<string, bool> 		 m_promos 	= new Dictionary<string, bool>();
	/// <summary>
	/// Only x and z are read back by LoadCityCameraPosition.
	/// </summary>
	private Vector3							 m_cityCameraPosition = new Vector3(-148f, 0f, -94f);
	
	public GarageLoad garage = default(GarageLoad);
	public string lastMinifigUnlocked = string.Empty;
	public string lastVehicleUnlocked = string.Empty;
	/// <summary>
	/// m_currentJobId, m_currentLevel, m_type, m_cityCameraZoom and the camera position live
	/// outside m_data, so none of them is saved.
	/// </summary>
	private string			m_currentJobId;
	private string			m_currentLevel;
	private JobType 		m_type;
	private float 			m_cityCameraZoom;
	
	/// <summary>
	/// These events are static, so a subscriber must remove itself when destroyed. onDidLoad fires
	/// after the dictionaries are rebuilt, and onPurge receives the fresh empty data.
	/// </summary>
	public static event UserDataDelegate onWillSave;
	public static event UserDataDelegate onDidLoad;
	public static event UserDataDelegate onPurge;
	
	/// <summary>
	/// Awake forces Prefs on web player platforms; the other formats read and write files under
	/// Application.dataPath/Data.
	/// </summary>
	public UserSaveFormat format = UserSaveFormat.Prefs;
	public bool mute = false;
	
	public string userId { get { return m_id; } }
	
	#region monobehaviour
	protected override void Awake() {
		base.Awake();

		// An instance with isSelfDestructing set stops here and neither loads nor raises events.
		if(isSelfDestructing) return;

		// Remote state already fetched is applied first; the Load call below then returns early if
		// the user is also logged in.
		if(LegoAPI.instance.isStateLoaded) LoadUserState(LegoAPI.instance.dataState);
		
		if(Application.platform == RuntimePlatform.OSXWebPlayer || 
		   Application.platform == RuntimePlatform.WindowsWebPlayer)
			format = UserSaveFormat.Prefs;
		
		Load(DEFAULT_ID,DEFAULT_ID);
	}
	
	private void Start() {
		
	}
	
	void OnLevelWasLoaded (int level)
	{
		// Only when onDidLoad has subscribers are the dictionaries rebuilt and the listeners told
		// again.
		if(!isSelfDestructing && onDidLoad != null) {
			HandleDidLoad(m_data);
			onDidLoad(m_data);
		}
	}
	
	// Use this for destruction.
	protected override void OnDestroy() {
		base.OnDestroy();
	}
	#endregion
	
	public static string GetPathForUserFile(string id, UserSaveFormat format) {
		// Prefs uses the id itself as the PlayerPrefs key; the other formats map to a file named
		// id plus the format's extension in Application.dataPath/Data.
		if(format == UserSaveFormat.Prefs) return id;
		else return Path.Combine(Path.Combine(Application.dataPath,"Data"),id + format.GetExtension());
	}
	
	public void SaveUserState () {
		System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(UserData)); 
		System.IO.StringWriter sw = new System.IO.StringWriter(); 
		System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sw); 
		// Serializes m_data as it stands without running HandleWillSave, so the lists are current
		// only after a Save has flattened them.
		serializer.Serialize(writer, m_data); 
		
		string xml = sw.ToString();
		LegoAPI.instance.SetState(xml);
	}
	
	public void LoadUserState (string xml) {
		// Replaces the whole profile; setting isStateLoaded at the end makes later Load calls keep
		// this data while logged in.
		m_data = Serializer.DeserializeStringToObject<UserData>(xml);
		
		HandleDidLoad(m_data);
		if(onDidLoad != null) {
			onDidLoad(m_data);
		}
		
		LegoAPI.instance.isStateLoaded = true;
	}
	
	public void Save() {
		// onWillSave listeners run before the dictionaries are flattened.
		if(onWillSave != null) {
			onWillSave(m_data);
		}
		// Flattening must come before every writer below, because only the lists, not the
		// dictionaries, are part of UserData.
		HandleWillSave(m_data);
		
		switch(format) {
			case UserSaveFormat.Prefs:
			PlayerPrefs.SetString(m_id,Serializer.SerializeObjectToString<UserData>(m_data));
			PlayerPrefs.Save();
			break;
			
			case UserSaveFormat.Xml:
			// FileMode.Create replaces any earlier file, just as the StreamWriter with append set
			// to false does for JSON.
			using(FileStream fs = new FileStream(GetPathForUserFile(m_id, UserSaveFormat.Xml),FileMode.Create)) {
				XmlSerializer serializer = new XmlSerializer(typeof(UserData));
				serializer.Serialize(fs,m_data);
			}
			break;
			
			case UserSaveFormat.Json:
			using(StreamWriter sw = new StreamWriter(GetPathForUserFile(m_id, UserSaveFormat.Json), false)) {
				JsonWriter writer = new JsonWriter(sw);
				writer.PrettyPrint = true;
				JsonMapper.ToJson(m_data, writer);
			}
			break;
		}
		
		// Logged-in users also get the same data sent as remote state.
		if(LegoAPI.instance.isLogged) {
			SaveUserState();
		}
	}
	
	public void Load(string loadId = DEFAULT_ID, string saveId = DEFAULT_ID) {
		//don't want to load if they are logged in and we've pulled their state down
		if(LegoAPI.instance.isLogged && LegoAPI.instance.isStateLoaded) return;
		
		// Null or empty ids fall back to DEFAULT_ID. loadId chooses what is read, while saveId
		// becomes m_id, the target of later saves, so a profile can be read from one slot and
		// saved to another.
		if(string.IsNullOrEmpty(loadId)) loadId = DEFAULT_ID;
		if(string.IsNullOrEmpty(saveId)) saveId = DEFAULT_ID;
		
		string path = GetPathForUserFile(loadId, format);
		
		switch(format) {
			case UserSaveFormat.Prefs:
			string xml = PlayerPrefs.GetString(loadId, string.Empty);
			// When nothing is stored, m_data keeps its current contents rather than being reset; a
			// missing file in the other formats does the same.
			if(!string.IsNullOrEmpty(xml)) {
				m_data = Serializer.DeserializeStringToObject<UserData>(xml);
			}
			break;
			
			case UserSaveFormat.Xml:
			if(File.Exists(path)) {
				using(FileStream fs = new FileStream(path,FileMode.Open)) {
					XmlSerializer serializer = new XmlSerializer(typeof(UserData));
					m_data = serializer.Deserialize(fs) as UserData;
				}
			}
			break;
			
			case UserSaveFormat.Json:
			if(File.Exists(path)) {
				using(StreamReader sr = new StreamReader(path)) {
					m_data = JsonMapper.ToObject<UserData>(sr);
				}
			}
			break;
		}
		
		// A null result from any branch is replaced with empty data so the rebuild below has lists
		// to read.
		if(m_data == null) m_data = new UserData();
		
		m_id = saveId;
		
		HandleDidLoad(m_data);
		if(onDidLoad != null) {
			onDidLoad(m_data);
		}
	}
	
	public void Purge() {
		if(!string.IsNullOrEmpty(m_id)) {
			m_data = new UserData();
			
			// Only the PlayerPrefs entry under m_id is deleted; the next Save writes the empty
			// data in the current format.
			if(PlayerPrefs.HasKey(m_id)) {
				PlayerPrefs.DeleteKey(m_id);
				PlayerPrefs.Save();
			}
			
			if(onPurge != null) onPurge(m_data);
			
			// The unlock dictionaries are built again from the fresh data, as a load does.
			HandleDidLoad(m_data);
			if(onDidLoad != null) onDidLoad(m_data);
		}
	}
	
	/// <summary>
	/// Returns through the ref parameter; FileMode.Open throws FileNotFoundException if the path
	/// does not exist.
	/// </summary>
	private void DeserializeXml(string path, ref UserData data) {
		using(FileStream fs = new FileStream(path,FileMode.Open)) {
			XmlSerializer serializer = new XmlSerializer(typeof(UserData));
			data = serializer.Deserialize(fs) as UserData;
		}
	}
	
	private void DeserializeJson(string path, ref UserData data) {
		using(StreamReader sr = new StreamReader(path)) {
			data = JsonMapper.ToObject<UserData>(sr);
		}
	}
	
	#region buildings
	/// <summary>
	/// Unknown ids read as BuildingType.None rather than throwing.
	/// </summary>
	public BuildingType GetBuildingType(string id) {
		if(m_buildings.ContainsKey(id)) {
			return m_buildings[id];
		}
		return BuildingType.None;
	}
	
	/// <summary>
	/// Adds or overwrites the entry; the change reaches storage only at the next Save.
	/// </summary>
	public void SetBuildingType(string id, BuildingType type) {
		if(m_buildings.ContainsKey(id)) {
			m_buildings[id] = type;
		}
		else {
			m_buildings.Add(id,type);
		}
	}
	#endregion

	public void SetCurrentJob(string id)
	{
		m_currentJobId = id;
	}

	/// <summary>
	/// Finishing a job clears the current job id, and only the completed id is kept in m_data.
	/// </summary>
	public void SetLastCompletedJob(string id)
	{
		m_data.lastCompletedJob = id;
		m_currentJobId = string.Empty;
	}

	public void SaveCityCameraPosition(GameObject obj)
	{
		// Height is forced to 0. obj must carry a CameraZoom component, or GetComponent returns
		// null and reading targetZoom throws.
		m_cityCameraPosition = new Vector3(obj.transform.position.x, 0, obj.transform.position.z);
		m_cityCameraZoom = obj.GetComponent<CameraZoom>().targetZoom;
	}

	public void LoadCityCameraPosition(GameObject obj)
	{
		var newPos = obj.transform.position;
		newPos.x = m_cityCameraPosition.x;
		newPos.z = m_cityCameraPosition.z;
		
		obj.transform.position = newPos;
		// Keeps obj's own height. The zoom is 0 until SaveCityCameraPosition has run, and a
		// component on obj must handle the SetZoom message.
		obj.SendMessage("SetZoom",m_cityCameraZoom);
	}

	public JobType CurrentJobType
	{
		get { return m_type; }
		set { m_type = value; }
	}

	public string GetLastCompletedJob() { return m_data.lastCompletedJob; }
	public string GetCurrentJob() { return m_currentJobId; }

	public void SetCurrentLevel(string levelName) { m_currentLevel = levelName; }
	public void SetLastCompletedLevel(string levelName) { m_data.lastCompletedLevel = levelName; }
	public string GetLastCompletedLevel() { return m_data.lastCompletedLevel; }
	public string GetCurrentLevel() { return m_currentLevel; }

	/// <summary>
	/// Culture-sensitive comparison of the level names; two null names also count as equal.
	/// </summary>
	public bool CurrentIsEqualToLastLevel() 
	{
		if (string.Compare(m_currentLevel, m_data.lastCompletedLevel) == 0)
			return true;
		else
			return false;
	}
	
	#region neighborhoods
	/// <summary>
	/// An id that was never set counts as locked.
	/// </summary>
	public bool GetNeighborhoodUnlocked(string id) {
		if(m_neighborhoods.ContainsKey(id)) {
			return m_neighborhoods[id];
		}
		return false;
	}
	
	public void SetNeighborhoodUnlocked(string id, bool unlocked) {
		if(m_neighborhoods.ContainsKey(id)) {
			m_neighborhoods[id] = unlocked;
		}
		else {
			m_neighborhoods.Add(id,unlocked);
		}
	}
	#endregion
	
	#region minifigs
	public bool GetMinifigUnlocked(string id) {
		if(m_minifigs.ContainsKey(id)) {
			return m_minifigs[id];
		}
		return false;
	}
	
	public void SetMinifigUnlocked(string id, bool unlocked) {
		if(m_minifigs.ContainsKey(id)) {
			m_minifigs[id] = unlocked;
		}
		else {
			m_minifigs.Add(id,unlocked);
		}
	}

	/// <summary>
	/// Returns the stored array itself, so changes to its elements change the profile.
	/// </summary>
	public CustomMinifigData[] GetCustomMinifigs() {
		return m_data.customMinifigs;
	}

	#endregion
	
	#region promos
	public bool GetPromoUnlocked(string code) {
		if(m_promos.ContainsKey(code)) {
			return m_promos[code];
		}
		return false;
	}
	
	public void SetPromoUnlocked(string code, bool unlocked) {
		if(m_promos.ContainsKey(code)) {
			m_promos[code] = unlocked;
		}
		else {
			m_promos.Add(code,unlocked);
		}
	}
	
	/// <summary>
	/// Active flags are kept directly in m_data.activePromos, so unlike the unlock flags they need
	/// no flattening; the Contains checks keep each code in the list at most once.
	/// </summary>
	public void SetPromoActive(string code, bool active) {
		if(active) {
			if(!m_data.activePromos.Contains(code))
				m_data.activePromos.Add(code);
		}
		else if(m_data.activePromos.Contains(code)) {
			m_data.activePromos.Remove(code);
		}
	}
	
	public bool GetPromoActive(string code) { return m_data.activePromos.Contains(code); }
	#endregion
	
	#region studs
	public int GetStuds() { 
		return m_data.studs;
	}
	
	public bool HasStuds(int amount) {
		// RemoveStuds does not check the balance, so HasStuds is the check to make before
		// spending.
		return (m_data.studs >= amount);
	}
	
	public void SetStuds(int amount) { 
		m_data.studs = amount; 
	}
	
	public void AddStuds(int amount) {
		// A negative amount is logged and ignored, leaving the balance unchanged.
		if(amount < 0) {
			Debug.LogError("Can't add negative studs! use RemoveStuds(int) instead");
			return;
		}
		m_data.studs += amount;
	}
	
	public void RemoveStuds(int amount) {
		if(amount < 0) {
			Debug.LogError("Can't remove negative studs! use AddStuds(int) instead");
			return;
		};
		m_data.studs -= amount;
	}
	#endregion
	
	#region tutorial
	public TutorialStage GetTutorialStage() { return m_data.tutorialStage; }
	public void SetTutorialStage(TutorialStage stage) { m_data.tutorialStage = stage; }
	#endregion
	

	#region serialization handlers
	
	/// <summary>
	/// Writes each dictionary as two lists in which index i of the key list pairs with index i of
	/// the value list, with buildings stored as int. New lists are made each time, so entries
	/// removed from a dictionary do not linger.
	/// </summary>
	private void HandleWillSave(UserData data) {
		m_data.buildingKeys = new List<string>();
		m_data.buildingValues = new List<int>();
		foreach(KeyValuePair<string,BuildingType> pair in m_buildings) {
			m_data.buildingKeys.Add(pair.Key);
			m_data.buildingValues.Add((int)pair.Value);
		}
		
		m_data.neighborhoodKeys = new List<string>();
		m_data.neighborhoodValues = new List<bool>();
		foreach(KeyValuePair<string,bool> pair in m_neighborhoods) {
			m_data.neighborhoodKeys.Add(pair.Key);
			m_data.neighborhoodValues.Add(pair.Value);
		}
		
		m_data.minifigKeys = new List<string>();
		m_data.minifigValues = new List<bool>();
		foreach(KeyValuePair<string,bool> pair in m_minifigs) {
			m_data.minifigKeys.Add(pair.Key);
			m_data.minifigValues.Add(pair.Value);
		}

		m_data.promoKeys = new List<string>();
		m_data.promoValues = new List<bool>();
		foreach(KeyValuePair<string,bool> pair in m_promos)
		{
			m_data.promoKeys.Add(pair.Key);
			m_data.promoValues.Add(pair.Value);
		}
	}
	
	/// <summary>
	/// Reads m_data directly, and every caller here passes m_data. Each value list must be at least
	/// as long as its key list, and for a repeated key the first entry wins.
	/// </summary>
	private void HandleDidLoad(UserData data) {
		// The dictionaries are replaced rather than merged, so dictionary changes not yet
		// flattened by a Save are dropped.
		m_buildings = new Dictionary<string, BuildingType>();
		for(int i=0;i<m_data.buildingKeys.Count;i++) {
			
			if(!m_buildings.ContainsKey(m_data.buildingKeys[i]))
				m_buildings.Add(m_data.buildingKeys[i],(BuildingType)m_data.buildingValues[i]);
		}
		
		m_neighborhoods = new Dictionary<string, bool>();
		for(int i=0;i<m_data.neighborhoodKeys.Count;i++) {
			if(!m_neighborhoods.ContainsKey(m_data.neighborhoodKeys[i]))
				m_neighborhoods.Add(m_data.neighborhoodKeys[i],m_data.neighborhoodValues[i]);
		}
		
		m_minifigs = new Dictionary<string, bool>();
		for(int i=0;i<m_data.minifigKeys.Count;i++) {
			if(!m_minifigs.ContainsKey(m_data.minifigKeys[i]))
				m_minifigs.Add(m_data.minifigKeys[i],m_data.minifigValues[i]);
		}
		
		m_promos = new Dictionary<string, bool>();
		for(int i=0;i<m_data.promoKeys.Count;i++) {
			if(!m_promos.ContainsKey(m_data.promoKeys[i]))
				m_promos.Add(m_data.promoKeys[i],m_data.promoValues[i]);
		}
	}
	

	#endregion
}

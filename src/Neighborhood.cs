/*
 * Drives one city district through its locked and unlocked states. Awake gathers the building lots
 * under the active root, gives each an id and subscribes to their changes so per-type building
 * counts stay current. Start restores the unlocked state from the inspector flag or the saved user
 * data. Purchase asks NeighborhoodController to charge the price. Unlock switches the roots, then
 * turns on lots, traffic, events, agents, vehicle parts and jobs according to the flags it is
 * given. A static lookup caches every scene instance by neighborhoodId.
 */
using UnityEngine;
using System.Collections.Generic;

public class Neighborhood : MonoBehaviour
{
	/// <summary>
	/// Bit flags passed to Unlock, which checks each bit on its own, so values combine with the |
	/// operator.
	/// </summary>
	public enum UnlockType
	{
		Lots		= 1 << 0,
		Roads		= 1 << 1,
		Events		= 1 << 2,
		Agents		= 1 << 3,
		Parts		= 1 << 4,
		Jobs		= 1 << 5,
		/// <summary>
		/// An alias, not a separate bit: Missions equals Parts (16), so unlocking Missions only
		/// turns on vehicle-part spawns.
		/// </summary>
		Missions	= Parts,
		/// <summary>
		/// Roads, Events and Agents make 2 | 4 | 8 = 14, which leaves lots, parts and jobs
		/// untouched.
		/// </summary>
		Visual		= Roads | Events | Agents,
		All			= Lots | Roads | Events | Agents | Parts | Jobs,
	}
	
	public GameObject activeRoot;
	public GameObject lockedRoot;
	public string neighborhoodId;
	public Road[] roads;
	public CityEventSpawn[] events;
	public bool unlocked;
	public int nbMinifigs = 20;
	public int nbVehicles = 10;

	/// <summary>
	/// Keyed by the generated lot id, such as "A_1", and filled only in Awake.
	/// </summary>
	private Dictionary<string, BuildingLot> m_buildingLots = new Dictionary<string, BuildingLot>();
	/// <summary>
	/// Indexed by the integer value of BuildingType, with one slot per enum member.
	/// </summary>
	private int[] m_buildingCounts = new int[System.Enum.GetValues(typeof(BuildingType)).Length];
	private UIButtonMessage m_message;
	private UINeighborhood m_ui;
	private bool m_spawned;
	private static Dictionary<string, Neighborhood> s_neighborhoods = null;
	private UnlockType m_unlockType = UnlockType.All;

	public UnlockType unlockType
	{
		get
		{
			return m_unlockType;
		}
		set
		{
			m_unlockType = value;
		}
	}

	void Awake()
	{
		m_ui = gameObject.GetComponentInChildren<UINeighborhood>();
		
		// When several clickable button messages exist, the loop keeps the last one, and its click
		// then calls Purchase on this object.
		UIButtonMessage[] messages = gameObject.GetComponentsInChildren<UIButtonMessage>();
		foreach (UIButtonMessage message in messages)
		{
			if (message.trigger == UIButtonMessage.Trigger.OnClick)
			{
				m_message = message;
				m_message.target = gameObject;
				m_message.functionName = "Purchase";
			}
		}
		
		m_buildingLots = new Dictionary<string, BuildingLot>();
		m_buildingCounts = new int[System.Enum.GetValues(typeof(BuildingType)).Length];
		
		// Unity's GetComponentsInChildren skips inactive objects by default, so the root is shown
		// briefly to find lots under a hidden root and is then put back the way it was.
		bool wasActiveRoot = activeRoot.activeInHierarchy;
		activeRoot.SetActive(true);
		BuildingLot[] lotsFound =  gameObject.GetComponentsInChildren<BuildingLot>();
		for (int lotCounter=0; lotCounter<lotsFound.Length; lotCounter++)
		{
			BuildingLot lot = lotsFound[lotCounter];
			// Ids follow the order of discovery and start at 1, so with neighborhoodId "A" the
			// lots become "A_1", "A_2" and so on. They stay unique within one neighborhood.
			lot.id = neighborhoodId + "_" + (lotCounter + 1);
			m_buildingLots.Add(lot.id, lot);
			lot.onChange += HandleBuildingLotChanged;
		}
		activeRoot.SetActive(wasActiveRoot);
	}
	
	void OnDestroy()
	{
		// Removes the handlers that Awake attached, so lots that outlive this object no longer
		// call into it.
		foreach (BuildingLot lot in m_buildingLots.Values)
		{
			lot.onChange -= HandleBuildingLotChanged;
		}
	}
	
	void Start()
	{
		// Check both in case a save was wiped but all neighborhoods were unlocked
		unlocked = unlocked || SingletonBehaviour<User>.instance.GetNeighborhoodUnlocked(neighborhoodId);
		if (unlocked)
		{
			Unlock(UnlockType.All);
			// Tells any component on this object that has a DispatchJobs method to act now.
			// Purchase sends the same message.
			gameObject.SendMessage("DispatchJobs", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			activeRoot.SetActive(false);
			if (lockedRoot != null)
			{
				lockedRoot.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Returns null for an id that no lot in this neighborhood carries.
	/// </summary>
	public BuildingLot GetBuildingLot(string id)
	{
		if (m_buildingLots.ContainsKey(id))
		{
			return m_buildingLots[id];
		}
		return null;
	}
	
	/// <summary>
	/// The unlock, the sound and the analytics event happen only after NeighborhoodController has
	/// taken the studs. A failed payment only broadcasts UI_NoStud.
	/// </summary>
	public void Purchase()
	{
		bool success = SingletonBehaviour<NeighborhoodController>.instance.PurchaseNeighborhood(neighborhoodId);
		if (success)
		{
			Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.PurchaseNeighborhood, neighborhoodId, MessengerMode.DONT_REQUIRE_LISTENER);
			Unlock(UnlockType.All);
			gameObject.SendMessage("DispatchJobs", SendMessageOptions.DontRequireReceiver);
			var eventValues = new Dictionary<string, string>();
			eventValues["category"] = "Neighborhoods";
			eventValues["action"] = "Unlocked";
			eventValues["label"] = neighborhoodId;
			SingletonBehaviour<AnalyticsManager>.instance.LogEvent(eventValues);
		}
		else
		{
			Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
	
	public void Unlock(UnlockType type)
	{
		// Must be set before UnlockRoads, which passes this field as every traffic and pedestrian
		// flag.
		unlocked = true;
		if (lockedRoot != null)
		{
			lockedRoot.SetActive(false);
		}
		if (activeRoot != null)
		{
			activeRoot.SetActive(true);
		}
		// Runs for every call, so a type without the Lots bit actively disables the lots and still
		// sends them Init.
		SetLotsEnabled((type & UnlockType.Lots) != 0);
		if ((type & UnlockType.Roads) != 0)
		{
			UnlockRoads();
		}
		if ((type & UnlockType.Events) != 0)
		{
			UnlockEvents();
		}
		if ((type & UnlockType.Agents) != 0)
		{
			UnlockAgents();
		}
		if ((type & UnlockType.Parts) != 0)
		{
			UnlockParts();
		}
		if ((type & UnlockType.Jobs) != 0)
		{
			UnlockJobs();
		}
		
		SetUIEnabled(false);
		
		// Record that we unlocked this neighborhood
		SingletonBehaviour<User>.instance.SetNeighborhoodUnlocked(neighborhoodId, true);
		SingletonBehaviour<User>.instance.Save();
	}
	
	private void SetLotsEnabled(bool flag)
	{
		foreach (BuildingLot lot in m_buildingLots.Values)
		{
			lot.enabled = flag;
			lot.SendMessage("Init");
		}
	}
	
	private void UnlockRoads()
	{
		foreach (Road road in roads)
		{
			road.SetTrafficEnabled(unlocked, unlocked, unlocked, unlocked);
			road.SetPedestriansEnabled(unlocked, unlocked, unlocked, unlocked);
		}
	}
	
	private void UnlockEvents()
	{
		if (events.Length > 0)
		{
			SingletonBehaviour<CityEventController>.instance.AddSpawns(events);
		}
	}
	
	private void UnlockAgents()
	{
		StartCoroutine("WaitAndSpawnAgents");
	}
	
	private void UnlockParts()
	{
		VehiclePartSpawn[] vehiclePartSpawns = gameObject.GetComponentsInChildren<VehiclePartSpawn>();
		
		if (vehiclePartSpawns.Length > 0)
		{
			VehiclePartDispatcher vPartDispatcher = FindObjectOfType(typeof(VehiclePartDispatcher)) as VehiclePartDispatcher;
			if (vPartDispatcher)
			{
				vPartDispatcher.AddSpawns(vehiclePartSpawns);
			}
		}
	}
	
	private void UnlockJobs()
	{
		gameObject.GetComponent<JobDispatcher>().RegisterJobs();
	}
	
	/// <summary>
	/// Ignores which lot changed and recounts every lot from scratch. For example, two Park lots
	/// and one empty lot give counts[Park] = 2, and lots of type None are not counted.
	/// </summary>
	public void HandleBuildingLotChanged(BuildingLot lot)
	{
		m_buildingCounts = new int[System.Enum.GetValues(typeof(BuildingType)).Length];
		foreach (BuildingLot building in m_buildingLots.Values)
		{
			if (building.buildingType != BuildingType.None)
			{
				m_buildingCounts[(int)building.buildingType]++;
			}
		}
	}
	
	public int GetBuildingCountForType(BuildingType type)
	{
		// Reads the cache, which stays all zeros until the first lot change event arrives.
		return m_buildingCounts[(int)type];
	}
	
	private System.Collections.IEnumerator WaitAndSpawnAgents()
	{
		if (m_spawned)
		{
			yield break;
		}
		
		// Set before the wait, so a second Unlock that starts another coroutine during the delay
		// also returns at once, and agents spawn only once.
		m_spawned = true;
		
		// wait a frame to let roads setup
		yield return 2;
		
		AgentFactory factory = SingletonBehaviour<AgentFactory>.instance;
		factory.SpawnUnlockedVehicles(nbVehicles, Vehicle.Type.Land, roads);
		factory.SpawnPedestrians(nbMinifigs, roads);
	}
	
	public void SetUIEnabled(bool b)
	{
		if (null != m_ui)
		{
			m_ui.gameObject.SetActive(b);
		}
	}
	
	/// <summary>
	/// Rebuilds the cache when it is empty or when any cached entry is a destroyed object, which
	/// Unity compares equal to null. Two scene instances with the same neighborhoodId make Add
	/// throw. An unknown id returns null.
	/// </summary>
	public static Neighborhood GetById(string id)
	{
		if (null == s_neighborhoods || new List<Neighborhood>(s_neighborhoods.Values).Exists(n => n == null))
		{
			s_neighborhoods = new Dictionary<string, Neighborhood>();
			foreach (Neighborhood n in FindObjectsOfType(typeof(Neighborhood)))
			{
				s_neighborhoods.Add(n.neighborhoodId, n);
			}
		}
		if (s_neighborhoods.ContainsKey(id))
		{
			return s_neighborhoods[id];
		}
		return null;
	}
	
	public static Neighborhood[] GetAll()
	{
		return FindObjectsOfType(typeof(Neighborhood)) as Neighborhood[];
	}
	
	void OnDrawGizmosSelected()
	{
		if (roads != null)
		{
			for (int i = 0; i < roads.Length; i++)
			{
				if (null != roads[i])
				{
					// In the editor, marks each assigned road with a half-transparent red slab of
					// 6 by 0.1 by 6 units, drawn 0.5 units above it.
					Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
					Gizmos.DrawCube(roads[i].transform.position + new Vector3(0,0.5f,0), new Vector3(6,0.1f,6));
				}
			}
		}
	}
	
}

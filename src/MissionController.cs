/*
 * Keeps the mission system: definitions loaded from XML, plus lists of available, active and
 * completed missions. Each frame, while fewer than maxMission are active, it dispatches a random
 * available mission whose minigames and buildings are unlocked. Progress comes from minigame wins
 * and from building counts across neighborhoods. A finished mission moves to the completed list,
 * "CompleteMission" is broadcast and the user is saved. The lists are persisted through the User
 * save, load and purge events.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class MissionController : IndestructibleSingletonBehaviour<MissionController> 
{
	
	public TextAsset asset;
	

	/// <summary>
	/// Refreshed from Neighborhood.GetAll on each call to UpdateBuildingsForNeighborhood.
	/// </summary>
	private Neighborhood[] m_neighborhoods = null;
	
	//max mission activated
	public int maxMission = 3;
	
	//Dictionary of the default mission
	private Dictionary<string, MissionData > missionList = new Dictionary<string, MissionData>(); 
	
	//mission actived
	private List < MissionData > missions = new List < MissionData >(); 
	
	//mission disponible
	private List <MissionData> available = new List <MissionData >(); 
	
	//mission terminé
	private List <MissionData> completed = new List <MissionData >(); 
	
	protected override void Awake()
	{
		base.Awake();
        if (isSelfDestructing) return; // we're about to get destroyed so skip this     
		
		// Each subscription is undone in OnDestroy.
		User.onWillSave += HandleUserWillSave;
		User.onDidLoad += HandleUserDidLoad;
		User.onPurge += HandleUserPurge;
		
		Messenger<JobType, bool>.AddListener("CompleteMinigame", OnCompleteMinigame);
		
		if(GameController.isLite())
		{
			asset = Resources.Load("GameData/Missions_lite", typeof(TextAsset)) as TextAsset; 
		}
		
		// Reached when this is not a lite build and no asset was assigned, or when the lite file
		// failed to load.
		if(null == asset)
		{
			//load mission from the xml file
			asset = Resources.Load("GameData/Missions", typeof(TextAsset)) as TextAsset; 
		}
		
		//load the default mission
		SetDefaultMissions(MissionsLoader.Load(asset));
	}
	
	protected override void OnDestroy()
	{
		User.onWillSave -= HandleUserWillSave;
		User.onDidLoad -= HandleUserDidLoad;
		User.onPurge -= HandleUserPurge;
		
		Messenger<JobType, bool>.RemoveListener("CompleteMinigame", OnCompleteMinigame);
		
		base.OnDestroy();
	}

	void Update()
	{
		//if the mission less than max mission, in the city (whose neighborhoods tell which jobs are open)
		if(missions.Count < maxMission && null != SingletonBehaviour<NeighborhoodController>.instance)
		{
			MissionData mission = DispatchRandom();
			
			if(mission != null)
			{
				SingletonBehaviour<User>.instance.Save();
			}
		}
	}
	
	//return a completed mission by it\s id
	public MissionData GetCompletedMission(string id)
	{
		foreach(MissionData m in completed)
		{
			if(m.id == id)
			{
				return m;
			}
		}
		return null;
	}
	
	private void HandleUserWillSave( UserData data )
	{
		// These are the same list objects, so later changes to them are what the next save writes.
		data.missions = missions;
		data.completed = completed;
	}
	
	private void HandleUserDidLoad( UserData data )
	{
		if(null != data.missions)
		{
			missions = data.missions;
			
			// Minifig and studs are taken from the current definition rather than from the save.
			for(int i = 0; i < missions.Count; ++i)
			{
				if( missionList.ContainsKey(missions[i].id))
				{
					missions[i].minifig = missionList[missions[i].id].minifig;
					missions[i].studs = missionList[missions[i].id].studs;
				}
				missions[i].Update();
			}
		}
		
		completed = data.completed;
		// Drops definitions that are already active or completed, so they are not dispatched
		// twice. With available A, B, C, B active and C completed, only A remains.
		available.RemoveAll(m => GetActiveMission(m.id) != null || GetCompletedMission(m.id) != null);
	}
	
	private void HandleUserPurge( UserData data )
	{
		missions = new List< MissionData >();
		completed = new List< MissionData >();
		available = new List< MissionData >();
		// missionList has to be emptied before reloading, because AddMission skips ids it already
		// holds.
		missionList = new Dictionary<string, MissionData>();
		if (asset != null)
		{
			SetDefaultMissions(MissionsLoader.Load(asset));
		}
		else
		{
			Debug.LogWarning("Mission TextAsset is missing ?");
		}
	}
	
	//if mission does not exist yet add mission on the available list
	public void AddMission(MissionData data)
	{
		if( !missionList.ContainsKey(data.id))
		{
			// The dictionary keeps an untouched clone as the reference totals. The instance itself
			// goes to available and is later decremented by progress.
			missionList.Add( data.id, data.Clone());		
			available.Add(data);		
		}
	}

	//Remove mission from the active and completed lists
	public void RemoveMission( string id )
	{
		// Only the first match in each list is removed; available and the definitions are left
		// alone.
		for(int i = 0; i < missions.Count; ++i)
		{
		
			if(missions[i].id == id )
			{
				missions.RemoveAt(i);
				break;
			}
		}
		
		for(int j = 0; j < completed.Count; ++j )
		{
			if(completed[j].id == id) 
			{
				completed.RemoveAt(j);
				break;
			}	
		}	
	}
	
	/// <summary>
	/// The parameter hides the field of the same name, so the loop walks the freshly loaded list.
	/// </summary>
	private void SetDefaultMissions(List<MissionData> missions)
	{
		for (int i = 0; i < missions.Count; ++i)
		{
			AddMission(missions[i]);
		}
	}
	
	public void UpdateBuildingsForNeighborhood()
	{
		m_neighborhoods = Neighborhood.GetAll();
		
		List<MissionData> completeMission = new List<MissionData>();
		
		foreach (MissionData data in missions)
		{
			MissionData original = GetDefaultMission(data.id);
			if (original != null)
			{
				foreach (BuildingType building in System.Enum.GetValues(typeof(BuildingType)))
				{
					int count = 0;
					for (int i = 0; i < m_neighborhoods.Length; i++)
					{
						count += m_neighborhoods[i].GetBuildingCountForType(building);
					}
					// Remaining equals required minus what is built in every neighborhood, with a
					// floor of 0. Required 2 and built 1+2 gives max(-1, 0) = 0.
					data.buildings[((int)building)] = Mathf.Max(original.buildings[((int)building)] - count, 0);
				}
				
				if (data.IsComplete())
				{
					completeMission.Add(data);
				}
			}
		}
		
		// Missions are completed after the loop, because CompleteMission removes from missions and
		// changing a list during foreach throws.
		foreach(MissionData mission in completeMission)
		{
			CompleteMission(mission);
		}
	}
	
	void OnCompleteMinigame(JobType type, bool win)
	{
		if (win)
		{
			List<MissionData> completeMission = new List<MissionData>();
			
			foreach (MissionData mission in missions)
			{
				// The length check guards the index. The counter for that job drops by one in
				// every active mission, never below 0; 1 becomes 0 and IsComplete may then hold.
				if (mission.minigames.Length > type.ToIndex())
				{
					mission.minigames[type.ToIndex()] = Mathf.Max(mission.minigames[type.ToIndex()]-1, 0);
				}
				
				if (mission.IsComplete())
				{
					completeMission.Add(mission);
				}
			}
			
			foreach(MissionData mission in completeMission)
			{
				CompleteMission(mission);
			}			
		}
	}
	
	public MissionData DispatchRandom()
	{
		MissionData mission = GetRandomAvailableMission();
		Dispatch(mission);
		
		return mission;
	}
	
	public MissionData DispatchById(string id)
	{
		MissionData mission = GetAvailableMission(id);
		Dispatch(mission);
		
		return mission;
	}
	
	public void Dispatch(MissionData data)
	{
		// Null and already-active missions are ignored. The broadcast lets map icons be created
		// for the new mission.
		if(data != null && !missions.Contains(data))
		{
			missions.Add(data);
			available.Remove(data);
			
			Messenger<MissionData>.Broadcast("CreateMission", data, MessengerMode.DONT_REQUIRE_LISTENER);
			
			// Once the pool is empty, completed missions are recycled back into available, so
			// missions repeat, each dealt again from its definition.
			if (available.Count <= 0)
			{
				available.AddRange(completed.ConvertAll(m => GetDefaultMission(m.id).Clone()));
				completed.Clear();
			}
		}
	}
	
	public void CompleteMission(MissionData data)
	{
		// The same instance moves to completed and keeps its progress values until Dispatch
		// recycles a fresh clone.
		missions.Remove(data);
		completed.Add(data);
		
		Messenger<string>.Broadcast("CompleteMission", data.id, MessengerMode.DONT_REQUIRE_LISTENER);
		SingletonBehaviour<User>.instance.Save();
	}
	
	private MissionData GetRandomAvailableMission()
	{
		if (available.Count == 0)
		{
			return null;
		}

		List<int> indexes = new List<int>();
		for (int i = 0; i < available.Count; i++)
		{
			indexes.Add(i);
		}
		// A shuffled index list tries every available mission once, in random order, and the first
		// fully unlocked one wins.
		indexes.Shuffle();
		
		for (int index = 0; index < available.Count; index++)
		{
			bool allUnlocked = true;
			MissionData mission = available[indexes[index]];
		
			//test if minigame exist or if the minigame is unlock
			for (int m = 0; m < mission.minigames.Length && allUnlocked; m++)
			{
				if (mission.minigames[m] > 0)
				{
					// JobType is used as bit flags, so slot m maps to the value 1 << m; slot 2
					// gives 4.
					JobType jobType = (JobType)(1 << m);
					if (!SingletonBehaviour<NeighborhoodController>.instance.IsJobTypeAvailable(jobType))
					{
						allUnlocked = false;
					}
				}
			}
			
			//test if building exist or if the building is unlock
			for (int b = 0; b < System.Enum.GetValues(typeof(BuildingType)).Length && allUnlocked; b++ )
			{
				if (mission.buildings[b] > 0)
				{
					BuildingType buildingType = (BuildingType)b;
					if (!SingletonBehaviour<BuildingController>.instance.IsBuildingAvailable(buildingType))
					{
						allUnlocked = false;
					}
				}
			}
			
			if (allUnlocked)
			{
				return mission;
			}
		}	
		
		return null;
	}
	
	//return a default mission
	public MissionData GetDefaultMission(string id)
	{
		if( missionList.ContainsKey(id))
		{
			return missionList[id];
		}
		
		return null;
	}
	
	//return an active mission
	public MissionData GetActiveMission(string id)
	{
		foreach(MissionData m in missions)
		{
			if( m.id == id )
			{
				return m;
			}
		}
		
		return null;
	}
	
	public List <MissionData> GetActiveMissions()
	{
		// This returns the live list, so callers that change it change the controller's state.
		return missions;
	}
	
	public MissionData GetAvailableMission(string id)
	{
		foreach(MissionData m in available)
		{
			if(m.id == id)
			{
				return m;
			}
		}
		return null;
	}
}

/*
 * Places a map icon for each active mission on a MissionSpawn, one mission per neighborhood.
 * Spawns move from m_open to m_closed when they get an icon and move back when that mission
 * completes. New missions arrive through "CreateMission", clicks on an icon open a menu through
 * "CreateMissionMenu", and "CompleteMission" removes the icon and pays the reward. After a load,
 * completed missions that were not yet rewarded are paid.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//Creator of icon on the map the each mission
public class UIMissionController : MonoBehaviour
{
    //mison on the map
	public GameObject prefabIcon;
	
	
    public GameObject prefabUI;
	
	//popup of a completed mission's reward
	public GameObject prefabReward;
	
    /// <summary>
    /// A spawn is in one of these two lists and moves between them as icons appear and disappear.
    /// </summary>
    private List<MissionSpawn> m_open = new List<MissionSpawn>();
    private List<MissionSpawn> m_closed = new List<MissionSpawn>();
	
	
    /// <summary>
    /// Missions that currently have an icon, looked up by neighborhoodId.
    /// </summary>
    private List<MissionData> m_mission = new List<MissionData>();

    void Awake()
    {
		//event of mission system
        Messenger<MissionData>.AddListener("CreateMission", OnCreateMission);
        Messenger<string>.AddListener("CreateMissionMenu", OnCreateMissionMenu);
        Messenger<string>.AddListener("CompleteMission", OnCompleteMission);
        User.onDidLoad += HandleUserDidLoad;

		m_open.AddRange(FindObjectsOfType(typeof(MissionSpawn)) as MissionSpawn[]);
		
		// The random order is kept for the life of the map.
		m_open.Shuffle();
    }

    void Start()
    {
       SpawnActiveMissions();
    }
	
	//mission with progress: those that have a neighborhood first, so that no other takes it
    void SpawnActiveMissions()
    {
        List<MissionData> missions = SingletonBehaviour<MissionController>.instance.GetActiveMissions();
        // Since false sorts before true, missions that already have a neighborhoodId come first.
        foreach (MissionData mission in missions.OrderBy(m => string.IsNullOrEmpty(m.neighborhoodId)))
        {
            CreateMissionIcon(mission);           
        }
    }
	
    void OnDestroy()
    {
        Messenger<MissionData>.RemoveListener("CreateMission", OnCreateMission);
        Messenger<string>.RemoveListener("CreateMissionMenu", OnCreateMissionMenu);
        Messenger<string>.RemoveListener("CompleteMission", OnCompleteMission);
        User.onDidLoad -= HandleUserDidLoad;
    }

    // A mission completed away from the city (in a minigame) is rewarded when the city loads.
    void HandleUserDidLoad(UserData data)
    {
        foreach (MissionData mission in data.completed)
        {
            Reward(mission);
        }
    }

    // The completed mission's icon goes, which opens its spawn to the next mission.
    void OnCompleteMission(string id)
    {
        MissionData data = SingletonBehaviour<MissionController>.instance.GetCompletedMission(id);
        // Remove returns false when this map shows no icon for the mission. The icon steps are
        // then skipped, but the reward is still paid.
        if (m_mission.Remove(data))
        {
            MissionSpawn spawner = m_closed.Find(s => s.neighborhoodId == data.neighborhoodId);
            Destroy(spawner.GetComponentInChildren<ShowMissionProgressOnClick>().gameObject);
            m_closed.Remove(spawner);
            m_open.Add(spawner);
        }
        Reward(data);
    }

    // Paid once: the minifig when it exists and is still locked (as the mission menu shows it), else the studs.
    private void Reward(MissionData data)
    {
        // The flag is set before Save, so a mission that was paid stays paid after a reload.
        if (data.rewarded)
        {
            return;
        }
        UIMissionReward reward = (Instantiate(prefabReward, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<UIMissionReward>();
        if (SingletonBehaviour<MinifigFactory>.instance.Exists(data.minifig) && !SingletonBehaviour<User>.instance.GetMinifigUnlocked(data.minifig))
        {
            reward.CreateMinifig(data.minifig);
            SingletonBehaviour<User>.instance.SetMinifigUnlocked(data.minifig, true);
        }
        else
        {
            reward.CreateStuds(data.studs);
            SingletonBehaviour<User>.instance.AddStuds(data.studs);
        }
        data.rewarded = true;
        SingletonBehaviour<User>.instance.Save();
    }

    void OnCreateMission(MissionData data)
    {
        CreateMissionIcon(data);
    }

    private MissionData GetMission(string idNeighborhood)
    {
        foreach(MissionData m in m_mission)
        {
            if (m.neighborhoodId == idNeighborhood)
            {
                return m;
            }
        }
        return null;
    }

    private void CreateMissionIcon(MissionData data)
    {
        if (data == null)
        {
            return;
        }
        // A saved neighborhood is reused only while its spawn is open; if it is closed, GetSpawn
        // returns null and no icon is created.
        MissionSpawn spawner = (!string.IsNullOrEmpty(data.neighborhoodId)) ? GetSpawn(data.neighborhoodId) : GetRandomSpawn(data);               

        if (null == spawner)
        {
            return;
        }

        // Written back so that the save remembers the neighborhood and the icon returns there
        // after a reload.
        data.neighborhoodId = spawner.neighborhoodId;

        // Without a spawnPoint, the icon goes 20 units above the spawn.
        Vector3 spawnerPosition = spawner.spawnPoint ? spawner.spawnPoint.position : spawner.transform.position + new Vector3(0f, 20f, 0f);
        GameObject go = Instantiate(prefabIcon, spawnerPosition, Quaternion.identity) as GameObject;
        go.transform.parent = spawner.transform;
        // The click id is the neighborhood id, which GetMission matches when the menu opens.
        go.GetComponentInChildren<ShowMissionProgressOnClick>().id = data.neighborhoodId;

        m_mission.Add(data);
        m_open.Remove(spawner);
        m_closed.Add(spawner);
    }

    void OnCreateMissionMenu(string id)
    {
        GameObject go = Instantiate(prefabUI, Vector3.zero, Quaternion.identity) as GameObject;
        MissionData mission = GetMission(id);
        go.GetComponent<UIMission>().SetData(mission, SingletonBehaviour<MissionController>.instance.GetDefaultMission(mission.id));
    }
	
     //get a random spawn
    private MissionSpawn GetRandomSpawn(MissionData data)
    {
        //list of spawn
        List<MissionSpawn> candidates = new List<MissionSpawn>();

		//test neighborhood unlock
        for (int i = 0; i < m_open.Count; ++i)
        {
            // Each unlocked open spawn is added once per required building type, so every spawn
            // gets the same weight. With 2 required types and 3 spawns there are 6 entries, each
            // spawn twice. A mission that requires no buildings finds no spawn.
            if (m_open[i].IsUnlocked)
            {
				//contains the building unlock
                for (int j = 0; j < data.buildings.Length; j++)
                {
                    if (data.buildings[j] > 0)
                    {
                        candidates.Add(m_open[i]);
                    }
                }
            }
        }
		
		//random
        if (candidates.Count > 0)
        {
            // Shuffling and taking the first entry gives a uniform pick.
            candidates.Shuffle();
            return candidates[0];
        }
        return null;
    }

    private MissionSpawn GetSpawn(string id)
    {
        foreach( MissionSpawn spawner in m_open )
        {
            if( spawner.neighborhoodId == id )
            {
                return spawner;
            }
        }
        return null;
    }

 
}

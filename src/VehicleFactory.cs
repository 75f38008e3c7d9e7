/*
 * Holds vehicle prefabs by name and spawns instances of them. Awake indexes the prefabs and groups
 * unlocked vehicles into one list of groups per Vehicle.Type, each group being a vehicle followed
 * by its unlocked customizations. Generic prefabs also form a flat list and one-name Land groups.
 * Create instantiates by name. The batch methods either draw one random member per group or walk a
 * list in order, reshuffling it at each wrap and keeping their position between calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleFactory : SingletonBehaviour<VehicleFactory> {
	/// <summary>
	/// Prefabs Veículos com lógica;
	/// </summary>
	public GameObject[] prefabs;
	
	// Private
	private Dictionary<string, GameObject> m_vehicles = new Dictionary<string, GameObject>();
    private VehiclePartController m_vehiclePartController = null;

	/// <summary>
	/// Indexed by (int)Vehicle.Type; each inner list is one group of prefab names.
	/// </summary>
	private List<List<List<string>>> m_shuffleList = new List<List<List<string>>>();
	private List<string> m_shuffleListGeneric = new List<string>();
	/// <summary>
	/// Positions where the next batch call resumes. m_shuffleListIndex is a single position shared
	/// by the lists of every Vehicle.Type.
	/// </summary>
	private int m_shuffleListGenericIndex = 0;
	private int m_shuffleListIndex = 0;
	
	protected override void Awake() {
		base.Awake();
        m_vehiclePartController = SingletonBehaviour<VehiclePartController>.instance;
		VehicleCategory[] categories =  m_vehiclePartController.GetVehicleCategories();
		if(prefabs != null) {
            // One group list per Vehicle.Type value, so m_shuffleList[(int)type] exists for every
            // type.
            for (int x = 0; x < System.Enum.GetValues(typeof(Vehicle.Type)).Length; x++) {
                m_shuffleList.Add(new List<List<string>>());
            }
            
			// Prefab names are the lookup keys, so two prefabs with one name make Dictionary.Add
			// throw.
			for(int i = 0; i < prefabs.Length; i++) {
				m_vehicles.Add(prefabs[i].name, prefabs[i]);
				if (m_vehiclePartController.IsGeneric(prefabs[i].name)) {
					m_shuffleListGeneric.Add(prefabs[i].name);
				}
			}
			
			foreach(VehicleCategory category in categories){
				foreach(VehicleData data in category.vehicles){
					// Check if is unlocked
					if(m_vehicles.ContainsKey(data.name) && m_vehiclePartController.IsUnlocked(data.name)){
                        // A prefab without a Vehicle component counts as Land. Extra has no case,
                        // so Extra vehicles join no group.
                        Vehicle.Type type = Vehicle.Type.Land;
						Vehicle v = m_vehicles[data.name].GetComponent<Vehicle>();
						if(null != v) {
                            type = v.type;
						}
                        switch (type) {
                            case Vehicle.Type.Land: m_shuffleList[(int)Vehicle.Type.Land].Add(SetVehicles(data)); break;
                            case Vehicle.Type.Fly: m_shuffleList[(int)Vehicle.Type.Fly].Add(SetVehicles(data)); break;
                            case Vehicle.Type.Water: m_shuffleList[(int)Vehicle.Type.Water].Add(SetVehicles(data)); break;
                        }
					}
				}
                // Promotional vehicles are grouped exactly like regular ones.
                foreach(VehicleData data in category.promotions) {
					// Check if is unlocked
					if(m_vehicles.ContainsKey(data.name) && m_vehiclePartController.IsUnlocked(data.name)){
                        Vehicle.Type type = Vehicle.Type.Land;
						Vehicle v = m_vehicles[data.name].GetComponent<Vehicle>();
						if(null != v) {
                            type = v.type;
						}
                        switch (type) {
                            case Vehicle.Type.Land: m_shuffleList[(int)Vehicle.Type.Land].Add(SetVehicles(data)); break;
                            case Vehicle.Type.Fly: m_shuffleList[(int)Vehicle.Type.Fly].Add(SetVehicles(data)); break;
                            case Vehicle.Type.Water: m_shuffleList[(int)Vehicle.Type.Water].Add(SetVehicles(data)); break;
                        }
					}
				}
			}
			// Each generic prefab becomes its own one-name Land group, whether or not it is
			// unlocked.
			for (int i = 0; i < m_shuffleListGeneric.Count; i++) {
				List<string> vehicles = new List<string>();
				vehicles.Add(m_shuffleListGeneric[i]);
				m_shuffleList[(int)Vehicle.Type.Land].Add(vehicles);
			}
		}else{
			m_vehicles = null;
			m_shuffleList = null;
			m_shuffleListGeneric = null;
		}
		// The array is cleared after indexing; m_vehicles keeps the prefab references.
		prefabs = null;
	}
	
	/// <summary>
	/// The group lists the vehicle first, then, in customs order, each customization that has a
	/// prefab and is unlocked.
	/// </summary>
	private List<string> SetVehicles(VehicleData vehicle) {
		List<string> vehicles = new List<string>();
		
		vehicles.Add(vehicle.name);
		foreach( VehicleCustom sub in vehicle.customs){
			if( m_vehicles.ContainsKey(sub.name) && m_vehiclePartController.IsUnlocked(sub.name)){
				vehicles.Add(sub.name);
			}
		}
		return vehicles;
	}
	
	/// <summary>
	/// With driver false, the direct children named driver and pilot are destroyed. An unknown name
	/// logs an error and returns null, which every batch method here leaves out of its result.
	/// </summary>
	public GameObject Create(string _name, bool driver = true) {
		if(m_vehicles.ContainsKey(_name)) {
			GameObject obj = Instantiate(m_vehicles[_name]) as GameObject;
			if(!driver){
				Transform child = obj.transform.FindChild("driver");
					if(null != child){
						Destroy(child.gameObject);
					}
				child = obj.transform.FindChild("pilot");
					if(null != child){
						Destroy(child.gameObject);
					}
			}
			
			// remove on build from name, it is prevent a misunderstanding for ItemProps Instances on GarageController
			obj.name = _name;
			return obj;
		}
		
		Debug.LogError("VehicleFactory: Missing vehicle '"+_name+"'");
		return null;
	}

	/// <summary>
	/// Draws one random member from every group of the type, as CreateRandom(type) also does.
	/// </summary>
	public GameObject[] CreateEachUnlockedVehicleOneTime(Vehicle.Type type, bool driver = true) {
		return CreateEachVehicle(m_shuffleList[(int)type], driver);
	}
	
	public GameObject[] CreateRandom(Vehicle.Type type, bool driver = true) {
		return CreateEachVehicle(m_shuffleList[(int)type], driver);
	}
	
	/// <summary>
	/// Walks the type's groups from the shared position, creating every member of each group it
	/// reaches.
	/// </summary>
	public GameObject[] CreateRandom(int count, Vehicle.Type type, bool driver = true) {
		return CreateFromShuffleList(count, ref m_shuffleListIndex, m_shuffleList[(int)type], driver);
	}
	
	public GameObject[] CreateGenericRandom(int count, bool driver = true) {
		return CreateFromShuffleList(count, ref m_shuffleListGenericIndex, m_shuffleListGeneric, driver);
	}

	/// <summary>
	/// count drops by one for each name tried, failed Creates included, so the result can hold
	/// fewer objects. At the end of the list the position returns to 0 and the group order is
	/// reshuffled. Example: with three one-name groups, index 2 and count 2, it creates group 2,
	/// reshuffles, creates the new group 0 and leaves index at 1. An empty list returns an empty
	/// array at once.
	/// </summary>
	private GameObject[] CreateFromShuffleList(int count, ref int index, List<List<string>> list, bool driver) {
		if (list.Count <= 0) {
			return new GameObject[0];
		}
		List<GameObject> objects = new List<GameObject>();
		while (count > 0) {
			while (index < list.Count && count > 0) {
				for (int i = 0; i < list[index].Count; i++) {
					GameObject obj = Create(list[index][i], driver);
					if (null != obj) {
						objects.Add(obj);
					}
					--count;
				}
				++index;
			}
			index = 0;
			
			// shuffle list
			list.Shuffle<List<string>>();
		}
		return objects.ToArray();
	}

	/// <summary>
	/// Walks the flat generic list in the same way, one name per step, and reshuffles that list in
	/// place at each wrap.
	/// </summary>
	private GameObject[] CreateFromShuffleList(int count, ref int index, List<string> list, bool driver) {
		if (list.Count <= 0) {
			return new GameObject[0];
		}
		List<GameObject> objects = new List<GameObject>();
		while (count > 0) {
			while (index < list.Count && count > 0) {
				GameObject obj = Create(list[index], driver);
				if (null != obj) {
					objects.Add(obj);
				}
				--count;
				++index;
			}
			index = 0;
			
			// shuffle list
			list.Shuffle<string>();
		}
		return objects.ToArray();
	}

	/// <summary>
	/// Random.Range with integer bounds excludes the upper bound, so any index from 0 to Count-1
	/// can be picked. A generic pick is skipped rather than redrawn, so the generic one-name groups
	/// never yield an object here.
	/// </summary>
	private GameObject[] CreateEachVehicle(List<List<string>> list, bool driver) {
		if (list.Count <= 0) {
			return new GameObject[0];
		}
		List<GameObject> objects = new List<GameObject>();
		for(int i =0; i < list.Count; i++){
			var index = Random.Range(0, list[i].Count); // pega um veiculo aleatório da lista.

            if (!m_vehiclePartController.IsGeneric(list[i][index])) {
				GameObject obj = Create(list[i][index], driver);
				if (null != obj) {
					objects.Add(obj);
				}
			}
		}
		return objects.ToArray();
	}

    /// <summary>
    /// Returns prefab references, not instances. It includes each unlocked vehicle and promotion
    /// that has an ItemProp, plus those entries' unlocked customizations that have a prefab and an
    /// ItemProp. Unlocked state comes from the data's unlocked flag rather than IsUnlocked.
    /// </summary>
    public List<GameObject> GetVehicleDecorationReferences() {
        List<GameObject> vehiclesReferences = new List<GameObject>();
        VehicleCategory[] categories = SingletonBehaviour<VehiclePartController>.instance.GetVehicleCategories();
        for (int i = 0; i < categories.Length; i++) {
            if (categories[i] == null) continue;

            for (int j = 0; j < categories[i].vehicles.Count; j++) {
                VehicleData data = categories[i].vehicles[j];
                if (!m_vehicles.ContainsKey(data.name)) {
                    Debug.LogWarning("could not find vehicle " + data.name);
                    continue;
                }
                if (data.unlocked) {
                    if (null != m_vehicles[data.name].GetComponent<ItemProp>()) {
                        vehiclesReferences.Add(m_vehicles[data.name]);
                    }
                    for (int k = 0; k < data.customs.Count; k++) {
                        // A variant name without a prefab is passed over, as the vehicle names are.
                        if (data.customs[k].unlocked && m_vehicles.ContainsKey(data.customs[k].name) && null != m_vehicles[data.customs[k].name].GetComponent<ItemProp>()) {
                            vehiclesReferences.Add(m_vehicles[data.customs[k].name]);
                        }
                    }
                }
            }
            for (int ii = 0; ii < categories[i].promotions.Count; ii++) {
                VehicleData data = categories[i].promotions[ii];
                if (!m_vehicles.ContainsKey(data.name)) {
                    Debug.LogWarning("could not find vehicle " + data.name);
                    continue;
                }
                if (data.unlocked) {
                    if (null != m_vehicles[data.name].GetComponent<ItemProp>()) {
                        vehiclesReferences.Add(m_vehicles[data.name]);
                    }
                    for (int jj = 0; jj < data.customs.Count; jj++) {
                        if (data.customs[jj].unlocked && m_vehicles.ContainsKey(data.customs[jj].name) && null != m_vehicles[data.customs[jj].name].GetComponent<ItemProp>()) {
                            vehiclesReferences.Add(m_vehicles[data.customs[jj].name]);
                        }
                    }
                }
            }
        }
        // Generic prefabs come last and are added whether or not they carry an ItemProp.
        for (int i = 0; i < m_shuffleListGeneric.Count; i++) {
            vehiclesReferences.Add(m_vehicles[m_shuffleListGeneric[i]]);
        }
        return vehiclesReferences;
    }
}

/*
 * Builds one inactive copy of every vehicle, and of each of its custom variants, for each
 * category, then shows the set for the selected vehicle. Initialize fills one dictionary per
 * category, mapping a vehicle name to its main object followed by its customs. The SelectCategory
 * and SelectVehicle messages, sent by Start and by others, hide the current set and activate the
 * new one. They also apply its camera and platform settings and mark it locked or unlocked.
 * Listeners are added in Awake, ahead of Start's own broadcasts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Garage : MonoBehaviour
{
	/// <summary>
	/// Parents for the spawned objects: index 0 holds main vehicles and index j+1 the j-th custom,
	/// so it needs one more entry than the longest customs list.
	/// </summary>
	public Transform[] target;

	VehicleType m_currentCategory;
	string		m_currentVehicle;

	/// <summary>
	/// One entry per category, in the order GetVehicleCategories returns them, so a VehicleType
	/// cast to int indexes it. A null category still gets an empty dictionary, which keeps the
	/// positions aligned.
	/// </summary>
	List<Dictionary<string, List<GameObject>>>	m_objects = new List<Dictionary<string, List<GameObject>>> ();  

	public List<Dictionary<string, List<GameObject>>> objects{
		get{ return m_objects;}
	}
	public VehicleType currentCategory{
		get{return m_currentCategory;}
	}
	public string currentVehicle{
		get{ return m_currentVehicle;}
	}
	void Awake(){
		Messenger<VehicleType>.AddListener ("SelectCategory", OnSelectCategory);
		Messenger<string>.AddListener ("SelectVehicle", OnSelectVehicle);
	}
	void Initialize()
	{
		var categories = SingletonBehaviour<VehiclePartController>.instance.GetVehicleCategories ();
		for (int i = 0; i < categories.Length; i++) {
			var dic = new Dictionary<string, List<GameObject>> ();
			if(categories[i]!=null)
			{
				var vehicles = categories[i].GetCombinedVehicleList ();
				foreach (var vehicleData in vehicles) {
					var subobj = new List<GameObject>();

					var go = SingletonBehaviour<VehicleFactory>.instance.Create (vehicleData.name);
					if(go !=null)
					{
						var renderers = go.GetComponentsInChildren<MeshRenderer>();
						// Starts as a zero-size box at the object's origin, so Encapsulate grows
						// it to cover every mesh renderer plus that origin.
						var bounds = new Bounds(go.transform.position,Vector3.zero);
						for (int k = 0; k < renderers.Length; k++) {
							bounds.Encapsulate(renderers[k].bounds);
						}
								
						go.SetLayerRecursively(LayerMask.NameToLayer("Customization"));
						go.transform.parent = target[0];
						go.transform.localRotation = Quaternion.Euler(new Vector3(0,  345, 0));
						go.transform.localPosition = Vector3.zero;
						go.transform.localScale = Vector3.one;
	
						var settings	= go.AddComponent<GarageSettings>();

						if(settings)
						{
							// Objects less than 10 units deep get -1, the others 1.
							settings.distance = bounds.size.z <10 ? -1 : 1;
						}

                        go.AddComponent<VehicleLocker>();
						go.SetActive(false);

						subobj.Add(go);
					}

					for (int j = 0; j < vehicleData.customs.Count; j++) {
						var custom =  SingletonBehaviour<VehicleFactory>.instance.Create(vehicleData.customs[j].name);
						if(custom !=null)
						{
							custom.SetLayerRecursively(LayerMask.NameToLayer("Customization"));
							custom.transform.parent = target[j+1];
							custom.transform.localPosition = Vector3.zero;
							custom.transform.localRotation = Quaternion.Euler(new Vector3(0,  345, 0));
							custom.transform.localScale = Vector3.one;
							custom.AddComponent<VehicleLocker>();
							custom.SetActive(false);
							subobj.Add(custom);
						}
						else
						{
							Debug.LogError("Missing prefab " + vehicleData.customs[j].name);
						}
					}

					// Dictionary.Add throws if two vehicles in one category share a name.
					dic.Add(vehicleData.name, subobj);
				}
			}
			m_objects.Add (dic);
		}
	}

	void Start()
	{
		Initialize ();

		Messenger<GarageAudio.Audio,string>.Broadcast ("GarageAudio", GarageAudio.Audio.Music, null, MessengerMode.DONT_REQUIRE_LISTENER);
		// The category goes first because OnSelectVehicle looks the name up in the current
		// category's dictionary.
		Messenger<VehicleType>.Broadcast ("SelectCategory", SingletonBehaviour<User>.instance.garage.category);
		
		var vehicle = SingletonBehaviour<User>.instance.garage.vehicle;
		// Falls back to the category default when the user's saved vehicle is null or empty.
		if (string.IsNullOrEmpty (vehicle))
			vehicle = SingletonBehaviour<VehiclePartController>.instance.GetDefaultVehicleForCategory(m_currentCategory);

		Messenger<string>.Broadcast ("SelectVehicle", vehicle);
	}

	void OnSelectCategory(VehicleType type)
	{
		// Hides every object of the category being left before switching.
		foreach (var o in m_objects[(int)m_currentCategory]) {
			for (int k = 0; k < o.Value.Count; k++) {
				o.Value[k].gameObject.SetActive(false);
			}
		}
		m_currentCategory = type;

		var category = SingletonBehaviour<VehiclePartController>.instance.GetVehicleCategories()[(int)m_currentCategory];
		if(category !=null)
		{
			var veh =  category.GetCombinedVehicleList();
            // Only the first vehicle in the category's list is shown. An empty dictionary leaves
            // nothing shown and m_currentVehicle unchanged.
            if (m_objects[(int)type].Count > 0)
            {
                if (veh[0].unlocked)
                {
                    for (int i = 0; i < m_objects[(int)type][veh[0].name].Count; i++)
                    {
                        m_objects[(int)type][veh[0].name][i].SetActive(true);
                        // Camera and platform settings come from the set's first object.
                        // Initialize gives GarageSettings only to the main vehicle, which is added
                        // first when it exists.
                        if (i == 0)
                        {
                            var garageSettings = m_objects[(int)type][veh[0].name][i].GetComponent<GarageSettings>();
                            garageSettings.CameraSettings();
                            garageSettings.PlatformSettings();
                        }

                        m_objects[(int)type][veh[0].name][i].GetComponent<VehicleLocker>().SetUnlocked();
                    }
                }
                else
                {
                    for (int i = 0; i < m_objects[(int)type][veh[0].name].Count; i++)
                    {
                        m_objects[(int)type][veh[0].name][i].SetActive(true);
                        if (i == 0)
                        {
                            var garageSettings = m_objects[(int)type][veh[0].name][i].GetComponent<GarageSettings>();
                            garageSettings.CameraSettings();
                            garageSettings.PlatformSettings();
                        }

                        // Locked vehicles are still shown, marked with black.
                        m_objects[(int)type][veh[0].name][i].GetComponent<VehicleLocker>().SetLocked(Color.black);
                    }
                }

                m_currentVehicle = veh[0].name;
            }
		}
	}
	void OnSelectVehicle(string vehicle)
	{
        if (string.IsNullOrEmpty(vehicle)) return;

		var index = (int)m_currentCategory;

		// Hides the current set when m_currentVehicle is a key of the current category (it may be
		// unset, from another category or a name without a set).
		if(!string.IsNullOrEmpty(m_currentVehicle) && m_objects[index].ContainsKey(m_currentVehicle))
		{
			for (int i = 0; i < m_objects[index][m_currentVehicle].Count; i++) {
				m_objects[index][m_currentVehicle][i].SetActive(false);
			}
		}

		//Change to new model and set Settings
		if(m_objects[index].ContainsKey(vehicle))
		{
			// Here the unlocked state comes from VehiclePartController, whereas OnSelectCategory
			// reads the list entry's unlocked flag.
			if(SingletonBehaviour<VehiclePartController>.instance.IsUnlocked(vehicle))
			{
				for (int i = 0; i < m_objects[index][vehicle].Count; i++) 
				{
					m_objects[index][vehicle][i].SetActive(true);
					if(i == 0)
					{
						var garageSettings = m_objects[index][vehicle][i].GetComponent<GarageSettings>();
						garageSettings.CameraSettings();
						garageSettings.PlatformSettings();
					}
					
					m_objects[index][vehicle][i].GetComponent<VehicleLocker>().SetUnlocked();
				}
			}
			else
			{
				for (int i = 0; i < m_objects[index][vehicle].Count; i++) {
					m_objects[index][vehicle][i].SetActive(true);
					if(i == 0)
					{
						var garageSettings = m_objects[index][vehicle][i].GetComponent<GarageSettings>();
						garageSettings.CameraSettings();
						garageSettings.PlatformSettings();
					}
					
					m_objects[index][vehicle][i].GetComponent<VehicleLocker>().SetLocked(Color.black);
				}
			}
		}

		// Set even when the name is missing from the dictionary; the next call then hides nothing.
		m_currentVehicle = vehicle;
	}
	
	void OnDestroy()
	{
		// Removes the two handlers added in Awake.
		Messenger<VehicleType>.RemoveListener ("SelectCategory", OnSelectCategory);
		Messenger<string>.RemoveListener ("SelectVehicle", OnSelectVehicle);
	}
}

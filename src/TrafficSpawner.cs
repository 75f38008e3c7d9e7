/*
 * Fills the roads of one vehicle type with one of each unlocked vehicle. At Awake it keeps the
 * matching roads; at Start AgentFactory creates the vehicles, and each rangeSpeed entry becomes a
 * pool of integer speeds. SetVehicle then moves each model into a new baseVehicle instance with
 * its own start distance, speed and side offset, and destroys the factory's wrapper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrafficSpawner : MonoBehaviour {
		public Vehicle.Type type;
		public GameObject baseVehicle;
		public float delay = 0f;
		public bool useLightProbes = true;
		
		public MinMax[] rangeSpeed;
		public float separateOffset = 1.0f;
		private float m_offsetLeft = 0;
		private float m_offsetRight = 0;
	
		/// <summary>
		/// One pool per rangeSpeed entry; a speed is removed once used, so vehicles drawing from
		/// the same pool get different speeds until it runs out.
		/// </summary>
		private List<List<int>> m_speedAvailable = new List<List<int>>();
	
		private GameObject[] m_vehicles;
		private List<Road> m_roads = new List<Road>();
		void Awake () {
				Road[] roads = FindObjectsOfType(typeof(Road)) as Road[];
				foreach (Road r in roads) {
						if (r.type == type) {
								m_roads.Add(r);
						}
				}
				
		}
		// Use this for initialization
		void Start () {
	
				m_vehicles = SingletonBehaviour<AgentFactory>.instance.SpawnEachUnlockedVehiclesOneTime(type, m_roads.ToArray());
				
				for(int i=0;i<rangeSpeed.Length;i++)
				{
					m_speedAvailable.Add(new List<int>());
					// Speeds run over whole numbers from the truncated min up to, but not
					// including, the truncated max, e.g. 10.7 and 14 give 10, 11, 12 and 13.
					for(int j = (int) rangeSpeed[i].min; j < (int)rangeSpeed[i].max; j++)
					{
						if(m_speedAvailable[i].Contains(j))
							continue;
						
						m_speedAvailable[i].Add(j);
					}
				}
				
				foreach (GameObject obj in m_vehicles) {
					 	SetVehicle(obj);
				}
				
				
				
				// With a positive delay, every entry of m_vehicles is deactivated, then they are
				// reactivated one by one, delay seconds apart.
				if (delay >0) {
					foreach (GameObject obj in m_vehicles) {
						obj.SetActive(false);
					}
					StartCoroutine(SpawnerWithDelay());
				}
		}
		
		/// <summary>
		/// Running start distance, shared by every SetVehicle call on this spawner.
		/// </summary>
		int count = 0;
		IEnumerator SpawnerWithDelay()
		{
			foreach(GameObject obj in m_vehicles)
			{
				obj.SetActive(true);
				yield return new WaitForSeconds(delay);
			}
			yield return 0;
		}
		
		private void SetVehicle(GameObject vehicle)
		{
				GameObject obj =Instantiate(baseVehicle) as GameObject;
				if (obj) {			
						Runner runner = obj.GetComponentInChildren<Runner>();
						runner.track = vehicle.GetComponent<Runner>().track;
						
						// The factory wrapper's first child moves under the new wrapper's "Model"
						// child, and the runner takes over the factory runner's track.
						GameObject go = vehicle.transform.GetChild(0).gameObject;
						go.transform.parent = obj.transform.FindChild("Model").transform;
						go.transform.position = Vector3.zero;
						
				
						AirplaneRotation rotate = obj.GetComponentInChildren<AirplaneRotation>();
						if(rotate)
						{
							rotate.track = vehicle.GetComponent<Runner>().track;
							// Objects with an AirplaneRotation get the same track, and the whole
							// object is moved to the "3D GUI" layer.
							obj.SetLayerRecursively(LayerMask.NameToLayer("3D GUI"));
						}	
						
						Destroy(vehicle); //destroy root
						if(rotate)
							rotate.BroadcastMessage("SetRotateEnabled", true, SendMessageOptions.DontRequireReceiver);
				
						MeshRenderer[] renderers = obj.GetComponentsInChildren<MeshRenderer>();
						Bounds bounds = new Bounds(obj.transform.position, Vector3.zero);
						for (int i=0; i<renderers.Length; i++) {
								if (renderers [i].name.ToLower().Contains("shadow")) {
										continue;
								}
								bounds.Encapsulate(renderers[i].bounds);
						}
				
						// Spaces vehicles evenly along the track, e.g. length 300 with 4 vehicles
						// gives start distances 75, 150, 225 and 300.
						int distance = (int) runner.track.length / m_vehicles.Length;
						runner.startDistance = count + distance;
						count+=distance;
						Movement mov = obj.GetComponentInChildren<Movement>();
						// Larger vehicles take speeds from lower-index pools. Example: 3 ranges
						// give steps of 10, so a 14-long vehicle first matches at i 1 and uses
						// pool 1, while a 5-long one uses pool 2. An empty pool passes on to the
						// next lower index, and when none has speeds left maxSpeed stays
						// unchanged.
						int stepDistance = 30 / rangeSpeed.Length;
						//iterate distances to determine speed
						for(int i=0; i<rangeSpeed.Length; i++)
						{
							if((i+1)*stepDistance>bounds.size.z || i == rangeSpeed.Length-1)
							{
								m_speedAvailable[(rangeSpeed.Length - 1 - i)].Shuffle();
								if(m_speedAvailable[rangeSpeed.Length-1-i].Count>0)
								{
									mov.maxSpeed = m_speedAvailable[rangeSpeed.Length-1-i][0];
									m_speedAvailable[rangeSpeed.Length-1-i].RemoveAt(0);
									break;
								}
							}
						}
						
				
						// Vehicles alternate sides, each stacked outward by its width plus
						// separateOffset. Example: width 2 and offset 1 give -3, then 3, then -6.
						int dir = (Mathf.Abs(m_offsetLeft)>Mathf.Abs(m_offsetRight))?1:-1;
						float offsetSize = (bounds.size.x * dir+ separateOffset * dir);
				
						if(dir>0)
						{
							m_offsetRight += offsetSize;
						}
						else
						{
							m_offsetLeft += offsetSize;
						}
				
						//this offset determins the track (left, right)
						runner.offset = (dir>0)?m_offsetRight:m_offsetLeft;
				}
		}
}

/// <summary>
/// Serializable so that ranges can be set in the inspector.
/// </summary>
[System.Serializable]
public class MinMax
{
	public float min;
	public float max;
}

/*
 * Spawns vehicles and minifig pedestrians onto the tracks of the roads it finds in the scene at
 * Awake. The public Spawn overloads get models from VehicleFactory or MinifigFactory and use every
 * scene road when given no roads. They end in SpawnVehicles or SpawnPedestrians, which pick
 * suitable tracks, wrap each model in an instance of the baseVehicle or pedestrian prefab, and
 * place it with AddAgentToWorld. When an AgentActivator exists, each agent also gets a Disabler
 * child that switches its behaviours on and off. Startup spawning waits one frame after Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AgentFactory : SingletonBehaviour<AgentFactory>
{
		/// <summary>
		/// Wrapper prefab for each land, air or water vehicle model; the code reads TrafficAgent
		/// and Runner from it without null checks.
		/// </summary>
		public GameObject baseVehicle;
		/// <summary>
		/// Wrapper prefab for each minifig model; AddAgentToWorld reads its Runner and
		/// TrafficAgent.
		/// </summary>
		public GameObject pedestrian;
		
		/// <summary>
		/// Count of land vehicles spawned at startup through SpawnUnlockedVehicles.
		/// </summary>
		public int startingVehicles = 0;
		public int startingPedestrians;
	
		public bool spawnCustomMinifigs = true;
		/// <summary>
		/// Land vehicles get this value on every MeshRenderer; pedestrians' renderers are only
		/// touched when it is true.
		/// </summary>
		public bool useLightProbes = true;
		
		/// <summary>
		/// Every Road present at Awake; it is the default road set for any Spawn call given null or
		/// empty roads.
		/// </summary>
		private Road[] m_roads;
		/// <summary>
		/// When no AgentActivator is in the scene, agents get no Disabler and their behaviours stay
		/// enabled.
		/// </summary>
		AgentActivator m_agentActivator;
		protected override void Awake()
		{
				m_agentActivator = FindObjectOfType(typeof(AgentActivator)) as AgentActivator;
				m_roads = FindObjectsOfType(typeof(Road)) as Road[];
				base.Awake();
		}
	
		void Start ()
		{
				StartCoroutine(LateStart());
		}
	
		private IEnumerator LateStart()
		{
				//this orders the execution such that all road Start() calls are executed
				//before we use the roads
				yield return 0;
				
				SpawnUnlockedVehicles(startingVehicles, Vehicle.Type.Land);
				SpawnPedestrians(startingPedestrians);
			
				if(spawnCustomMinifigs)
				{
					// Custom minifigs are named by spawn index, e.g. custom_minifig_0,
					// custom_minifig_1. Without a pedestrian track none is spawned (null).
					GameObject[] customMinifigs = SpawnCustomPedestrians();
					for(int i = 0; null != customMinifigs && i < customMinifigs.Length; i++)	
					{
						customMinifigs[i].name = "custom_minifig_" + i;
					}
				}
		}
		
		/// <summary>
		/// Creates one vehicle by name and places it as a land vehicle; the result is null when no
		/// track qualifies.
		/// </summary>
		public GameObject[] SpawnVehicle(string name, Road[] roads = null)
		{
			if (roads == null || roads.Length <= 0)
				roads = m_roads;
			
			GameObject[] mesh = { SingletonBehaviour<VehicleFactory>.instance.Create(name,true) };
			return SpawnVehicles(mesh, roads, Vehicle.Type.Land);
		}
		
		public GameObject[] SpawnVehicles(int count, Vehicle.Type type, Road[] roads = null)
		{
				if (roads == null || roads.Length <= 0)
						roads = m_roads;
				return SpawnVehicles(SingletonBehaviour<VehicleFactory>.instance.CreateRandom(count, type, true), roads, type);
		}
	
		//Spawns a vehicle of each type unlocked by the user once
		public GameObject[] SpawnEachUnlockedVehiclesOneTime(Vehicle.Type type, Road[] roads = null)
		{
				if (roads == null || roads.Length <= 0)
						roads = m_roads;
				return SpawnVehicles(SingletonBehaviour<VehicleFactory>.instance.CreateEachUnlockedVehicleOneTime(type, true), roads, type);
		}
	
  	public GameObject[] SpawnUnlockedVehicles(int count, Vehicle.Type type, Road[] roads = null)
		{
				if (roads == null || roads.Length <= 0)
						roads = m_roads;
				return SpawnVehicles(SingletonBehaviour<VehicleFactory>.instance.CreateRandom(count, type, true), roads, type);
		}
	
		public GameObject[] SpawnGenericVehicles(int count, Road[] roads = null)
		{
				if (roads == null || roads.Length <= 0)
						roads = m_roads;
				return SpawnVehicles(SingletonBehaviour<VehicleFactory>.instance.CreateGenericRandom(count, true), roads, Vehicle.Type.Land);
		}
  
  
		/// <summary>
		/// Land vehicles go through the filtered, size-aware placement; Fly and Water share the
		/// simpler random-track path; any other type returns null.
		/// </summary>
		public GameObject[] SpawnVehicles(GameObject[] vehicle, Road[] roads, Vehicle.Type type = Vehicle.Type.Land)
		{
				switch (type) {
				case Vehicle.Type.Land:
						return SpawnLandVehicles(vehicle, roads);
				case Vehicle.Type.Fly:
						return SpawnOtherVehicles(vehicle, roads);
				case Vehicle.Type.Water:
						return SpawnOtherVehicles(vehicle, roads);
				default:
						return null;
				}
		}
		
		/// <summary>
		/// Uses only roads with no TrafficIntersection below them and with both traffic_Left and
		/// traffic_Right set, and on those only tracks that have a TrafficStreet, are not dead ends
		/// and whose grandparent's name lacks "Pedestrian".
		/// </summary>
		private GameObject[] SpawnLandVehicles(GameObject[] vehicle, Road[] roads)
		{
				var tracks = new List<Track> ();
				foreach (Road road in roads) {
					  Track[] _tracks = road.gameObject.GetComponentsInChildren<Track> ();
						if (null == road.GetComponentInChildren<TrafficIntersection>() && road.traffic_Left && road.traffic_Right) {
							foreach (Track t in _tracks) {
									bool pedTrack = t.transform.parent.parent.name.Contains ("Pedestrian");
									bool trafficStreet = t.gameObject.GetComponent<TrafficStreet> ();
									if (!pedTrack && trafficStreet && !t.deadEnd) {
											tracks.Add (t);
									}
							}
						}
				}
			
				// With no qualifying track the result is null and the given models are not
				// wrapped.
				if (tracks.Count > 0) {
						var objects = new List<GameObject>();
					
					
						for (int i = 0; i < vehicle.Length; i++) {
								// If Instantiate yields nothing the model is skipped, so the
								// result can hold fewer entries than vehicle.
								GameObject obj = Instantiate(baseVehicle) as GameObject;
								if (obj) {
									vehicle[i].transform.parent = obj.transform;
									vehicle[i].transform.position = Vector3.zero;
									vehicle[i].transform.localRotation = Quaternion.identity;
									vehicle[i].transform.localScale = Vector3.one;
		
									MeshRenderer[] renderers = obj.GetComponentsInChildren<MeshRenderer>();
									// The box starts as a zero-size box at the wrapper's position,
									// so it always contains that point; renderers named with
									// "shadow" in any case are left out. Example: a body spanning
									// z 1 to 5 gives size.z 5.
									Bounds bounds = new Bounds(obj.transform.position, Vector3.zero);
									for (int j = 0; j < renderers.Length; j++) {
									    renderers[j].useLightProbes = useLightProbes;
										if (renderers [j].name.ToLower ().Contains ("shadow")) {
												continue;
										}
										bounds.Encapsulate (renderers [j].bounds);
									}
									TrafficAgent trafficAgent = obj.GetComponent<TrafficAgent> ();
									// Length is the box's z size and stopDistance three quarters
									// of it, e.g. 4 gives 3.
									trafficAgent.length = bounds.size.z;
									trafficAgent.stopDistance = trafficAgent.length * 0.75f;
			
									BoxCollider collider = obj.GetComponent<BoxCollider> ();
									if (collider) {
											collider.size = bounds.size;
											// Bounds are in world space, so the centre is
											// converted to the wrapper's local space for the
											// collider.
											collider.center = obj.transform.InverseTransformPoint (bounds.center);
									}
                    
									if (m_agentActivator != null) {
										AttachDisabler(obj, new Behaviour[] { obj.GetComponent<Movement> (), trafficAgent });
									}
									// This must come after the length is set, since
									// AddAgentToWorld compares track room against
									// trafficAgent.length.
									AddAgentToWorld(obj, tracks);
									
									GenericCarAudio audioScript = obj.GetComponent<GenericCarAudio>();
									if(null != audioScript)
										audioScript.type = (bounds.size.z > 10f) ? GenericCarAudio.VehicleType.BIG : GenericCarAudio.VehicleType.NORMAL;
									objects.Add(obj);
								}
						}	
						return objects.ToArray();
				}
				return null;
		}
		
		/// <summary>
		/// Collects Track components on the road objects themselves, not their children, with no
		/// filtering, and only assigns a track: no sizing, placement or Disabler.
		/// </summary>
		private GameObject[] SpawnOtherVehicles(GameObject[] vehicle, Road[] roads)
		{
				var tracks = new List<Track>();
				foreach (Road road in roads) {
						Track[] _tracks = road.gameObject.GetComponents<Track>();
						foreach (Track t in _tracks) {
								tracks.Add(t);
						}
				}
				if (tracks.Count>0) {
						var objects = new List<GameObject>();
						for (int i=0; i<vehicle.Length; i++) {
								GameObject obj = Instantiate(baseVehicle) as GameObject;
								if (obj) {
									vehicle[i].transform.parent = obj.transform;
									// After the shuffle the loop breaks on its first pass, so the
									// vehicle gets a random track.
									tracks.Shuffle();
									for(int j=0;j<tracks.Count;j++)
									{
										obj.GetComponent<Runner>().track = tracks[j];
										break;
									}

									objects.Add(obj);
								}
						}	
						return objects.ToArray();
				}
				return null;
		}
		
		/// <summary>
		/// The roads are used as given, with no fallback to the scene roads.
		/// </summary>
		public GameObject[] SpawnCustomPedestrian(CustomMinifigData minifigData, Road[] roads)
		{
			GameObject[] pedestrians = { SingletonBehaviour<MinifigFactory>.instance.CreateCustom(minifigData) };
			return SpawnPedestrians(pedestrians, roads);
		}
	
		/// <summary>
		/// Spawns every custom minifig the User singleton returns, on all scene roads.
		/// </summary>
		public GameObject[] SpawnCustomPedestrians()
		{
			
			return SpawnPedestrians(SingletonBehaviour<MinifigFactory>.instance.CreateCustom(SingletonBehaviour<User>.instance.GetCustomMinifigs()), m_roads);
		}
		
		public GameObject[] SpawnPedestrians(int count)
		{
				return SpawnPedestrians(count, m_roads);
		}
	
		public GameObject[] SpawnPedestrians(int count, Road[] roads)
		{
				return SpawnPedestrians(SingletonBehaviour<MinifigFactory>.instance.CreateRandom(count), roads);
		}
	
		/// <summary>
		/// Keeps only roads with no TrafficIntersection below them and, on those, tracks whose
		/// grandparent's name contains "Pedestrian" and that are not dead ends; returns null when
		/// none qualify.
		/// </summary>
		public GameObject[] SpawnPedestrians(GameObject[] models, Road[] roads)
		{
				var tracks = new List<Track>();
				foreach (Road road in roads) {
						if (null == road.gameObject.GetComponentInChildren<TrafficIntersection>()) {
								Track[] _tracks = road.gameObject.GetComponentsInChildren<Track>();
								foreach (Track t in _tracks) {
										bool pedTrack = t.transform.parent.parent.name.Contains("Pedestrian");
										if (pedTrack && !t.deadEnd) {
												tracks.Add(t);
										}
								}
						}
				}
				if (tracks.Count>0) {
						return SpawnPedestrians(models, tracks);
				}
				return null;
		}
	
		private GameObject[] SpawnPedestrians(GameObject[] models, List<Track> tracks)
		{
				// The result has one wrapper per model, in model order.
				GameObject[] objects = new GameObject[models.Length];
				for (int i=0; i<models.Length; i++) {
						GameObject obj = Instantiate(pedestrian) as GameObject;
						
						models[i].transform.parent = obj.transform;
						models[i].transform.position = Vector3.zero;
						models[i].transform.rotation = Quaternion.identity;
						
						if(useLightProbes)
						{
 							SkinnedMeshRenderer[] renderers = models[i].GetComponentsInChildren<SkinnedMeshRenderer>();
   						for(int j = 0; j < renderers.Length; j++)   
 								renderers[j].useLightProbes = useLightProbes;

							MeshRenderer[] meshes = models[i].GetComponentsInChildren<MeshRenderer>();
   						for(int j = 0; j < meshes.Length; j++)   
 								meshes[j].useLightProbes = useLightProbes;
						}

						if (null != m_agentActivator) {
								// Besides Movement and TrafficAgent, the Disabler also switches
								// the child Animator, so pedestrians out of range stop animating.
								AttachDisabler(obj, new Behaviour[] {obj.GetComponent<Movement> (), obj.GetComponent<TrafficAgent> (), obj.GetComponentInChildren<Animator> ()});
						}
						
						AddAgentToWorld(obj, tracks);
						
						objects[i] = obj;
				}
				return objects;
		}

		/// <summary>
		/// Adds a "Disabler" child on the "Agent" layer at the agent's origin, carrying a kinematic
		/// Rigidbody and a trigger SphereCollider so that trigger events fire.
		/// DisableBehavioursOnTrigger then keeps the listed behaviours on only while a collider
		/// tagged "AgentTrigger" overlaps it.
		/// </summary>
		private void AttachDisabler(GameObject obj, params Behaviour[] behaviours)
		{
				GameObject disableTriggerGO = new GameObject ("Disabler");
				disableTriggerGO.transform.parent = obj.transform;
				disableTriggerGO.transform.localPosition = Vector3.zero;
				disableTriggerGO.transform.localRotation = Quaternion.identity;
				disableTriggerGO.layer = LayerMask.NameToLayer("Agent");
		
				Rigidbody body = disableTriggerGO.AddComponent<Rigidbody> ();
				body.isKinematic = true;
				body.useGravity = true;
				SphereCollider collider = disableTriggerGO.AddComponent<SphereCollider> ();
				collider.isTrigger = true;
				DisableBehavioursOnTrigger disableScript = disableTriggerGO.AddComponent<DisableBehavioursOnTrigger> ();
				disableScript.behaviours = behaviours;
				disableScript.triggerTag = "AgentTrigger";				
		}

		/// <summary>
		/// Shuffles the shared track list in place, so the caller's list order changes too.
		/// </summary>
		private void AddAgentToWorld(GameObject obj, List<Track> tracks)
		{	
				Runner runner = obj.GetComponent<Runner>();
				TrafficAgent trafficAgent = obj.GetComponent<TrafficAgent>();
				
				//This should help a bit during initial pedestrian spawning so the user doesn't see all
				//the pedestrians at the same spot after GoTo() is finished.
				tracks.Shuffle();
				
				// The first track whose TrafficStreet.GetDistance(null) exceeds the agent length
				// is used: the runner jumps there, moves by startDistance, and startDistance is
				// zeroed so it applies once. Each track that does not fit is still assigned to
				// runner.track without a jump. Example: with length 4, track A with distance 3 is
				// assigned, then track B with distance 8 receives the jump.
				for (int i = 0; i < tracks.Count; i++) {
					 TrafficStreet ts =  tracks[i].gameObject.GetComponent<TrafficStreet>();
					if(null != ts && ts.GetDistance(null) > trafficAgent.length)
					{
							runner.JumpToJoint(tracks[i]);
							runner.Move(runner.startDistance);
							runner.startDistance = 0;
							break;
					}
					else
					{
						runner.track = tracks[i];
					} 
				}
				
				//If there are no starting points big enough to hold newly spawned agent we'll just let it fit
				if(null == runner.track)
				{
						// Runs only while runner.track is still null after the loop.
						runner.JumpToJoint(tracks[0]);
						runner.Move(runner.startDistance);
						runner.startDistance = 0;
				} 
		}
}

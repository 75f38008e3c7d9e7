// The City's traffic (CityTraffic.Build(city) from CityScene.Build), world positions, z north:
//   City/NA01/Active                        roads of NA01 (Neighborhood.roads), an event spot
//     RoadWest    Right/WestEndE  "West eastbound" (-90,-42) to the crossing's W-in
//                 Left/W-out      "West westbound" (-6,-38) to WestEndW, Left/WestEndW "West U-turn"
//     RoadNorth   Right/N-out     "North northbound" (2,-34) to NorthEndN, "North U-turn", Left/NorthEndS
//                 "North southbound" to N-in; Pedestrian/CornerNE "East sidewalk" (5,0) to PE,
//                 Pedestrian/PW "West sidewalk" (-5,-30) to CornerNW, CornerNW "Top crossing"
//     Crossing    the intersection at (0,-40) (Intersection: TrafficIntersection, approaches
//                 [W-in, E-in] and [N-in]); Lanes/W-in, E-in, N-in with the turns; Pedestrian/PE
//                 "Crosswalk" across RoadNorth at z -30 to PW
//     RandomCar   Runner, Movement, FindRandomRoad;  GarageDoor (click: ClickInteraction),
//                 its Track up 4 and Panel0, Panel1 (Runners)
//     Events/Spot CityEventSpawn;  ParkedCar (-60,-50): SpawnRandomVehicle (Land) and its BoxCollider
//   City/NC01/Active/RoadEast                "East eastbound" from the crossing's E-out (6,-42) to
//                 (90,-42), "East U-turn", "East westbound" to E-in, a sidewalk loop; Events/Spot
//   Circuits/Sky/Route/Airway, Circuits/Sea/Route/Waterway  circuits (Road of type Fly, Water: Track and TrackJoint)
//   Circuits/Sea/ParkedBoat (50,-110)       by the sea circuit: SpawnRandomVehicle (Water) and its BoxCollider
//   AgentFactory (templates Car, Pedestrian), VehicleFactory, MinifigFactory, TrafficSpawner
//   Planes and Boats (templates Plane with Model/AirplaneRotation, Boat), AgentActivator (trigger
//   tagged AgentTrigger), CityEventController (event models Parade, Market)
using System;
using System.Linq;
using UnityEngine;

public static class CityTraffic
{
	public static void Build(GameObject city)
	{
		Transform na01 = city.transform.Find("NA01"), nc01 = city.transform.Find("NC01");
		GameObject na01Active = na01.Find("Active").gameObject, nc01Active = nc01.Find("Active").gameObject;

		Road west = NewRoad(na01Active, "RoadWest"), north = NewRoad(na01Active, "RoadNorth"), crossing = NewRoad(na01Active, "Crossing"), east = NewRoad(nc01Active, "RoadEast");
		TrackJoint westEndE = Joint(west, "Right", "WestEndE", -90, -42), wOut = Joint(west, "Left", "W-out", -6, -38), westEndW = Joint(west, "Left", "WestEndW", -90, -38);
		TrackJoint nOut = Joint(north, "Right", "N-out", 2, -34), northEndN = Joint(north, "Right", "NorthEndN", 2, 0), northEndS = Joint(north, "Left", "NorthEndS", -2, 0);
		TrackJoint wIn = Joint(crossing, "Lanes", "W-in", -6, -42), eIn = Joint(crossing, "Lanes", "E-in", 6, -38), nIn = Joint(crossing, "Lanes", "N-in", -2, -34);
		TrackJoint eOut = Joint(east, "Right", "E-out", 6, -42), eastEndE = Joint(east, "Right", "EastEndE", 90, -42), eastEndW = Joint(east, "Left", "EastEndW", 90, -38);

		Lane(westEndE, 1, "West eastbound", wIn);
		Lane(wOut, 1, "West westbound", westEndW);
		Lane(westEndW, 0, "West U-turn", westEndE, P(-94, -40));
		Lane(nOut, 1, "North northbound", northEndN);
		Lane(northEndN, 0, "North U-turn", northEndS, P(0, 4));
		Lane(northEndS, 1, "North southbound", nIn);
		Lane(wIn, 0, "W to N", nOut, P(2, -42));
		Lane(wIn, 1, "W to E", eOut);
		Lane(eIn, 1, "E to W", wOut);
		Lane(eIn, 2, "E to N", nOut, P(2, -38));
		Lane(nIn, 0, "N to E", eOut, P(-2, -42));
		Lane(nIn, 2, "N to W", wOut, P(-2, -38));
		Lane(eOut, 1, "East eastbound", eastEndE);
		Lane(eastEndE, 0, "East U-turn", eastEndW, P(94, -40));
		Lane(eastEndW, 1, "East westbound", eIn);

		// Pedestrians walk the sidewalks of RoadNorth clockwise, crossing it at the intersection.
		TrackJoint cornerNE = Joint(north, "Pedestrian", "CornerNE", 5, 0), pw = Joint(north, "Pedestrian", "PW", -5, -30), cornerNW = Joint(north, "Pedestrian", "CornerNW", -5, 0);
		TrackJoint pe = Joint(crossing, "Pedestrian", "PE", 5, -30);
		Lane(cornerNE, 2, "East sidewalk", pe);
		Lane(pe, 2, "Crosswalk", pw, P(3, -30), P(0, -30), P(-3, -30));
		Lane(pw, 2, "West sidewalk", cornerNW);
		Lane(cornerNW, 2, "Top crossing", cornerNE);
		TrackJoint s1 = Joint(east, "Pedestrian", "S1", 10, -33), s2 = Joint(east, "Pedestrian", "S2", 86, -47);
		Lane(s1, 2, "East north sidewalk", s2, P(86, -33));
		Lane(s2, 2, "East south sidewalk", s1, P(10, -47));

		TrafficIntersection lights = Node(crossing.gameObject, "Intersection", P(0, -40)).AddComponent<TrafficIntersection>();
		lights.redGreenTime = 3f;
		lights.directions = new TrafficDirection[] { new TrafficDirection(), new TrafficDirection() };
		lights.directions[0].joints = new TrackJoint[] { wIn, eIn };
		lights.directions[1].joints = new TrackJoint[] { nIn };
		lights.orderedJoints = new TrackJoint[] { wIn, eIn, nIn };

		Neighborhood(na01, 2, 3, west, north, crossing);
		Neighborhood(nc01, 2, 3, east);
		GameObject circuits = Node(null, "Circuits", Vector3.zero);
		Circuit(circuits, "Sky", "Airway", Vehicle.Type.Fly, new Vector3(0, 30, -40), 70f);
		Circuit(circuits, "Sea", "Waterway", Vehicle.Type.Water, new Vector3(0, 0, -110), 40f);
		Parked(na01Active, "ParkedCar", P(-60, -50), Vehicle.Type.Land);
		Parked(circuits.transform.Find("Sea").gameObject, "ParkedBoat", P(50, -110), Vehicle.Type.Water);
		Others(na01Active);
		Controllers();
	}

	static Vector3 P(float x, float z)
	{
		return new Vector3(x, 0f, z);
	}

	static GameObject Node(GameObject parent, string name, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	static Road NewRoad(GameObject parent, string name)
	{
		return Node(parent, name, Vector3.zero).AddComponent<Road>();
	}

	/// <summary>A joint in the road's group of that name (made on first use).</summary>
	static TrackJoint Joint(Road road, string group, string name, float x, float z)
	{
		Transform groupNode = road.transform.Find(group);
		if (groupNode == null) groupNode = Node(road.gameObject, group, Vector3.zero).transform;
		return Node(groupNode.gameObject, name, P(x, z)).AddComponent<TrackJoint>();
	}

	/// <summary>The track leaving from by exit (0 left, 1 straight, 2 right) through via to the joint to; the joint faces its first track.</summary>
	static void Lane(TrackJoint from, int exit, string name, TrackJoint to, params Vector3[] via)
	{
		Vector3 next = via.Length > 0 ? via[0] : to.transform.position;
		if (Array.TrueForAll(from.connections, t => t == null)) from.transform.rotation = Quaternion.LookRotation(next - from.transform.position);
		GameObject go = Node(from.gameObject, name, from.transform.position);
		foreach (Vector3 point in via) Node(go, "Point", point);
		Track track = go.AddComponent<Track>();
		go.AddComponent<TrafficStreet>();
		track.joint = to;
		from.connections[exit] = track;
	}

	static void Neighborhood(Transform neighborhood, int vehicles, int minifigs, params Road[] roads)
	{
		Neighborhood n = neighborhood.GetComponent<Neighborhood>();
		n.roads = roads;
		n.nbVehicles = vehicles;
		n.nbMinifigs = minifigs;
		GameObject events = Node(n.activeRoot, "Events", neighborhood.position + P(15, 25));
		n.events = new CityEventSpawn[] { Node(events, "Spot", events.transform.position).AddComponent<CityEventSpawn>() };
	}

	/// <summary>A loop of twelve points around centre for planes or boats: the track ends at its own joint, which leads into it again.</summary>
	static void Circuit(GameObject circuits, string parent, string name, Vehicle.Type type, Vector3 centre, float radius)
	{
		GameObject go = Node(Node(Node(circuits, parent, centre), "Route", centre), name, centre + new Vector3(radius, 0f, 0f));
		for (int i = 1; i < 12; i++)
		{
			float angle = i * Mathf.PI / 6f;
			Node(go, "Point", centre + new Vector3(Mathf.Cos(angle), 0f, -Mathf.Sin(angle)) * radius);
		}
		go.AddComponent<Road>().type = type;
		Track track = go.AddComponent<Track>();
		track.joint = go.AddComponent<TrackJoint>();
		track.joint.connections[1] = track;
	}

	/// <summary>A parked vehicle's spot: a random unlocked vehicle of that type is put there, its box fitted to it.</summary>
	static void Parked(GameObject parent, string name, Vector3 position, Vehicle.Type type)
	{
		Node(parent, name, position, typeof(BoxCollider)).AddComponent<SpawnRandomVehicle>().type = type;
	}

	/// <summary>A car put on a random street, and a garage door whose panels slide up its track.</summary>
	static void Others(GameObject active)
	{
		GameObject car = Node(active, "RandomCar", Vector3.zero, typeof(Runner), typeof(Movement), typeof(FindRandomRoad));
		car.GetComponent<Movement>().maxSpeed = 8f;
		Model(car, "Taxi", 5f);

		GameObject door = Node(active, "GarageDoor", P(-30, -30), typeof(BoxCollider));
		GarageDoor garageDoor = door.AddComponent<GarageDoor>();
		door.AddComponent<ClickInteraction>().target = garageDoor;
		GameObject track = Node(door, "Track", door.transform.position, typeof(Track));
		Node(track, "Top", door.transform.position + new Vector3(0f, 4f, 0f));
		for (int i = 0; i < 2; i++)
		{
			Runner panel = Node(door, "Panel" + i, door.transform.position, typeof(Runner)).GetComponent<Runner>();
			panel.track = track.GetComponent<Track>();
			panel.startDistance = i;
		}
	}

	static void Model(GameObject parent, string name, float length)
	{
		Node(parent, name, Vector3.zero, typeof(MeshRenderer)).GetComponent<MeshRenderer>().localBounds = new Bounds(Vector3.up, new Vector3(2f, 2f, length));
	}

	static void Controllers()
	{
		GameObject car, pedestrian, plane, boat, parade, market;
		using (Engine.Prefabs())
		{
			car = Node(null, "Car", Vector3.zero, typeof(Runner), typeof(Movement), typeof(TrafficAgent), typeof(BoxCollider), typeof(Rigidbody), typeof(GenericCarAudio));
			car.GetComponent<Rigidbody>().isKinematic = true;
			pedestrian = Node(null, "Pedestrian", Vector3.zero, typeof(Runner), typeof(Movement), typeof(TrafficAgent), typeof(Rigidbody), typeof(PedestrianAnimator));
			pedestrian.GetComponent<Rigidbody>().isKinematic = true;
			pedestrian.GetComponent<Movement>().maxSpeed = 1.5f;
			TrafficAgent walker = pedestrian.GetComponent<TrafficAgent>();
			walker.length = 0.6f;
			walker.stopDistance = 1f;
			walker.spacing = 0.5f;
			plane = Node(null, "Plane", Vector3.zero, typeof(Runner), typeof(Movement));
			Node(plane, "Model", Vector3.zero, typeof(AirplaneRotation));
			boat = Node(null, "Boat", Vector3.zero, typeof(Runner), typeof(Movement));
			Node(boat, "Model", Vector3.zero);
			parade = Node(null, "Parade", Vector3.zero, typeof(MeshRenderer));
			market = Node(null, "Market", Vector3.zero, typeof(MeshRenderer));
		}

		AgentFactory agents = Node(null, "AgentFactory", Vector3.zero).AddComponent<AgentFactory>();
		agents.baseVehicle = car;
		agents.pedestrian = pedestrian;
		agents.startingVehicles = 2;
		agents.startingPedestrians = 3;
		// The factories are shared with the other areas' City objects: made once.
		if (UnityEngine.Object.FindObjectOfType<VehicleFactory>() == null) GarageScene.CreateVehicleFactory();
		if (UnityEngine.Object.FindObjectOfType<MinifigFactory>() == null) PlazaScene.CreateMinifigFactory();
		Spawner("Planes", Vehicle.Type.Fly, plane, 20f);
		Spawner("Boats", Vehicle.Type.Water, boat, 6f);

		GameObject activator = Node(null, "AgentActivator", Vector3.zero, typeof(AgentActivator));
		activator.tag = "AgentTrigger";
		activator.layer = LayerMask.NameToLayer("Ignore Raycast"); // the view's trigger never stops a tap
		SphereCollider trigger = activator.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = 100f;
		AudioManager audio = UnityEngine.Object.FindObjectOfType<AudioManager>();
		string[] engines = { "car_still", "car_moving", "truck_still", "truck_moving" };
		audio.clip = (audio.clip ?? new AudioClip[0]).Concat(engines.Select(e => AudioClip.Create("Sfx_Other_vehicle's_engine_" + e + "_loop", 2f))).ToArray();
		Node(null, "CityEventController", Vector3.zero).AddComponent<CityEventController>().events = new GameObject[] { parade, market };
	}

	static void Spawner(string name, Vehicle.Type type, GameObject template, float speed)
	{
		TrafficSpawner spawner = Node(null, name, Vector3.zero).AddComponent<TrafficSpawner>();
		spawner.type = type;
		spawner.baseVehicle = template;
		MinMax range = new MinMax();
		range.min = speed;
		range.max = speed + 4f;
		spawner.rangeSpeed = new MinMax[] { range };
	}
}

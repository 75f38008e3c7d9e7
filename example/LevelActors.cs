using UnityEngine;

/// <summary>
/// The actors of each minigame level: the camera, the player (a car on a road of DirectionalRoad
/// segments, the raid runner, the helicopter, the plane, the fire fighter), stud lines, the other
/// actors of the job and its end. Roads run along +Z from the origin in 20 m segments, 12 m wide
/// between two walls. Levels whose name ends in _M or _Mobile steer by dragging; the others by keys.
/// </summary>
public static class LevelActors
{
	public const float RoadLength = 400f;

	public static void Build(JobType type, string level)
	{
		bool mobile = level.EndsWith("_M") || level.EndsWith("_Mobile");
		if (Object.FindObjectOfType<AudioManager>() == null) new GameObject("AudioManager").AddComponent<AudioManager>();
		new GameObject("Skidmarks").AddComponent<SkidmarkController>();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<MotionBlur>().enabled = false;
		switch (type)
		{
			case JobType.Police: Chase(camera, mobile); break;
			case JobType.Emergency: Emergency(camera, mobile); break;
			case JobType.Racer: Race(camera, mobile); break;
			case JobType.Raid: Raid(camera); break;
			case JobType.Fire: Fire(camera); break;
			case JobType.CoastGuard: CoastGuard(camera); break;
			case JobType.Airport: Airport(camera); break;
		}
	}

	static void Chase(GameObject camera, bool mobile)
	{
		Transform road = Road().transform;
		Car("Player", "Player", 0f, mobile).AddComponent<CaptureBehaviour>();
		StudLine(0, 40f);
		GameObject thief = Box("Thief", null, new Vector3(0f, 0.45f, 60f), new Vector3(1.8f, 1f, 4f), false);
		thief.tag = "Enemy";
		thief.AddComponent<Rigidbody>();
		thief.AddComponent<TrackBot>().path = new Transform[] { Point("Route", RoadLength - 20f) };
		// Behind the player the road closes; ahead, a cone the thief puts out and a gate it opens.
		GameObject fence = Box("Fence", "Wall", new Vector3(0f, 1f, -5f), new Vector3(12f, 2f, 1f), false);
		fence.transform.parent = road;
		fence.SetActive(false);
		Box("CloseRoad", null, new Vector3(0f, 1f, 30f), new Vector3(12f, 2f, 2f), true).AddComponent<CloseRoad>().fence = new GameObject[] { fence };
		GameObject cone = Box("Cone", null, new Vector3(3f, 0.5f, 110f), new Vector3(0.5f, 1f, 0.5f), false);
		cone.AddComponent<ResetOnCollision>().type = ResetOnCollision.CollisionTypeOfObject.fence;
		cone.transform.parent = road;
		cone.SetActive(false);
		GameObject gate = Box("Gate", "Wall", new Vector3(-4f, 1f, 130f), new Vector3(4f, 2f, 1f), false);
		gate.transform.parent = road;
		Box("ConeTrigger", null, new Vector3(0f, 1f, 70f), new Vector3(12f, 2f, 2f), true).AddComponent<EnableByEnemy>().element = new GameObject[] { cone };
		Box("GateTrigger", null, new Vector3(0f, 1f, 80f), new Vector3(12f, 2f, 2f), true).AddComponent<DisableByEnemy>().element = new GameObject[] { gate };
		camera.AddComponent<CameraFollow>();
	}

	static void Emergency(GameObject camera, bool mobile)
	{
		Road();
		Car("Player", "Player", 0f, mobile);
		StudLine(0, 40f);
		StudLine(2, 120f);
		Box("Mud", null, new Vector3(0f, 1f, 200f), new Vector3(12f, 2f, 4f), true).AddComponent<SpeedEvent>().amount = 0.5f;
		GameObject hospital = Box("Hospital", null, new Vector3(0f, 1f, RoadLength - 20f), new Vector3(12f, 2f, 4f), true);
		hospital.AddComponent<CompleteLevelOnTriggerEnter>();
		GameObject signs = new GameObject("Signs");
		signs.SetActive(false);
		Box("SignsOn", null, new Vector3(0f, 1f, RoadLength - 60f), new Vector3(12f, 2f, 2f), true).AddComponent<EnableByPlayer>().element = new GameObject[] { signs };
		Box("SignsOff", null, new Vector3(0f, 1f, RoadLength - 40f), new Vector3(12f, 2f, 2f), true).AddComponent<DisableByPlayer>().element = new GameObject[] { signs };
		camera.AddComponent<CameraFollow>();
	}

	static void Race(GameObject camera, bool mobile)
	{
		Road();
		RaceEnded finish = Object.FindObjectOfType<RaceEnded>();
		finish.transform.position = new Vector3(0f, 1f, RoadLength - 60f);
		GameObject player = Car("Player", "Player", 0f, mobile);
		Racer racer = player.AddComponent<Racer>();
		racer.maxSpeed = 22f;
		finish.playerRunner = player;
		GameObject bot = Car("Opponent", "Enemy", 3f, null);
		bot.AddComponent<RacerBot>().path = new Transform[] { Point("Lane", 100f, 3f), Point("Lane", RoadLength - 30f, 3f) };
		// The road's track, which the derailed cars are set back along (the opponent in its lane).
		Track track = new GameObject("Track").AddComponent<Track>();
		track.transform.position = Point("Start", 0f).position;
		Point("End", RoadLength).parent = track.transform;
		foreach (GameObject car in new GameObject[] { player, bot })
		{
			Runner runner = car.AddComponent<Runner>();
			runner.track = track;
			runner.offset = car.transform.position.x;
			car.AddComponent<Derailer>();
			Box("Bumper", car.tag, car.transform.position, new Vector3(2.2f, 1f, 4.4f), true).transform.parent = car.transform;
			car.transform.Find("Body").gameObject.AddComponent<RotateYDuration>();
		}
		StudLine(0, 40f);
		camera.AddComponent<CameraFollow>();
	}

	static void Raid(GameObject camera)
	{
		Box("Ground", "Road", new Vector3(0f, -0.5f, RoadLength / 2f), new Vector3(12f, 1f, RoadLength), false);
		GameObject runner = Box("Player", "Player", new Vector3(0f, 1f, 0f), new Vector3(0.6f, 2f, 0.6f), false);
		runner.AddComponent<Rigidbody>().isKinematic = true;
		runner.AddComponent<CharacterMovement>();
		GameObject stick = new GameObject("Joystick");
		stick.AddComponent<EasyJoystick>();
		stick.AddComponent<JoystickConfig>();
		stick.AddComponent<ThiefraidJoystickManager>();
		StudLine(0, 30f);
		Box("Flag", null, new Vector3(0f, 1f, 120f), new Vector3(12f, 2f, 2f), true).AddComponent<CompleteLevelOnTriggerEnter>();
		camera.AddComponent<CameraFollow>();
	}

	static void Fire(GameObject camera)
	{
		// The camera looks at the burning front, 20 m ahead: the first fire is in the middle of the view.
		camera.transform.position = new Vector3(0f, 5f, -20f);
		Transform building = Box("Building", null, new Vector3(0f, 5f, 1f), new Vector3(20f, 10f, 1f), false).transform;
		Box("Fire1", "Fire", new Vector3(0f, 5f, 0f), new Vector3(2f, 2f, 0.5f), false).transform.parent = building;
		Box("Fire2", "Fire", new Vector3(5f, 7f, 0f), new Vector3(2f, 2f, 0.5f), false).transform.parent = building;
		GameObject fighter = new GameObject("Firefighter");
		fighter.transform.position = new Vector3(0f, 0f, -10f);
		fighter.AddComponent<Animator>();
		fighter.AddComponent<FirefighterAnimator>();
		LevelScene.Child(fighter, "Hose").AddComponent<HoseSimple>();
		GameObject truck = new GameObject("Truck");
		truck.transform.position = new Vector3(-6f, 0f, -8f);
		GameObject ladder = Box("Ladder", null, new Vector3(-6f, 2f, -8f), new Vector3(1f, 1f, 8f), false);
		ladder.transform.parent = truck.transform;
		ladder.AddComponent<EaseBetweenAngle>().maxAngle = 60f;
		ladder.GetComponent<EaseBetweenAngle>().click = ladder.GetComponent<EaseBetweenAngle>().drag = true;
		ladder.AddComponent<RotateLadder>();
		camera.AddComponent<EaseBetweenAngleInput>();
	}

	static void CoastGuard(GameObject camera)
	{
		GameObject heli = Box("Player", "Player", new Vector3(0f, 10f, 0f), new Vector3(2f, 2f, 4f), false);
		heli.AddComponent<Rigidbody>().isKinematic = true;
		CharacterMovement flight = heli.AddComponent<CharacterMovement>();
		flight.run = 0f;
		flight.speed = 15f;
		new GameObject("Joystick").AddComponent<EasyJoystick>().gameObject.AddComponent<ThiefraidJoystickManager>();
		Box("Boat", null, new Vector3(0f, 10f, 100f), new Vector3(10f, 10f, 10f), true).AddComponent<DropZone>();
		Box("Tornado", null, new Vector3(0f, 10f, 50f), new Vector3(4f, 20f, 4f), true).AddComponent<StormAction>();
		StudLine(0, 20f, 10f);
		camera.AddComponent<CameraFollow>();
	}

	/// <summary>
	/// The plane's route: a Track from its start, 20 m up, down to the runway at the origin. The plane
	/// flies it on its Runner at its Movement's speed, steered across it, and carries a CargoHold
	/// that the cargo boxes near the route's edges fill; a stud line on the way.
	/// </summary>
	static void Airport(GameObject camera)
	{
		Track route = new GameObject("Route").AddComponent<Track>();
		route.transform.position = new Vector3(0f, 20f, -RoadLength);
		Point("Runway", 0f).parent = route.transform;
		GameObject plane = Box("Player", "Player", route.transform.position, new Vector3(10f, 2f, 10f), false);
		plane.AddComponent<Rigidbody>().isKinematic = true;
		plane.AddComponent<Runner>().track = route;
		plane.AddComponent<Movement>().maxSpeed = 20f;
		plane.AddComponent<SpeedController>();
		plane.AddComponent<AirplaneSteering>();
		plane.AddComponent<CargoHold>();
		Vector3 end = route.transform.GetChild(0).position;
		Box("Cargo", null, Vector3.Lerp(route.transform.position, end, 0.3f) + Vector3.right * 7f, new Vector3(2f, 2f, 2f), true).AddComponent<Collectable>();
		Box("Cargo", null, Vector3.Lerp(route.transform.position, end, 0.6f) + Vector3.left * 7f, new Vector3(2f, 2f, 2f), true).AddComponent<Collectable>();
		Vector3 studs = Vector3.Lerp(route.transform.position, end, 0.45f);
		StudLine(0f, studs.z, studs.y);
		camera.AddComponent<CameraFollow>();
	}

	/// <summary>The road: Road-layer segments with their DirectionalRoad, and a wall on each side.</summary>
	static GameObject Road()
	{
		GameObject road = new GameObject("Road");
		for (int i = -1; i * 20f < RoadLength; i++)
		{
			GameObject segment = LevelScene.Child(road, "Segment" + i);
			segment.transform.position = new Vector3(0f, 0f, i * 20f);
			segment.tag = "Road";
			segment.layer = LayerMask.NameToLayer("Road");
			BoxCollider box = segment.AddComponent<BoxCollider>();
			box.size = new Vector3(12f, 1f, 20f);
			// Just behind its pivot, so that a car put back there finds this segment under it.
			box.center = new Vector3(0f, -0.5f, 9.95f);
			segment.AddComponent<DirectionalRoad>();
		}
		foreach (float x in new float[] { -6.5f, 6.5f })
			Box(x < 0 ? "WallLeft" : "WallRight", "Wall", new Vector3(x, 1f, RoadLength / 2f), new Vector3(1f, 2f, RoadLength), false).transform.parent = road.transform;
		return road;
	}

	/// <summary>
	/// A car on four wheels at mid-suspension at the road's start (where a stall puts it back), with
	/// the player's vehicle components, steered by keys or drags, or a driven car (mobile null). Its mass is
	/// high because the engine stand-in turns torque by mass alone (no inertia tensor): lighter,
	/// the stabilizer's stiff torque would overshoot each step.
	/// </summary>
	static GameObject Car(string name, string tag, float x, bool? mobile)
	{
		GameObject car = new GameObject(name);
		car.tag = tag;
		car.transform.position = new Vector3(x, 0.45f, 0f);
		car.AddComponent<Rigidbody>().mass = 5000f;
		GameObject body = Box("Body", tag, new Vector3(x, 0.95f, 0f), new Vector3(1.8f, 1f, 4f), false);
		body.transform.parent = car.transform;
		Transform[] wheels = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			wheels[i] = LevelScene.Child(car, "Wheel" + i).transform;
			wheels[i].localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0f, i < 2 ? 1.2f : -1.2f);
		}
		PhysicsVehicle vehicle = car.AddComponent<PhysicsVehicle>();
		vehicle.frontWheels = new Transform[] { wheels[0], wheels[1] };
		vehicle.rearWheels = new Transform[] { wheels[2], wheels[3] };
		vehicle.enginePower = 500f;
		vehicle.simulateDrag = true;
		car.AddComponent<PhysicsVehicleAntiRoll>();
		car.AddComponent<PhysicsVehicleStabilizer>();
		car.AddComponent<PhysicsVehicleSkidmarks>();
		if (mobile == null)
		{
			car.AddComponent<PhysicsVehicleSteerTowardsTarget>();
			return car;
		}
		PhysicsVehicleKeyboardInput keys = car.AddComponent<PhysicsVehicleKeyboardInput>();
		keys.throttle = true;
		keys.steering = mobile == false;
		keys.assistance = 0.3f;
		if (mobile == true)
		{
			PhysicsVehicleVirtualJoystickInput drag = car.AddComponent<PhysicsVehicleVirtualJoystickInput>();
			drag.sensitivity = 1f / Time.fixedDeltaTime;
			drag.assistance = 0.3f;
		}
		car.AddComponent<PhysicsVehicleCrash>();
		using (Engine.Prefabs()) car.AddComponent<PhysicsVehicleCrashParticles>().effect = Scenery.Effect("Sparks", "Sparks");
		car.AddComponent<PhysicsVehicleBoost>();
		car.AddComponent<PhysicsVehicleSpeedController>();
		return car;
	}

	/// <summary>Five studs, 2 m apart along the road from z, under their line.</summary>
	static void StudLine(float x, float z, float y = 0.8f)
	{
		GameObject line = new GameObject("Studs" + z);
		for (int i = 0; i < 5; i++)
		{
			GameObject stud = LevelScene.Child(line, "Stud" + i);
			stud.tag = "Stud";
			stud.transform.position = new Vector3(x, y, z + 2f * i);
			stud.AddComponent<SphereCollider>().isTrigger = true;
			stud.AddComponent<Collectable>();
		}
	}

	static Transform Point(string name, float z, float x = 0f)
	{
		GameObject point = new GameObject(name);
		point.transform.position = new Vector3(x, 0.45f, z);
		return point.transform;
	}

	static GameObject Box(string name, string tag, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}
}

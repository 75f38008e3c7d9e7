/*
 * Tests city traffic: which vehicles and walkers spawn, how they move through track joints, how
 * they queue at closed joints, the traffic light phases, removal of stuck cars, pausing far from
 * the view, and parked and random vehicles. The helpers load the city with three frames, unlock
 * NC01 for 500 studs, and split TrafficAgents into vehicles and walkers. Put moves an agent's
 * Runner onto a named track. Several tests stop coroutines, force stops or write joint open arrays
 * by hand to set up the situation they assert.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests
{
	static void City()
	{
		Play.Fresh();
		Play.Load("City", 3);
	}

	static void UnlockNC01()
	{
		User.instance.AddStuds(500);
		Steps.Click("City/NC01/Locked/UINeighborhood/Unlock");
		Engine.Run(3);
	}

	static TrafficAgent[] Agents(bool vehicles)
	{
		// An agent counts as a vehicle when it has a GenericCarAudio; true selects vehicles and
		// false selects walkers.
		return Object.FindObjectsOfType<TrafficAgent>().Where(a => (a.GetComponent<GenericCarAudio>() != null) == vehicles).ToArray();
	}

	static Track On(Component agent)
	{
		return agent.GetComponent<Runner>().track;
	}

	static Track Track(string name)
	{
		return Object.FindObjectsOfType<Track>().First(t => t.name == name);
	}

	static bool Sidewalk(Track track)
	{
		// A track is a sidewalk when its grandparent's name contains Pedestrian.
		return track.transform.parent.parent.name.Contains("Pedestrian");
	}

	static string Neighborhood(Component agent)
	{
		// global:: is needed because this class's own Neighborhood method hides the type of that
		// name.
		return On(agent).gameObject.GetComponentInParents<global::Neighborhood>().neighborhoodId;
	}

	static bool Green(TrafficIntersection lights)
	{
		// The lights count as green while any exit of any joint in any direction is open.
		return lights.directions.Any(d => d.joints.Any(j => j.open.Any(o => o)));
	}

	static Runner Put(TrafficAgent agent, string track)
	{
		Runner runner = agent.GetComponent<Runner>();
		runner.JumpToJoint(Track(track));
		return runner;
	}

	[Fact]
	public void UnlockedVehiclesAndMinifigsAppearOnTheUnlockedRoadsAndANewNeighborhoodBringsItsOwn()
	{
		Play.Fresh();
		Play.Load("Plaza");
		Steps.Click("UI/Confirm/Valid");
		Play.Load("City", 3);

		TrafficAgent[] vehicles = Agents(true);
		Assert.Equal(4, vehicles.Length);
		foreach (TrafficAgent car in vehicles)
		{
			Assert.False(Sidewalk(On(car)));
			Assert.Equal("NA01", Neighborhood(car));
			// Police cars are expected to be 6 long and every other vehicle 12. The collider depth
			// must match, and anything over 10 must sound as a truck.
			float length = car.GetComponentInChildren<Vehicle>().name == "prefab_policeCar" ? 6f : 12f;
			Assert.Equal(length, car.length, 3);
			Assert.Equal(length, car.GetComponent<BoxCollider>().size.z, 3);
			Assert.Equal(length > 10f ? GenericCarAudio.VehicleType.Truck : GenericCarAudio.VehicleType.Car, car.GetComponent<GenericCarAudio>().type);
		}
		TrafficAgent[] walkers = Agents(false);
		Assert.Equal(9, walkers.Length);
		Assert.All(walkers, w => Assert.True(Sidewalk(On(w)) && w.GetComponentInChildren<Animator>() != null));
		Assert.Equal(new[] { "custom_minifig_0", "custom_minifig_1", "custom_minifig_2" }, walkers.Select(w => w.name).Where(n => n.StartsWith("custom")).OrderBy(n => n));
		// W to E is a dead end until NC01 is unlocked, and no longer one after.
		Assert.True(Track("W to E").deadEnd);

		UnlockNC01();
		Assert.Equal(2, Agents(true).Count(a => Neighborhood(a) == "NC01"));
		Assert.Equal(3, Agents(false).Count(a => Neighborhood(a) == "NC01"));
		Assert.False(Track("W to E").deadEnd);
	}

	[Fact]
	public void AgentsFollowTheirTracksThroughTheJointsWithoutRunningIntoEachOther()
	{
		City();
		Dictionary<TrafficAgent, Vector3> start = Object.FindObjectsOfType<TrafficAgent>().ToDictionary(a => a, a => a.transform.position);
		Dictionary<TrafficAgent, Track> last = start.Keys.ToDictionary(a => a, On);
		HashSet<string> taken = new HashSet<string>();
		// Every frame, an agent that changed track must be on a track its previous joint connects
		// to. Sorted by current position, each agent's back must be at or past the front of the
		// one behind it.
		for (int frame = 0; frame < 3000; frame++)
		{
			Engine.Frame();
			foreach (IGrouping<Track, TrafficAgent> lane in Object.FindObjectsOfType<TrafficAgent>().GroupBy(On))
			{
				taken.Add(lane.Key.name);
				foreach (TrafficAgent agent in lane.Where(a => last[a] != lane.Key)) Assert.Contains(lane.Key, last[agent].joint.connections);
				foreach (TrafficAgent agent in lane) last[agent] = lane.Key;
				TrafficAgent[] line = lane.OrderBy(a => a.current).ToArray();
				for (int i = 1; i < line.Length; i++) Assert.True(line[i].back >= line[i - 1].front, lane.Key.name + " at frame " + frame);
			}
		}
		Assert.Contains(taken, name => name.Contains(" to "));
		Assert.Contains("Crosswalk", taken);
		// The two turns that are dead ends in the locked city must never be taken, while junction
		// turns and the crosswalk must be.
		Assert.DoesNotContain("W to E", taken);
		Assert.DoesNotContain("N to E", taken);
		Assert.All(start, p => Assert.NotEqual(p.Value, p.Key.transform.position));
	}

	[Fact]
	public void VehiclesQueueAtAClosedJointGoOnWhenItOpensAndLeaveTheRoadsAtADeadEnd()
	{
		City();
		// Stopping the intersection's coroutines freezes the light cycle, and an array of three
		// falses closes every exit of the West eastbound joint.
		Object.FindObjectOfType<TrafficIntersection>().StopAllCoroutines();
		Track("West eastbound").joint.open = new bool[3];
		foreach (TrafficAgent car in Agents(true)) Put(car, "West westbound");
		Engine.RunSeconds(40f);
		TrafficAgent[] queue = Agents(true).Where(a => On(a).name == "West eastbound").OrderByDescending(a => a.current).ToArray();
		Assert.Equal(4, queue.Length);
		// The lead car must stop about one spacing short of the track's end, and each car behind
		// about one spacing back, within 1 unit; with a length of 50 and a spacing of 2, the lead
		// front lies between 47 and 49.
		Assert.InRange(queue[0].front, Track("West eastbound").length - queue[0].spacing - 1f, Track("West eastbound").length - queue[0].spacing + 1f);
		for (int i = 1; i < queue.Length; i++) Assert.InRange(queue[i - 1].back - queue[i].front, queue[i].spacing - 1f, queue[i].spacing + 1f);
		Assert.All(queue, a => Assert.True(a.GetComponent<Movement>().maxSpeed < 0.1f));

		Track("West eastbound").joint.open = new bool[] { true, true, true };
		Engine.RunSeconds(2f);
		Assert.Equal("W to N", On(queue[0]).name);

		Put(queue[0], "W to E");
		Engine.RunSeconds(5f);
		// A destroyed Unity object compares equal to null, so this checks the car was removed at
		// the dead end.
		Assert.True(queue[0] == null);
	}

	[Fact]
	public void AtAJointAnAgentChoosesAnExitThatLeadsOnAndIsNotBusy()
	{
		City();
		TrafficAgent[] cars = Agents(true);
		foreach (TrafficAgent car in cars) Put(car, "West westbound");
		// Put straight onto West eastbound, the first car reads directionWeight -1. After it is
		// reset to 0 and two stopped cars are placed on North northbound, an 85-unit move must
		// still take it into W to N.
		Assert.Equal(-1f, Put(cars[0], "West eastbound").directionWeight);

		cars[1].forceStop = cars[2].forceStop = true;
		Put(cars[1], "North northbound").Move(20f);
		Put(cars[2], "North northbound").Move(10f);
		cars[0].GetComponent<Runner>().directionWeight = 0f;
		Assert.Equal(0f, Put(cars[0], "West eastbound").directionWeight);
		cars[0].GetComponent<Runner>().Move(85f);
		Assert.Equal("W to N", On(cars[0]).name);
	}

	[Fact]
	public void TheLightsOpenOneApproachAtATimeAndHeldPedestriansCrossWhileAllAreClosed()
	{
		City();
		TrafficIntersection lights = Object.FindObjectOfType<TrafficIntersection>();
		bool[] opened = new bool[2];
		bool crossed = false;
		HashSet<TrafficAgent> held = new HashSet<TrafficAgent>();
		for (int frame = 0; frame < 3000; frame++)
		{
			Engine.Frame();
			// The two approaches must never be open in the same frame, and each must open at some
			// point within 3000 frames.
			bool[] open = lights.directions.Select(d => d.joints.Any(j => j.open.Any(o => o))).ToArray();
			Assert.False(open[0] && open[1]);
			opened[0] |= open[0];
			opened[1] |= open[1];
			foreach (TrafficAgent walker in Agents(false).Where(w => On(w).name == "Crosswalk"))
			{
				// A walker seen with forceStop stays in the set, so later frames still check it
				// even after forceStop is off. While at runner index 1 or 2, it may only be there
				// with both approaches closed.
				if (walker.forceStop) held.Add(walker);
				int index = walker.GetComponent<Runner>().index;
				if (!held.Contains(walker) || index < 1 || index > 2) continue;
				Assert.False(open[0] || open[1]);
				crossed = true;
			}
		}
		Assert.Equal(new[] { true, true }, opened);
		Assert.True(crossed);
	}

	[Fact]
	public void TheIntersectionRemovesAVehicleStuckInIt()
	{
		City();
		TrafficAgent car = Agents(true).First(a => !On(a).name.Contains(" to "));
		car.forceStop = true;
		Put(car, "W to N");
		Engine.RunSeconds(20f);
		Assert.True(car == null);

		// One stuck at each of the next two green lights, the second phase's too.
		TrafficIntersection lights = Object.FindObjectOfType<TrafficIntersection>();
		// Each pass waits out the current green and then the red, places a stuck car at the start
		// of a fresh green, and gives it up to 30 seconds to be removed.
		for (int green = 0; green < 2; green++)
		{
			while (Green(lights)) Engine.Frame();
			while (!Green(lights)) Engine.Frame();
			car = Agents(true).First(a => !On(a).name.Contains(" to "));
			car.forceStop = true;
			Put(car, "W to N");
			for (float t = 0f; car != null && t < 30f; t += Engine.frameStep) Engine.Frame();
			Assert.True(car == null);
		}
	}

	[Fact]
	public void APedestrianGoneBeforeItCrossesHoldsUpNoLight()
	{
		City();
		TrafficIntersection lights = Object.FindObjectOfType<TrafficIntersection>();
		TrafficAgent walker = null;
		while (walker == null)
		{
			Engine.Frame();
			walker = Agents(false).FirstOrDefault(w => w.forceStop);
		}
		// A walker that was being held is destroyed. Over 40 seconds, the count of changes from
		// not green to green must reach three.
		Object.Destroy(walker.gameObject);
		int greens = 0;
		for (float t = 0f; t < 40f; t += Engine.frameStep)
		{
			bool was = Green(lights);
			Engine.Frame();
			if (Green(lights) && !was) greens++;
		}
		Assert.True(greens >= 3, greens + " green lights");
	}

	[Fact]
	public void ACityWithoutSidewalksStartsWithNoPedestrians()
	{
		Play.Fresh();
		Engine.LoadLevel("City");
		// Sidewalks are turned off after the load but before any frame runs, so spawning finds
		// none and no error may be logged.
		foreach (Track sidewalk in Object.FindObjectsOfType<Track>().Where(Sidewalk)) sidewalk.gameObject.SetActive(false);
		Engine.Run(3);
		Assert.Empty(Agents(false));
		Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Error"));
	}

	[Fact]
	public void PlanesAndBoatsCircleTheirTracksAndPlanesBankInTheTurns()
	{
		City();
		Transform model = Object.FindObjectOfType<AirplaneRotation>().transform;
		Runner plane = model.parent.GetComponent<Runner>();
		Runner boat = Object.FindObjectsOfType<Runner>().First(r => r.track != null && r.track.name == "Waterway");
		float bank = 0f;
		for (float t = 0f; t < 25f; t += Engine.frameStep)
		{
			Engine.Frame();
			// DeltaAngle maps the z angle into -180 to 180, so a reading of 350 counts as a bank
			// of 10.
			bank = Mathf.Max(bank, Mathf.Abs(Mathf.DeltaAngle(0f, model.localEulerAngles.z)));
		}
		Assert.Equal("Airway", plane.track.name);
		// A distance greater than the track's length means the plane has gone past one full lap.
		Assert.True(plane.totalDistance > plane.track.length);
		Assert.InRange(bank, 10f, 30f);
		Assert.Equal("Waterway", boat.track.name);
		Assert.True(boat.totalDistance > 100f);
	}

	[Fact]
	public void AgentsFarFromTheViewArePausedAndTheOthersSoundAndAnimateByTheirSpeed()
	{
		City();
		UnlockNC01();
		Engine.RunSeconds(40f);
		TrafficAgent[] paused = Object.FindObjectsOfType<TrafficAgent>().Where(a => !a.GetComponent<Movement>().enabled).ToArray();
		Assert.NotEmpty(paused);
		// Every paused agent must be beyond x 55, and every agent below x 40 must be enabled and
		// moving; agents between 40 and 55 are not checked.
		Assert.All(paused, a => Assert.True(a.transform.position.x > 55f));
		Assert.All(Object.FindObjectsOfType<TrafficAgent>().Where(a => a.transform.position.x < 40f), a => Assert.True(a.enabled && a.GetComponent<Movement>().enabled));
		foreach (TrafficAgent car in Agents(true).Where(a => a.enabled))
		{
			float speed = car.GetComponent<Movement>().maxSpeed;
			string kind = car.length > 10f ? "truck" : "car";
			// The engine clip follows length (over 10 is a truck) and speed (over 0.5 is moving).
			Assert.Equal("Sfx_Other_vehicle's_engine_" + kind + (speed > 0.5f ? "_moving_loop" : "_still_loop"), car.GetComponent<AudioSource>().clip.name);
		}
		foreach (TrafficAgent walker in Agents(false).Where(a => a.enabled))
		{
			Assert.Equal(walker.GetComponent<Movement>().maxSpeed, walker.GetComponentInChildren<Animator>().GetFloat("speed"));
		}
	}

	[Fact]
	public void ARandomCarFindsAStreetAndTheGarageDoorSlidesItsPanelsUpItsTrack()
	{
		City();
		Track street = Host.Find("City/NA01/Active/RandomCar").GetComponent<Runner>().track;
		Assert.False(Sidewalk(street));
		Assert.NotNull(street.GetComponent<TrafficStreet>());

		Runner[] panels = Host.Find("City/NA01/Active/GarageDoor").GetComponentsInChildren<Runner>();
		Steps.Click("City/NA01/Active/GarageDoor");
		Engine.RunSeconds(1.5f);
		// Panel heights are rounded to two places and compared in child order, once after opening
		// and once after closing.
		Assert.Equal(new[] { 2.9f, 3.9f }, panels.Select(p => (float)System.Math.Round(p.transform.position.y, 2)));
		Steps.Click("City/NA01/Active/GarageDoor");
		Engine.RunSeconds(1.5f);
		Assert.Equal(new[] { 0f, 1f }, panels.Select(p => (float)System.Math.Round(p.transform.position.y, 2)));
	}

	[Fact]
	public void EachUnlockedNeighborhoodShowsOneCityEvent()
	{
		City();
		Transform na01 = Host.Find("City/NA01/Active/Events/Spot").transform, nc01 = Host.Find("City/NC01/Active/Events/Spot").transform;
		Assert.Equal(1, na01.childCount);
		Assert.Equal(0, nc01.childCount);
		UnlockNC01();
		Assert.Equal(1, nc01.childCount);
		// A second, visual unlock must not add another event.
		Host.Find("City/NC01").GetComponent<global::Neighborhood>().Unlock(global::Neighborhood.UnlockType.Visual);
		Assert.Equal(1, nc01.childCount);
	}

	[Fact]
	public void EachParkedSpotHoldsAnUnlockedVehicleOfItsTypeWithItsBoxFittedToIt()
	{
		City();
		foreach (string path in new[] { "City/NA01/Active/ParkedCar", "Circuits/Sea/ParkedBoat" })
		{
			SpawnRandomVehicle spot = Host.Find(path).GetComponent<SpawnRandomVehicle>();
			Vehicle vehicle = spot.GetComponentInChildren<Vehicle>();
			Assert.Equal(spot.type, vehicle.type);
			Assert.True(VehiclePartController.instance.IsUnlocked(vehicle.name));
			// The vehicle must sit on its spot, and the spot's box must match the mesh's local
			// bounds in both size and centre.
			Assert.Equal(vehicle.transform.position, spot.transform.position);
			Bounds body = vehicle.GetComponent<MeshRenderer>().localBounds;
			Assert.Equal(body.size, spot.GetComponent<BoxCollider>().size);
			Assert.Equal(body.center, spot.GetComponent<BoxCollider>().center);
		}
	}
}

/*
 * Plays driving and other minigame levels with held axes, drags, stick input and clicks, and
 * checks car motion, steering, stud boosts, crashes, resets, speed zones, races, the lap timer,
 * and the raid, firefighter and rescue levels. Drive loads a level fresh and holds Vertical at 1.
 * Won opens the results and reports whether the win popup shows. Positions and angles come from
 * simulated physics, so most are checked against ranges.
 */
using UnityEngine;
using Xunit;

public class DrivingTests
{
	/// <summary>
	/// The player is looked up by tag on each access, so after another Drive it refers to the newly
	/// loaded car.
	/// </summary>
	static GameObject Player { get { return GameObject.FindWithTag("Player"); } }

	static void Drive(string level)
	{
		Play.Fresh();
		Play.Load(level);
		// The axis stays held until a later Steps.Axis changes it.
		Steps.Axis("Vertical=1");
	}

	static bool Won()
	{
		Steps.Results();
		return Host.Find("Popups/ResultsWin").activeSelf;
	}

	[Fact]
	public void HeldKeysDriveTheCarOnItsWheelsAlongTheRoadToTheEnd()
	{
		Drive("Emergency_01");
		Engine.RunSeconds(3f);
		// After 3 s at full throttle the car is 30–60 units along z and rides on its wheels at a
		// height of 0.4–0.5.
		Assert.InRange(Player.transform.position.z, 30f, 60f);
		Assert.InRange(Player.transform.position.y, 0.4f, 0.5f);
		Assert.True(Won());
		// The saved wins list must show 1 in its sixth slot after this win.
		Assert.Contains("<wins><int>0</int><int>0</int><int>0</int><int>0</int><int>0</int><int>1</int>", Host.SavedProgress(UserSaveFormat.Prefs));
	}

	[Fact]
	public void AKeySteersTheCarWithTheRoadsAssistanceAndADragSteersItOnMobile()
	{
		Drive("Emergency_01");
		Engine.RunSeconds(2f);
		Steps.Axis("Horizontal=1");
		Engine.RunSeconds(0.3f);
		// 0.3 s of right steering turns the car 5–40 degrees. After release the road turns it back
		// to within 1 degree of 0; eulerAngles wraps, so a value just below 360 is also accepted.
		Assert.InRange(Player.transform.eulerAngles.y, 5f, 40f);
		Steps.Axis("Horizontal=0");
		Engine.RunSeconds(3f);
		Assert.True(Player.transform.eulerAngles.y < 1f || Player.transform.eulerAngles.y > 359f);

		Drive("Chase_01_M");
		Engine.RunSeconds(2f);
		Steps.Drag("-150,15");
		// A leftward drag of 150 turns the car left, to 300–355 degrees.
		Assert.InRange(Player.transform.eulerAngles.y, 300f, 355f);

		// Physics at half the frame rate: one of two drags is pressed in a frame with no physics step.
		Drive("Chase_01_M");
		Engine.RunSeconds(2f);
		Time.fixedDeltaTime = 0.04f;
		foreach (string drag in new string[] { "-150,5,300,384", "-300,5,900,384" })
		{
			float heading = Player.transform.eulerAngles.y;
			Steps.Drag(drag);
			// Mathf.DeltaAngle gives the signed shortest turn, so a negative value means a left
			// turn regardless of the wrap at 0/360.
			Assert.True(Mathf.DeltaAngle(heading, Player.transform.eulerAngles.y) < 0f);
		}
	}

	[Fact]
	public void FiveStudsOfALineInTimeCountAndBoostTheCarForThreeSeconds()
	{
		Drive("Emergency_01");
		StudCounter counter = Object.FindObjectOfType<StudCounter>();
		PhysicsVehicle vehicle = Player.GetComponent<PhysicsVehicle>();
		// Runs at most 500 frames until 5 studs are counted. The extra frame lets the HUD and the
		// boost react before the asserts.
		for (int i = 0; i < 500 && counter.studs < 5; i++) Engine.Frame();
		Engine.Frame();
		Assert.Equal("5$", Host.Find("HUD/Studs").GetComponent<UILabel>().text);
		Assert.Null(Host.Find("Studs40"). GetComponentInChildren<Collectable>());
		// The boost doubles the force for 3 s: it is still 2 after 2 s and back to 1 after 3.1 s,
		// when the motion blur is also off.
		Assert.Equal(2f, vehicle.forceMultiplier);
		Assert.True(Camera.main.GetComponent<MotionBlur>().enabled);
		Engine.RunSeconds(2f);
		Assert.Equal(2f, vehicle.forceMultiplier);
		Engine.RunSeconds(1.1f);
		Assert.Equal(1f, vehicle.forceMultiplier);
		Assert.False(Camera.main.GetComponent<MotionBlur>().enabled);
	}

	[Fact]
	public void StudsCollectedTooSlowlyGiveNoBoost()
	{
		Drive("Emergency_01");
		Steps.Axis("Vertical=0.3");
		// At 0.3 throttle, 12 s collects the same 5 studs but too slowly, so the multiplier stays
		// 1.
		Engine.RunSeconds(12f);
		Assert.Equal(5, Object.FindObjectOfType<StudCounter>().studs);
		Assert.Equal(1f, Player.GetComponent<PhysicsVehicle>().forceMultiplier);
	}

	[Fact]
	public void AWallCrashSparksStopsTheCarThenPutsItBackOnTheRoadFacingAlongIt()
	{
		Drive("Emergency_01");
		Engine.RunSeconds(1.5f);
		Steps.Axis("Horizontal=1");
		Engine.RunSeconds(1f);
		Assert.True(Object.FindObjectOfType<SkidmarkController>().count > 0);
		// Steering right from 1.5 s hits the wall within 1 s. This leaves skidmarks, sets force
		// and velocity to 0, and spawns sparks near x 6.
		Assert.Equal(0f, Player.GetComponent<PhysicsVehicle>().forceMultiplier);
		Assert.Equal(0f, Player.rigidbody.velocity.magnitude);
		Assert.Equal(6f, Host.Find("Sparks(Clone)").transform.position.x, 1);
		Steps.Axis("Horizontal=0");
		Engine.RunSeconds(2.2f);
		// 2.2 s later the car is back at x 0, z 20–21, heading 0, and within another second it has
		// driven past z 25.
		Assert.Equal(0f, Player.transform.position.x);
		Assert.InRange(Player.transform.position.z, 20f, 21f);
		Assert.Equal(0f, Player.transform.eulerAngles.y);
		Engine.RunSeconds(1f);
		Assert.True(Player.transform.position.z > 25f);
	}

	[Fact]
	public void ACarSwitchedOffInACrashDrivesOnWhenSwitchedOnAgain()
	{
		Drive("Emergency_01");
		Engine.RunSeconds(1.5f);
		Steps.Axis("Horizontal=1");
		Engine.RunSeconds(1f);
		GameObject car = Player;
		Assert.Equal(0f, car.GetComponent<PhysicsVehicle>().forceMultiplier);
		// Turning the car off and on mid-crash must not leave it stuck: after 3 s the multiplier
		// is 1 and the speed is above 5.
		car.SetActive(false);
		car.SetActive(true);
		Steps.Axis("Horizontal=0");
		Engine.RunSeconds(3f);
		Assert.Equal(1f, Player.GetComponent<PhysicsVehicle>().forceMultiplier);
		Assert.True(Player.rigidbody.velocity.magnitude > 5f);
	}

	[Fact]
	public void ACarTurnedAroundIsTurnedBackWithinTheRoadsRangeAndAStallPutsItBack()
	{
		Play.Fresh();
		Play.Load("Emergency_01");
		Player.transform.rotation = Quaternion.AngleAxis(170f, Vector3.up);
		Engine.Frame();
		// A heading of 170 is brought to 105 within one frame.
		Assert.Equal(105f, Player.transform.eulerAngles.y, 1);
		Player.transform.position = new Vector3(2f, 0.45f, 50f);
		Engine.RunSeconds(2.1f);
		// Assert.Equal compares with the stub's exact Equals, not its approximate ==, so the reset
		// must land on (0, 0.5, 40) exactly, 2.1 s after the car is left at (2, 0.45, 50).
		Assert.Equal(new Vector3(0f, 0.5f, 40f), Player.transform.position);
	}

	[Fact]
	public void ASpeedZoneHalvesTheCarsSpeed()
	{
		Drive("Emergency_01");
		// Drives for at most 1000 frames until z reaches 195. 0.2 s later the speed must be 40–60%
		// of what it was; from 20, for example, that is 8–12.
		for (int i = 0; i < 1000 && Player.transform.position.z < 195f; i++) Engine.Frame();
		float speed = Player.rigidbody.velocity.magnitude;
		Engine.RunSeconds(0.2f);
		Assert.InRange(Player.rigidbody.velocity.magnitude, speed * 0.4f, speed * 0.6f);
	}

	[Fact]
	public void ThePoliceCarCatchesTheThiefAndTheRoadClosesOpensAndBlocksOnTheWay()
	{
		Drive("Chase_01_M");
		Assert.False(Host.Find("Road/Fence").activeSelf);
		Engine.RunSeconds(3f);
		Assert.True(Host.Find("Road/Fence").activeSelf);
		// The fence is off at the start and on after 3 s. The capture count goes from 0/1 to 1/1
		// with the win, after which the cone is shown and the gate hidden.
		Assert.Equal("0/1", Host.Find("HUD/Capture").GetComponent<UILabel>().text);
		Assert.True(Won());
		Assert.Equal("1/1", Host.Find("HUD/Capture").GetComponent<UILabel>().text);
		Assert.True(Host.Find("Road/Cone").activeSelf);
		Assert.False(Host.Find("Road/Gate").activeSelf);
	}

	[Fact]
	public void TheRaceIsWonAheadOfTheOpponentAndLostBehindIt()
	{
		Drive("Track_03_road_Mobile");
		Engine.RunSeconds(4.5f);
		// Full throttle wins with the car at z 0–0.5 after 4.5 s; at half throttle the same race
		// is lost.
		Assert.InRange(Player.transform.position.z, 0f, 0.5f);
		Assert.True(Won());

		Drive("Track_03_road_Mobile");
		Steps.Axis("Vertical=0.5");
		Assert.False(Won());
	}

	[Fact]
	public void TheLapTimerCountsSecondsPastTheMinuteAndLeavesOutAPause()
	{
		Drive("Track_03_road_Mobile");
		TimerLaps timer = Object.FindObjectOfType<TimerLaps>();
		Engine.RunSeconds(62f);
		timer.Pause();
		Engine.RunSeconds(5f);
		timer.Resume();
		Engine.RunSeconds(1f);
		// 62 s running plus 1 s after the 5 s pause makes 63 s, shown as 0:1:3, so the pause is
		// not counted.
		Assert.StartsWith("0:1:3.", GUI.labels[0]);
	}

	[Fact]
	public void RacersThatTouchSpinOffAndComeBackSetBackOnTheirTrack()
	{
		Drive("Track_03_road_Mobile");
		GameObject bot = Object.FindObjectOfType<RacerBot>().gameObject;
		Engine.RunSeconds(1f);
		// A bot placed 1.5 units beside the player counts as a touch. Both racers derail and the
		// follow camera stops, the body is spun at 0.5 s, and by 1.1 s all is restored.
		bot.transform.position = Player.transform.position + new Vector3(1.5f, 0f, 0f);
		Engine.Frame();
		Assert.True(Player.GetComponent<Derailer>().derailed);
		Assert.True(bot.GetComponent<Derailer>().derailed);
		Assert.False(Camera.main.GetComponent<CameraFollow>().enabled);
		Engine.RunSeconds(0.5f);
		Assert.NotEqual(Quaternion.identity, Player.transform.Find("Body").localRotation);
		Engine.RunSeconds(0.6f);
		Assert.False(Player.GetComponent<Derailer>().derailed);
		Assert.True(Camera.main.GetComponent<CameraFollow>().enabled);
		Assert.Equal(Quaternion.identity, Player.transform.Find("Body").localRotation);
	}

	[Fact]
	public void TheRaidRunnerRunsMovesByTheJoystickJumpsAndReachesTheFlag()
	{
		Play.Fresh();
		Play.Load("Thief_Raid_Flag_Easy");
		Engine.RunSeconds(2.1f);
		Steps.Stick("1,0,20");
		// After the wait, stick input to the right moves the runner to x ≈ 2, checked to one
		// decimal.
		Assert.Equal(2f, Player.transform.position.x, 1);
		Steps.Click("HUD/Jump/CatchButton");
		Engine.RunSeconds(0.5f);
		Assert.True(Player.transform.position.y > 2f);
		Assert.True(Won());
	}

	[Fact]
	public void TheHosePutsOutTheFiresItIsHeldOnAndTheLastOneWins()
	{
		Play.Fresh();
		Play.Load("Firefighter_01_M");
		Steps.Drag("0,30");
		Assert.True(Host.Find("Building/Fire1").activeSelf);
		Steps.Drag("0,30");
		// Fire1 is still burning after the first drag and is out after the second.
		Assert.False(Host.Find("Building/Fire1").activeSelf);
		Steps.Click("Truck/Ladder");
		Engine.RunSeconds(1f);
		// One second after the ladder is clicked it stands at 60 degrees, ready for the last drag
		// that wins.
		Assert.Equal(60f, Host.Find("Truck/Ladder").GetComponent<EaseBetweenAngle>().CurrentAngle);
		Steps.Drag("0,60,678,450");
		Assert.True(Won());
	}

	[Fact]
	public void TheTornadoThrowsTheHelicopterBackAndTheBoatTakesTheRescued()
	{
		Play.Fresh();
		Play.Load("CGR_01");
		Engine.RunSeconds(2f);
		Steps.Stick("0,1,150");
		// After the first stick push the helicopter is at z 40–46; a longer push finishes the
		// level with a win.
		Assert.InRange(Player.transform.position.z, 40f, 46f);
		Steps.Stick("0,1,250");
		Assert.True(Won());
	}
}

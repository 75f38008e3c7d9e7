/*
 * Tests scenery behaviour in loaded scenes: eased doors and ladders, the dragged garage door, the
 * hover highlight, delayed figure animations, smoke clean-up, the windmill, pedestrian animation,
 * boot-screen art for the screen width, the city's fog and stud, and the garage icon grid. Each
 * test boots a fresh save and loads its scene through Play. It then advances time with
 * Engine.RunSeconds or Engine.Frame and drives the pointer with Steps. The two helpers fetch a
 * component from the object found at a scene path. Timed assertions bracket values between points
 * in time, so their thresholds depend on the elapsed seconds passed just before them.
 */
using UnityEngine;
using Xunit;

public class SceneryTests
{
	static T Get<T>(string path) where T : Component { return Host.Find(path).GetComponent<T>(); }

	static Animator Animated(string path) { return Get<Animator>(path); }

	[Fact]
	public void ADoorAndALadderOpenEasedOnAClickAndAGarageDoorRollsUpAsItIsDragged()
	{
		Play.Fresh();
		Play.Load("City");
		RotatableObject door = Get<RotatableObject>("Scenery/Door");
		Steps.Click("Scenery/Door");
		Steps.Click("Scenery/FireTruck/Ladder");
		// Half a second in, the door's position and its yaw must both be partway, which shows
		// eased motion rather than a jump. By 1.1 seconds the door is at 90 degrees.
		Engine.RunSeconds(0.5f);
		Assert.InRange(door.position, 0.2f, 0.8f);
		Assert.InRange(door.transform.localEulerAngles.y, 10f, 80f);
		Engine.RunSeconds(0.6f);
		Assert.Equal(90f, door.transform.localEulerAngles.y, 2);
		EaseBetweenAngle ladder = Get<EaseBetweenAngle>("Scenery/FireTruck/Ladder");
		Assert.Equal(60f, ladder.CurrentAngle);
		// After Cancel, the next click must take the ladder off 60 degrees, to between 5 and 30
		// after 0.3 seconds.
		ladder.Cancel();
		Steps.Click("Scenery/FireTruck/Ladder");
		Engine.RunSeconds(0.3f);
		Assert.InRange(ladder.CurrentAngle, 5f, 30f);
		Steps.Click("Scenery/Door");
		Engine.RunSeconds(1.1f);
		Assert.Equal(0f, door.position);

		GarageDoor garage = Get<GarageDoor>("Scenery/GarageDoor");
		// The pointer is placed over the garage door first, so the pull that follows counts as a
		// drag started on it.
		Steps.Point("Scenery/GarageDoor");
		Steps.Pull("2");
		Assert.InRange(garage.position, 0.1f, 0.9f);
		// The panel runner's travelled distance must equal position times scale, which ties the
		// track movement to the drag.
		Assert.Equal(garage.position * garage.scale, garage.GetComponentInChildren<Runner>().totalDistance, 3);
	}

	[Fact]
	public void ADragStartedOffTheGarageDoorMovesNothingAndTheDoorStopsAtTheTopOfItsTrack()
	{
		Play.Fresh();
		Play.Load("City");
		GarageDoor garage = Get<GarageDoor>("Scenery/GarageDoor");
		// A drag that starts over the plain door leaves the garage at 0. The long pull on the
		// garage then stops at 1 with 3.9 travelled, which makes the scale 3.9 under the rule
		// checked in the previous test.
		Steps.Point("Scenery/Door");
		Steps.Pull("20");
		Assert.Equal(0f, garage.position);
		Steps.Point("Scenery/GarageDoor");
		Steps.Pull("40");
		Assert.Equal(1f, garage.position);
		Assert.Equal(3.9f, garage.GetComponentInChildren<Runner>().totalDistance, 3);
	}

	[Fact]
	public void TheLadderSwingsToTheSideOfTheClickChosenOnlyAtRest()
	{
		Play.Fresh();
		Play.Load("City");
		Transform ladder = Host.Find("Scenery/FireTruck/Ladder").transform;
		// Three seconds let the ladder come to rest before the click picks its side.
		Engine.RunSeconds(3f);
		Vector3 left = Camera.main.WorldToScreenPoint(ladder.position - ladder.parent.right * 0.8f) - Camera.main.WorldToScreenPoint(ladder.position);
		// The offset is the screen vector from the ladder to a point 0.8 units along the truck's
		// negative right axis. It is formatted with the invariant culture so the decimal separator
		// cannot clash with the commas in the argument.
		Steps.Point(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Scenery/FireTruck/Ladder,{0},{1}", left.x, left.y));
		Steps.Click("Scenery/FireTruck/Ladder");
		Engine.RunSeconds(0.3f);
		// Asking for the other side in mid-swing must not change the side already chosen; the
		// ladder ends at 300 degrees about x.
		ladder.GetComponent<RotateLadder>().Direction(ladder.position + ladder.parent.right);
		Engine.RunSeconds(1f);
		Assert.Equal(300f, ladder.localEulerAngles.x, 2);
	}

	[Fact]
	public void TheWheelTurnsTheLadderUnderThePointerAndADragOnItSwingsIt()
	{
		Play.Fresh();
		Play.Load("Firefighter_01_M");
		EaseBetweenAngle ladder = Get<EaseBetweenAngle>("Truck/Ladder");
		// A scroll with the pointer off the ladder leaves it at 0. Five scrolls over it reach 30
		// degrees once settled.
		Steps.Scroll("1");
		Assert.Equal(0f, ladder.CurrentAngle);
		Steps.Point("Truck/Ladder");
		for (int i = 0; i < 5; i++) Steps.Scroll("1");
		Engine.RunSeconds(1f);
		Assert.Equal(30f, ladder.CurrentAngle, 0);
		Steps.Scroll("-1");
		Engine.RunSeconds(1f);
		// The angle after one reverse notch must hold for another second, so scrolling leaves no
		// easing running.
		float scrolled = ladder.CurrentAngle;
		Assert.True(scrolled < 29f);
		Engine.RunSeconds(1f);
		Assert.Equal(scrolled, ladder.CurrentAngle, 1);
		Steps.Swipe("Truck/Ladder,0,-100");
		Assert.True(ladder.CurrentAngle > scrolled + 2f);

		// Eased in, a ladder let go after a drag stays where it was dragged and a click opens it on from there.
		ladder.ease = Interpolate.Ease(Interpolate.EaseType.EaseInQuad);
		Steps.Swipe("Truck/Ladder,0,-100");
		float dragged = ladder.CurrentAngle;
		Engine.RunSeconds(1f);
		Assert.Equal(dragged, ladder.CurrentAngle, 0);
		Steps.Click("Truck/Ladder");
		// The click carries on from the dragged angle: right after it, the angle is at most 3
		// degrees past it.
		Assert.InRange(ladder.CurrentAngle, dragged, dragged + 3f);
	}

	[Fact]
	public void TheHoverHighlightFollowsTheFigureUnderThePointer()
	{
		Play.Fresh();
		Play.Load("Plaza");
		Steps.Point("Figures/Figure2");
		Assert.True(Host.Find("UI/Interaction/Highlight").activeSelf);
		Assert.Equal(Host.Find("Figures/Figure2").transform.position, Host.Find("UI/Interaction").transform.position);
		// Moving the pointer to the screen's corner and running one frame must hide the highlight.
		Input.mousePosition = Vector3.zero;
		Engine.Frame();
		Assert.False(Host.Find("UI/Interaction/Highlight").activeSelf);
	}

	[Fact]
	public void FiguresAnimateAfterTheirDelaysAndTheSmokeGoesOnceSpent()
	{
		Play.Fresh();
		Play.Load("Firefighter_01_M");
		// Start delays are checked by elapsed time. At 0.3 seconds only Crowd0 animates; by 1.3
		// seconds Crowd1 and the firefighter have started.
		Engine.RunSeconds(0.3f);
		Assert.Equal(1f, Animated("Crowd/Crowd0").GetFloat("Type"));
		Assert.False(Animated("Crowd/Crowd1").enabled);
		Assert.False(Animated("Firefighters/Firefighters0").enabled);
		Engine.RunSeconds(1f);
		Assert.Equal(6f, Animated("Crowd/Crowd1").GetFloat("Type"));
		Animator fighter = Animated("Firefighters/Firefighters0");
		Assert.True(fighter.enabled && fighter.GetBool("Loop") && !fighter.GetBool("Hose"));
		Assert.Equal(1f, fighter.GetFloat("Type"));
		Engine.RunSeconds(0.4f);
		// At 1.7 seconds in total the puff is gone and the cloud remains. At 4.2 seconds the whole
		// Smoke object has been removed.
		Assert.Null(Host.Find("Smoke/Puff"));
		Assert.NotNull(Host.Find("Smoke/Cloud"));
		Engine.RunSeconds(2.5f);
		Assert.Null(Host.Find("Smoke"));

		Play.Load("Track_03_road_Mobile");
		Engine.RunSeconds(1.1f);
		Assert.Equal(2f, Animated("Spectators/Spectators2").GetFloat("Type"));
		Play.Load("CGR_01");
		Assert.Equal(0.5f, Animated("Chopper").GetLayerWeight(1));
	}

	[Fact]
	public void AWindmillTurnsAtItsRateAndAPedestrianWalksAtItsSpeedOffItsLane()
	{
		Play.Fresh();
		Play.Load("City");
		Transform windmill = Host.Find("Scenery/Windmill").transform;
		float turned = windmill.localEulerAngles.z;
		Engine.RunSeconds(1f);
		// The windmill must turn 90 degrees per second about z, wrapped into 0 to 360; starting at
		// 300, it should read 30 after one second.
		Assert.Equal((turned + 90f) % 360f, windmill.localEulerAngles.z, 1);

		// The walker is built by hand, with the model child and its Animator in place before
		// PedestrianAnimator is added. One frame must then set the speed parameter to 1.5 and a
		// nonzero lane offset between -1.3 and 0.5.
		GameObject walker = new GameObject("Walker", typeof(Runner), typeof(Movement));
		new GameObject("Model", typeof(Animator)).transform.parent = walker.transform;
		walker.GetComponent<Movement>().maxSpeed = 1.5f;
		walker.AddComponent<PedestrianAnimator>();
		Engine.Frame();
		Assert.Equal(1.5f, walker.GetComponentInChildren<Animator>().GetFloat("speed"));
		Assert.InRange(walker.GetComponent<Runner>().offset, -1.3f, 0.5f);
		Assert.NotEqual(0f, walker.GetComponent<Runner>().offset);
	}

	[Fact]
	public void TheBootScreenTakesTheArtAndAtlasesOfTheScreensWidthAndTheLegalLine()
	{
		Play.Fresh();
		// The width is put back in finally, so a failed assertion cannot leave the 2048 screen for
		// the loads and tests that follow.
		try
		{
			Screen.width = 2048;
			// At 2048 wide the HD atlas and font and the 2048 splash texture are expected, with
			// the splash scaled to 2048 by 768.
			Play.Load("PreloaderMobile", 1);
			Assert.Equal("Atlas_HUD - HD", Get<SwapAtlases>("Atlases").atlas_HUD.replacement.name);
			Assert.Equal("FontHeader - HD", Get<SwapAtlases>("Atlases").font_Header.replacement.name);
			Assert.Equal("_texture_2048", Get<UITexture>("Splash Camera/Splash").mainTexture.name);
			Assert.Equal(new Vector3(2048, 768, 1), Host.Find("Splash Camera/Splash").transform.localScale);
		}
		finally
		{
			Screen.width = 1024;
		}
		Play.Load("CityHubLoader", 1);
		Assert.Equal("Atlas_Logos - SD", Get<SwapAtlases>("Atlases").atlas_Logos.replacement.name);
		Assert.Equal(new Vector3(1228, 921, 1), Host.Find("Splash Camera/Splash").transform.localScale);
		Assert.Equal("Legal notice", Get<UILabel>("Splash Camera/Legal").text);
		// The expected video width is 16 × tan 30° × 4/3, about 16 × 0.5774 × 1.3333 ≈ 12.32.
		Assert.Equal(16f * Mathf.Tan(30f * Mathf.Deg2Rad) * 4f / 3f, Host.Find("Splash Camera/Video").transform.localScale.x, 3);
		Assert.Contains(Debug.messages, m => m.Contains("this is mdpi type"));
	}

	[Fact]
	public void TheCityHasItsFogAndItsStudOverTheUIAndTheGarageIconsShiftWithinTheirCount()
	{
		Play.Fresh();
		// Fog is switched off first, so the assertion after the load shows that City turns it on
		// itself.
		RenderSettings.fog = false;
		Play.Load("City");
		Assert.True(RenderSettings.fog);
		Camera gui = Get<Camera>("Scenery/GUI Camera");
		// Each point is projected into the viewport of its own camera, so matching x and y means
		// the stud lines up on screen with the GUI anchor.
		Vector3 anchor = gui.WorldToViewportPoint(Host.Find("Scenery/GUI Camera/StudAnchor").transform.position);
		Vector3 stud = Camera.main.WorldToViewportPoint(Host.Find("Scenery/Stud").transform.position);
		Assert.Equal(anchor.x, stud.x, 3);
		Assert.Equal(anchor.y, stud.y, 3);
		Vector3 sign = Host.Find("Scenery/Door/Sign").transform.position;
		Assert.InRange(sign.x, 0f, 0.5f);
		Assert.InRange(sign.y, 0.5f, 1f);

		Play.Load("Garage");
		UIGridShift shift = Get<UIGridShift>("UI/Garage/Vehicles");
		Rect shown = Get<CameraMask>("IconCamera").rect;
		// After two Next clicks the grid index is 1 and the icon camera's mask keeps its x.
		// Choosing Fire then resets both the index and the grid's x to 0.
		Steps.Click("UI/Garage/Next");
		Steps.Click("UI/Garage/Next");
		Assert.Equal(1, shift.index);
		Assert.Equal(shown.x, Get<CameraMask>("IconCamera").rect.x, 3);
		Steps.Category("Fire");
		Assert.Equal(0, shift.index);
		Assert.Equal(0f, shift.transform.localPosition.x);
	}
}

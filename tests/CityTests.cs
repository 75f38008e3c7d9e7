/*
 * Plays the City scene the way a player would, clicking lots, menu icons and Confirm, then checks
 * studs paid, buildings and items placed, neighborhoods unlocked and the camera. It also checks
 * what survives Play.Restart followed by a reload of City. Each test begins with Start, which adds
 * studs and counts UI_NoStud messages in m_noStud. Build chains the lot click, icon, Confirm and a
 * two-second wait, so calls after it see the finished building.
 */
using UnityEngine;
using Xunit;

public class CityTests
{
	const string Lot1 = "City/NA01/Active/Lots/NA01_1";
	const string Menu = "UIRoot/Camera/BuildingMenu";
	const string Items = "UIRoot/Camera/ItemMenu";
	/// <summary>
	/// Counts UI_NoStud messages, one per refused purchase. xUnit makes a new CityTests for each
	/// test, so each test's count starts at zero.
	/// </summary>
	int m_noStud;

	/// <summary>A fresh City with the studs a minigame would have paid.</summary>
	User Start(int studs)
	{
		Play.Fresh();
		Play.Load("City");
		Messenger.AddListener("UI_NoStud", () => m_noStud++);
		// Studs are added after the scene loads, and each test chooses the amount for the costs it
		// checks. For example, 150 studs pays the 100$ school and leaves 50.
		User.instance.AddStuds(studs);
		return User.instance;
	}

	static BuildingTag Model(string lot)
	{
		// GetComponentInChildren gives null when the lot holds no BuildingTag, so the tests use
		// Assert.Null(Model(lot)) to mean an empty lot.
		return Host.Find(lot).GetComponentInChildren<BuildingTag>();
	}

	static void Build(string icon)
	{
		Steps.Click(Lot1);
		Steps.Click(Menu + "/Grid/" + icon);
		Steps.Click(Menu + "/Confirm");
		// The wait is needed: right after Confirm the lot's tag is still the Rig category, and it
		// only becomes LowPoly after this wait (see the first test).
		Steps.Wait("2");
	}

	[Fact]
	public void ASchoolIsBuiltOnALotAndComesBackOnTheNextStart()
	{
		User user = Start(150);
		Steps.Click(Lot1);
		Assert.True(Host.Find(Menu).GetComponent<UIBuildingMenu>().shown);
		UILabel school = Host.Find(Menu + "/Grid/1) School/Cost").GetComponent<UILabel>();
		// With 150 studs the school is affordable, so its cost is white, while the hospital's cost
		// is red.
		Assert.Equal("100$", school.text);
		Assert.Equal(Color.white, school.color);
		Assert.Equal(Color.red, Host.Find(Menu + "/Grid/5) Hospital/Cost").GetComponent<UILabel>().color);
		Assert.False(Host.Find(Menu + "/Grid/6) Bank").activeSelf);
		// NUM_TYPES is what an emptied lot reports (see the remove test), so it must never appear
		// in the building list.
		Assert.DoesNotContain(BuildingType.NUM_TYPES, BuildingController.instance.GetBuildingList());

		// Hovering an icon already puts a model of that type on the lot before anything is
		// clicked.
		Steps.Hover(Menu + "/Grid/2) TvStudio");
		Assert.Equal(BuildingType.TvStudio, Model(Lot1).type);
		Steps.Click(Menu + "/Grid/1) School");
		Steps.Click(Menu + "/Confirm");
		Assert.Equal(BuildingCategory.Rig, Model(Lot1).category);
		Steps.Wait("2");

		// 150 - 100 = 50.
		Assert.Equal(50, user.GetStuds());
		Assert.Equal(BuildingCategory.LowPoly, Model(Lot1).category);
		Assert.Equal(BuildingType.School, Model(Lot1).type);
		// Restart and Load check that the choice was saved, both by lot name and by the model
		// rebuilt on the lot.
		Play.Restart();
		Play.Load("City");
		Assert.Equal(BuildingType.School, User.instance.GetBuildingType("NA01_1"));
		Assert.Equal(BuildingType.School, Model(Lot1).type);
	}

	[Fact]
	public void WithoutTheStudsNothingIsBuiltAndTheRemoveIconEmptiesTheLot()
	{
		// 90 studs is 10 short of the 100$ school: one UI_NoStud is sent, the studs stay at 90 and
		// the lot stays empty.
		User user = Start(90);
		Build("1) School");
		Assert.Equal(1, m_noStud);
		Assert.Equal(90, user.GetStuds());
		Assert.Null(Model(Lot1));

		// Topping up to exactly 100 lets the same build go through and leaves 0, so a cost equal
		// to the balance is affordable.
		user.AddStuds(10);
		Steps.Click(Menu + "/Unselect");
		Build("1) School");
		Assert.Equal(0, user.GetStuds());
		Build("0) Remove");
		Assert.Null(Model(Lot1));
		// Removing a building saves the lot as NUM_TYPES.
		Assert.Equal(BuildingType.NUM_TYPES, user.GetBuildingType("NA01_1"));
	}

	[Fact]
	public void ABuildingWhoseModelFailsIsStillSavedAndTheLotBuildsAgain()
	{
		User user = Start(100);
		// With the School prefab nulled, no model can be made. The type must still be saved, and
		// Remove must still clear the lot.
		BuildingController.instance.buildingPrefabs[(int)BuildingType.School] = null;
		Build("1) School");
		Assert.Equal(BuildingType.School, user.GetBuildingType("NA01_1"));
		Steps.Click(Menu + "/Unselect");
		Build("0) Remove");
		Assert.Equal(BuildingType.NUM_TYPES, user.GetBuildingType("NA01_1"));
	}

	[Fact]
	public void AnItemIsBoughtForASpotAndComesBackOnTheNextStart()
	{
		// 200 - 100 for the school - 50 for the bicycle leaves 50.
		User user = Start(200);
		Build("1) School");
		// Clicking spot L1 inside the built model opens the item menu and hides the building menu.
		Steps.Click(Lot1 + "/Model/School(Clone)/L1");
		Assert.True(Host.Find(Items).GetComponent<UIItemMenu>().shown);
		Assert.False(Host.Find(Menu).GetComponent<UIBuildingMenu>().shown);
		Assert.Equal("50$", Host.Find(Items + "/Grid/prefab_bicycle/Cost").GetComponent<UILabel>().text);
		Assert.False(Host.Find(Items + "/Grid/prefab_portaloo").activeSelf);

		Steps.Click(Items + "/Grid/prefab_bicycle");
		Steps.Click(Items + "/Confirm");
		Assert.Equal(50, user.GetStuds());
		Assert.NotNull(Host.Find(Lot1 + "/Model/School(Clone)/L1/prefab_bicycle(Clone)"));

		Play.Restart();
		Play.Load("City");
		BuildingItem item = Assert.Single(ItemController.instance.GetItemListForLot("NA01_1"));
		Assert.Equal("L1", item.spotID);
		Assert.NotNull(Host.Find(Lot1 + "/Model/School(Clone)/L1/prefab_bicycle(Clone)"));
	}

	[Fact]
	public void AnItemPreviewIsDroppedOnLeavingOrWhenStudsFallShort()
	{
		// All 100 studs go to the school, so the 50$ bicycle shows red and buying it fails once.
		User user = Start(100);
		Build("1) School");
		string spot = Lot1 + "/Model/School(Clone)/L1";
		Steps.Click(spot);
		Assert.Equal(Color.red, Host.Find(Items + "/Grid/prefab_bicycle/Cost").GetComponent<UILabel>().color);
		Steps.Click(Items + "/Grid/prefab_bicycle");
		Steps.Click(Items + "/Confirm");
		Assert.Equal(1, m_noStud);
		// Unselect drops the preview and saves nothing for the lot.
		Steps.Click(Items + "/Unselect");
		Assert.Null(Host.Find(spot + "/prefab_bicycle(Clone)"));
		Assert.Empty(ItemController.instance.GetItemListForLot("NA01_1"));
		Assert.False(Host.Find(Items).GetComponent<UIItemMenu>().shown);

		// A new building clears the items of the old one.
		ItemController.instance.AddItemToLot("NA01_1", new BuildingItem("L1", "prefab_bicycle"));
		// A second item on spot L1 replaces the first, so a spot holds one item.
		ItemController.instance.AddItemToLot("NA01_1", new BuildingItem("L1", "prefab_portaloo"));
		Assert.Equal("prefab_portaloo", Assert.Single(ItemController.instance.GetItemListForLot("NA01_1")).name);
		// With 0 studs left after the school, 250 are added so the TvStudio can be built over it.
		user.AddStuds(250);
		Build("2) TvStudio");
		Assert.Empty(ItemController.instance.GetItemListForLot("NA01_1"));
	}

	[Fact]
	public void ARedeemedPropIsOnOfferAgainAfterARestart()
	{
		User user = Start(0);
		user.SetPromoUnlocked("GOTTAGO", true);
		// The promo flag must be saved before the restart; on the next load ItemController offers
		// prefab_portaloo, which the item tests otherwise find hidden.
		user.Save();
		Play.Restart();
		Play.Load("City");
		Assert.True(ItemController.instance.IsUnlocked("prefab_portaloo"));
	}

	[Fact]
	public void ANeighborhoodIsUnlockedAndStaysUnlocked()
	{
		// 400 is below the 500$ price, so the first unlock fails with one UI_NoStud. After +200
		// (600 in all) one frame turns the cost white, and the unlock leaves 600 - 500 = 100.
		User user = Start(400);
		UILabel cost = Host.Find("City/NC01/Locked/UINeighborhood/Cost").GetComponent<UILabel>();
		Assert.Equal("500$", cost.text);
		Assert.Equal(Color.red, cost.color);
		Steps.Click("City/NC01/Locked/UINeighborhood/Unlock");
		Assert.Equal(1, m_noStud);
		Assert.False(Host.Find("City/NC01/Active").activeSelf);

		user.AddStuds(200);
		Engine.Frame();
		Assert.Equal(Color.white, cost.color);
		Steps.Click("City/NC01/Locked/UINeighborhood/Unlock");
		Assert.Equal(100, user.GetStuds());
		Assert.True(Host.Find("City/NC01/Active").activeSelf);
		Assert.False(Host.Find("City/NC01/Locked").activeSelf);

		Play.Restart();
		Play.Load("City");
		Assert.True(User.instance.GetNeighborhoodUnlocked("NC01"));
		Assert.True(Host.Find("City/NC01/Active").activeSelf);
		Assert.True(Host.Find("City/NC01/Active/Lots/NC01_1").GetComponent<BuildingLot>().enabled);
	}

	/// <summary>
	/// The point where MathUtil.PointOnRayAtHeight puts the camera's forward ray at height 0 must
	/// lie within 1 unit of the lot.
	/// </summary>
	static void AssertLooksAt(string lot)
	{
		Transform camera = Camera.main.transform;
		Vector3 seen = MathUtil.PointOnRayAtHeight(new Ray(camera.position, camera.forward), 0f);
		Assert.True(Vector3.Distance(Host.Find(lot).transform.position, seen) < 1f);
	}

	/// <summary>
	/// Scrolls by -1 for one frame, then resets the axis so later frames do not keep scrolling. A
	/// camera locked on a lot keeps targetZoom at 0.8; a freed one goes to 0.
	/// </summary>
	static float Scroll(CameraZoom zoom)
	{
		Input.SetAxis("Mouse ScrollWheel", -1f);
		Engine.Frame();
		Input.SetAxis("Mouse ScrollWheel", 0f);
		return zoom.targetZoom;
	}

	[Fact]
	public void TheCameraFocusesTheSelectedLotAndIsFreedOnUnselect()
	{
		Start(0);
		CameraZoom zoom = Camera.main.GetComponent<CameraZoom>();
		Material tower = Host.Find("City/NA01/Active/Tower").GetComponent<MeshRenderer>().material;
		Steps.Click(Lot1);
		Steps.Wait("2");
		Assert.Equal(0.8f, zoom.zoom, 2);
		AssertLooksAt(Lot1);
		// While a lot is focused the tower turns partly transparent; two seconds after Unselect
		// its alpha is back to 1.
		Assert.True(tower.color.a < 1f);
		// The bounding area is off while a lot holds the camera and is on again once it is freed.
		Assert.False(zoom.GetComponent<TopDownBoundingArea>().enabled);
		Assert.Equal(0.8f, Scroll(zoom));

		// Another lot takes the selection over; one selected again at once keeps the camera locked.
		Steps.Click("City/NA01/Active/Lots/NA01_2");
		Assert.False(Host.Find(Lot1).GetComponent<BuildingLot>().selected);
		Steps.Click(Menu + "/Unselect");
		Steps.Click(Lot1);
		Steps.Wait("2");
		AssertLooksAt(Lot1);
		Assert.Equal(0.8f, Scroll(zoom));

		Steps.Click(Menu + "/Unselect");
		Steps.Wait("1");
		Assert.True(zoom.GetComponent<TopDownBoundingArea>().enabled);
		Assert.Equal(0f, Scroll(zoom));
		Steps.Wait("2");
		Assert.Equal(1f, tower.color.a);
	}

	[Fact]
	public void TheCameraStaysInItsAreaAndKeepsItsPlaceAcrossAReload()
	{
		Start(0);
		Transform camera = Camera.main.transform;
		camera.position = new Vector3(500f, 100f, -20f);
		Engine.Frame();
		// x 500 lies outside the area and is pulled to 40 within one frame.
		Assert.Equal(40f, camera.position.x);

		camera.position = new Vector3(-100f, 100f, -30f);
		camera.GetComponent<CameraZoom>().SetZoom(0.5f);
		// A position the area allows (x -100, z -30) and zoom 0.5 must come through Play.Load
		// unchanged.
		Play.Load("City");
		Assert.Equal(-100f, Camera.main.transform.position.x);
		Assert.Equal(-30f, Camera.main.transform.position.z);
		Assert.Equal(0.5f, Camera.main.GetComponent<CameraZoom>().zoom);
	}
}

/*
 * Drives the garage scene through the test harness. Play loads scenes, Steps performs clicks and
 * selections, Engine advances frames or seconds, and Host finds objects by their path. The helpers
 * read the garage's current category and vehicle to find the displayed model, and they take the
 * first spot with an enabled DragObject as the one in front. Several tests save through User,
 * restart with Play.Restart and reload, to check that unlocks, studs and dressed figures persist.
 * LoadGarageWith replaces the Garage scene builder so that the vehicle models can be altered
 * before the garage reads them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GarageTests
{
	/// <summary>
	/// A getter, so each use reads the controller instance that exists at that moment, including
	/// after a scene load or restart.
	/// </summary>
	static VehiclePartController Vehicles { get { return VehiclePartController.instance; } }

	static Garage Showroom() { return UnityEngine.Object.FindObjectOfType<Garage>(); }

	/// <summary>
	/// Indexes the garage's objects by category number, then by vehicle name, and takes element 0,
	/// which the tests treat as the model on show.
	/// </summary>
	static GameObject Shown(Garage garage) { return garage.objects[(int)garage.currentCategory][garage.currentVehicle][0]; }

	/// <summary>
	/// Array.Find returns null when no spot has an enabled DragObject, and callers then throw on
	/// .name or .position.
	/// </summary>
	static Transform Front(Garage garage) { return Array.Find(garage.target, t => t.GetComponent<DragObject>().enabled); }

	/// <summary>Opens the garage on a saved category and vehicle.</summary>
	static Garage OpenOn(VehicleType category, string vehicle)
	{
		// The saved choice is written after a City load and before the Garage load, so the garage
		// opens on it.
		Play.Fresh();
		Play.Load("City");
		User.instance.garage.category = category;
		User.instance.garage.vehicle = vehicle;
		Play.Load("Garage");
		return Showroom();
	}

	[Fact]
	public void TheGarageOpensOnTheSavedVehicleAndItsIconsAndArrowsSelect()
	{
		// The fire truck starts locked, so its model is drawn black, its icon is grey and its
		// progress reads 0/10[part1]. It also gets the long platform and zoom 1.
		Garage garage = OpenOn(VehicleType.Fire, "prefab_fireTruck");
		Assert.Equal("prefab_fireTruck", garage.currentVehicle);
		Assert.Equal(Color.black, Shown(garage).renderer.sharedMaterial.color);
		Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<CategoryIcon>().Length);
		UIVehicleIcon truck = Array.Find(UnityEngine.Object.FindObjectsOfType<UIVehicleIcon>(), i => i.GetComponent<VehicleIcon>().vehicle == "prefab_fireTruck");
		Assert.Equal(Color.gray, truck.lockedIcon.color);
		Assert.Equal("0/10[part1]", truck.UIProgress.GetComponentInChildren<UILabel>().text);
		Assert.True(Host.Find("Platform/Long").activeSelf);
		Assert.Equal(1f, Camera.main.GetComponent<GarageCamera>().targetZoom);

		// Switching category selects the police car and shows four vehicle icons on the short
		// platform.
		Steps.Category("Police");
		Assert.Equal("prefab_policeCar", garage.currentVehicle);
		Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<VehicleIcon>().Length);
		Assert.True(Host.Find("Platform/Short").activeSelf);

		// 1.2 seconds is enough for the turn to finish with Target1 in front, showing a locked
		// variant priced at 250$.
		Steps.Click("UI/Right");
		Engine.RunSeconds(1.2f);
		Assert.Equal("Target1", Front(garage).name);
		Assert.Equal("250$", Host.Find("UI/Garage/Locked/Price").GetComponent<UILabel>().text);
		// The angle is recorded before Spin so the comparison proves that Spin rotated the front
		// spot.
		float turned = Front(garage).localEulerAngles.y;
		Steps.Spin("100");
		Assert.NotEqual(turned, Front(garage).localEulerAngles.y);
	}

	[Fact]
	public void SelectingDuringATurnStopsItWithTheFirstSpotInFront()
	{
		Play.Fresh();
		Play.Load("Garage");
		Steps.Click("UI/Right");
		// Only 10 frames pass, so the turn is still in progress when a vehicle is selected.
		// Selecting it must stop the turn with Target0 in front at x = -10, checked to 3 decimals.
		Engine.Run(10);
		Steps.Vehicle("prefab_policeCar");
		Engine.RunSeconds(1.2f);
		Transform front = Front(Showroom());
		Assert.Equal("Target0", front.name);
		Assert.Equal(-10f, front.position.x, 3);
	}

	[Fact]
	public void AVehicleOfAnotherCategoryShowsNoneWithTheSpotsSpreadAndTheNextSelectionShowsIt()
	{
		// The saved vehicle belongs to Fire while the saved category is Police, so no model is
		// shown and the front spot sits at x = -10 until a Police vehicle is selected.
		Garage garage = OpenOn(VehicleType.Police, "prefab_fireTruck");
		Assert.Equal(-10f, Front(garage).position.x, 3);
		Steps.Vehicle("prefab_policeTruck");
		Assert.Equal("prefab_policeTruck", garage.currentVehicle);
		Assert.True(Shown(garage).activeSelf);
	}

	/// <summary>Loads the garage with its vehicle models changed first, as other art would make them.</summary>
	static void LoadGarageWith(Action<Dictionary<string, GameObject>> change)
	{
		// Each model is keyed by name, so Add throws on two models with the same name. Removing a
		// key drops that model from the factory, because the array is rebuilt from the
		// dictionary's values.
		Engine.RegisterScene("Garage", () =>
		{
			GarageScene.Build();
			VehicleFactory factory = UnityEngine.Object.FindObjectOfType<VehicleFactory>();
			Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();
			foreach (GameObject model in factory.prefabs) models.Add(model.name, model);
			change(models);
			factory.prefabs = new List<GameObject>(models.Values).ToArray();
		});
		Play.Load("Garage");
	}

	[Fact]
	public void AModelOfOneRendererIsMeasuredWholeAndOneOfTwoMaterialsGetsBothBackWhenUnlocked()
	{
		Play.Fresh();
		LoadGarageWith(models =>
		{
			// Without its shadow child, the fire truck must still get the long platform and zoom
			// 1.
			UnityEngine.Object.DestroyImmediate(models["prefab_fireTruck"].transform.Find("shadow").gameObject);
			// Two materials with a null shader. While locked, the second is drawn black, and after
			// a part is collected both must return to white.
			models["prefab_policeTruck"].renderer.sharedMaterials = new Material[] { new Material((Shader)null), new Material((Shader)null) };
			models.Remove("prefab_policeCar_custom1");
		});
		Steps.Category("Fire");
		Steps.Vehicle("prefab_fireTruck");
		Assert.True(Host.Find("Platform/Long").activeSelf);
		Assert.Equal(1f, Camera.main.GetComponent<GarageCamera>().targetZoom);

		Steps.Category("Police");
		Steps.Vehicle("prefab_policeTruck");
		Garage garage = Showroom();
		Assert.Equal(Color.black, Shown(garage).renderer.sharedMaterials[1].color);
		Vehicles.CollectVehiclePart(VehicleType.Police, 1, false);
		// Selecting another vehicle and then coming back makes the garage show the truck again
		// after the unlock.
		Steps.Vehicle("prefab_policeCar");
		Steps.Vehicle("prefab_policeTruck");
		Assert.Equal(Color.white, Shown(garage).renderer.sharedMaterials[0].color);
		Assert.Equal(Color.white, Shown(garage).renderer.sharedMaterials[1].color);

		// prefab_policeCar_custom1 was removed from the factory above, so unlocking variant 1
		// leaves no decoration references.
		Vehicles.UnlockVehicle("prefab_policeCar", 1);
		Assert.Empty(VehicleFactory.instance.GetVehicleDecorationReferences());
	}

	[Fact]
	public void BuyingAVariantTakesItsStudsAndSavesIt()
	{
		Play.Fresh();
		Play.Load("Garage");
		// Right brings the locked variant to the front. With no studs, buying raises UI_NoStud
		// once and unlocks nothing.
		Steps.Click("UI/Right");
		Engine.RunSeconds(1.2f);
		int noStud = 0;
		Messenger.AddListener("UI_NoStud", () => noStud++);
		Steps.Buy();
		Assert.Equal(1, noStud);
		Assert.False(Vehicles.IsUnlocked("prefab_policeCar_custom1"));

		// With 300 studs the purchase goes through without another UI_NoStud. After a restart, 300
		// - 250 = 50 studs remain.
		User.instance.AddStuds(300);
		Steps.Buy();
		Assert.Equal(1, noStud);
		Assert.False(Host.Find("UI/Garage/Locked").activeSelf);

		Play.Restart();
		Play.Load("Garage");
		Assert.Equal(50, User.instance.GetStuds());
		Assert.True(Vehicles.IsUnlocked("prefab_policeCar_custom1"));
	}

	[Theory]
	[InlineData(UserSaveFormat.Xml)]
	[InlineData(UserSaveFormat.Json)]
	public void PartsAndVariantsOutliveLevelLoadsAndSavesUntilAPurge(UserSaveFormat format)
	{
		// Runs once per save format. Nine parts, then a Plaza load, then one more part: 9 + 1 = 10
		// parts meet the 0/10 goal, so the truck unlocks only on the tenth. The category count
		// then reads 0 after the restart.
		Play.Fresh(format);
		Play.Load("Garage");
		Vehicles.CollectVehiclePart(VehicleType.Fire, 9, false);
		// Variant 2 of the fire car shows up below as customs[1].
		Vehicles.UnlockVehicle("prefab_fireCar", 2);
		Play.Load("Plaza");
		Assert.False(Vehicles.IsUnlocked("prefab_fireTruck"));
		Vehicles.CollectVehiclePart(VehicleType.Fire, 1, true);
		Assert.Equal("prefab_fireTruck", User.instance.lastVehicleUnlocked);

		Play.Restart();
		Play.Load("Garage");
		VehicleCategory fire = Vehicles.GetVehicleCategories()[(int)VehicleType.Fire];
		Assert.True(fire.vehicles[1].unlocked);
		Assert.Equal(0, fire.count);
		Assert.True(fire.vehicles[0].customs[1].unlocked);

		// Purge relocks both the part-earned truck and the unlocked variant.
		User.instance.Purge();
		Assert.False(Vehicles.IsUnlocked("prefab_fireTruck"));
		Assert.False(Vehicles.IsUnlocked("prefab_fireCar_custom2"));
	}

	[Fact]
	public void LockingAllVehiclesKeepsTheBoughtVariants()
	{
		Play.Fresh();
		Play.Load("Garage");
		// LockAllVehicles relocks the crane itself but leaves its variant 1 unlocked.
		Vehicles.UnlockVehicle("prefab_crane", 1);
		Vehicles.LockAllVehicles();
		Assert.False(Vehicles.IsUnlocked("prefab_crane"));
		Assert.True(Vehicles.IsUnlocked("prefab_crane_custom1"));
	}

	[Fact]
	public void RedeemingAVehicleCodeUnlocksItAndOpensTheGarageOnIt()
	{
		Play.Fresh();
		Play.Load("City");
		// Lower-case input is accepted, and the promo is recorded in upper case as K9UNIT. Five
		// frames are enough for the redeem to load the Garage on the now unlocked vehicle, which
		// is not drawn black.
		Steps.Redeem("k9unit");
		Engine.Run(5);
		Assert.Equal("Garage", Application.loadedLevelName);
		Garage garage = Showroom();
		Assert.Equal("prefab_60048_policeDogTransport", garage.currentVehicle);
		Assert.NotEqual(Color.black, Shown(garage).renderer.sharedMaterial.color);

		Play.Restart();
		Play.Load("City");
		Assert.True(User.instance.GetPromoUnlocked("K9UNIT"));
		Assert.True(Vehicles.IsUnlocked("prefab_60048_policeDogTransport"));
	}

	[Fact]
	public void CodesAreCheckedAndGrantStudsPartsOrAMinifigOnce()
	{
		Play.Fresh();
		Play.Load("City");
		List<string> heard = new List<string>();
		Messenger<string>.AddListener("UnlockPromoSuccess", c => heard.Add("ok " + c));
		Messenger<string>.AddListener("UnlockPromoFailed", c => heard.Add("failed " + c));
		// "nope" is reported in upper case as failed. The repeated "BONUS" raises neither message,
		// so a code pays once. The studs, Police parts and truck below come from the two
		// successful codes.
		foreach (string code in new string[] { "nope", "bonus", "BONUS", "404147" }) Steps.Redeem(code);
		Assert.Equal(new string[] { "failed NOPE", "ok BONUS", "ok 404147" }, heard);
		Assert.Equal(1000, User.instance.GetStuds());
		Assert.Equal(19, Vehicles.GetVehicleCategories()[(int)VehicleType.Police].count);
		Assert.Equal("prefab_policeTruck", User.instance.lastVehicleUnlocked);

		// SPEEDY loads the Plaza and unlocks the race car driver. After the restart the studs are
		// still 1000, so nothing was paid twice.
		Steps.Redeem("SPEEDY");
		Engine.Run(5);
		Assert.Equal("Plaza", Application.loadedLevelName);
		Play.Restart();
		Play.Load("City");
		Assert.True(User.instance.GetMinifigUnlocked("raceCarDriver"));
		Assert.True(Vehicles.IsUnlocked("prefab_policeTruck"));
		Assert.Equal(1000, User.instance.GetStuds());
	}

	[Fact]
	public void AFigureDressedInThePlazaIsSavedAndCancelPutsItBack()
	{
		Play.Fresh();
		Play.Load("Plaza");
		// Opening and leaving Figure0 must log no error. Figure1's hat change is confirmed, but
		// its legs change is cancelled and goes back to citizenB.
		Steps.Point("Figures/Figure0");
		Steps.Click("UI/Interaction");
		Steps.Point("UI/Back");
		Steps.Click("UI/Interaction");
		Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Error:"));
		Steps.Point("Figures/Figure1");
		Steps.Click("UI/Interaction");
		Steps.Click("UI/Custom/hat");
		Steps.Click("UI/Confirm/Valid");
		Steps.Click("UI/Interaction");
		Steps.Click("UI/Custom/legs");
		Steps.Click("UI/Confirm/Cancel");
		CustomMinifig figure = Host.Find("Figures/Figure1").GetComponent<CustomMinifig>();
		Assert.Equal("citizenC", figure.data.hat);
		Assert.Equal("citizenB", figure.data.legs);

		Play.Restart();
		Play.Load("Plaza");
		Assert.Equal("citizenC", User.instance.GetCustomMinifigs()[1].hat);
		Assert.Equal("citizenC", Host.Find("Figures/Figure1").GetComponent<CustomMinifig>().data.hat);
		// The saved data rebuilt by CreateCustom gives Figure1's model four children.
		Assert.Equal(4, MinifigFactory.instance.CreateCustom(User.instance.GetCustomMinifigs())[1].transform.childCount);
	}

	[Fact]
	public void TheEditorOffersTheDefaultsAndTheUnlockedMinifigsOnly()
	{
		Play.Fresh();
		Play.Load("City");
		// The unlock is saved before the Plaza load so the editor sees it.
		User.instance.SetMinifigUnlocked("raceCarDriver", true);
		User.instance.Save();
		Play.Load("Plaza");
		Steps.Point("Figures/Figure0");
		Steps.Click("UI/Interaction");
		List<string> hats = new List<string>();
		for (int i = 0; i < 4; i++)
		{
			Steps.Click("UI/Custom/hat");
			hats.Add(Host.Find("Figures/Figure0").GetComponent<CustomMinifig>().data.hat);
		}
		// Four hat clicks step through the choices and wrap around: citizenB, citizenC, the
		// unlocked raceCarDriver, then back to citizenA.
		Assert.Equal(new string[] { "citizenB", "citizenC", "raceCarDriver", "citizenA" }, hats);
	}
}

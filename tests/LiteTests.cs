/*
 * Checks the lite edition. xUnit creates a new instance for each test, so the constructor turns
 * the lite edition on before every test and Dispose turns it off after. A collider's enabled flag
 * stands for whether an item can be clicked, and the LiteVersion sprite marks content that is shut
 * off.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LiteTests : IDisposable
{
	public LiteTests() { GameController.SetEdition(true, false); }

	public void Dispose() { GameController.SetEdition(false, false); }

	static bool Clickable(string path) { return Host.Find(path).collider.enabled; }

	static bool LiteSign(VehicleIcon icon) { return icon.transform.Find("LiteVersion/LiteVersion").GetComponent<UISprite>().enabled; }

	static VehicleIcon Icon(string vehicle) { return Array.Find(Object.FindObjectsOfType<VehicleIcon>(), i => i.vehicle == vehicle); }

	[Fact]
	public void ASecondAfterLoadTheLiteCityGarageAndPlazaOfferOnlyTheLiteContent()
	{
		Play.Fresh();
		Play.Load("City");
		// The redeem button exists right after load and is gone one second later.
		Assert.NotNull(Host.Find("UIRoot/Camera/Anchor - Left/Buttons/Redeem Code Button"));
		Engine.RunSeconds(1f);
		Assert.Null(Host.Find("UIRoot/Camera/Anchor - Left/Buttons/Redeem Code Button"));
		Assert.True(Clickable("UIRoot/Camera/BuildingMenu/Grid/2) TvStudio"));
		Assert.False(Clickable("UIRoot/Camera/BuildingMenu/Grid/3) PoliceStation"));
		Assert.True(Host.Find("UIRoot/Camera/BuildingMenu/Grid/3) PoliceStation/LiteVersion/LiteVersion").GetComponent<UISprite>().enabled);
		Assert.True(Clickable("UIRoot/Camera/ItemMenu/Grid/prefab_bicycle"));
		Assert.False(Clickable("UIRoot/Camera/ItemMenu/Grid/prefab_portaloo"));
		string sign = "City/NC01/Locked/UINeighborhood/UILocked/Unlockable/Animation/";
		Assert.True(Host.Find(sign + "LiteVersion").GetComponent<UISprite>().enabled);
		Assert.False(Host.Find(sign + "Button").activeInHierarchy);
		Assert.True(VehiclePartController.instance.IsUnlocked("prefab_fireCar"));
		Assert.False(VehiclePartController.instance.IsUnlocked("prefab_coastGuardBoat"));
		// Even with 1000 studs, choosing the Police Station leaves lot NA01_2 at NUM_TYPES, so
		// nothing is built.
		User.instance.AddStuds(1000);
		Steps.Click("City/NA01/Active/Lots/NA01_2");
		Steps.Click("UIRoot/Camera/BuildingMenu/Grid/3) PoliceStation");
		Steps.Click("UIRoot/Camera/BuildingMenu/Confirm");
		Engine.RunSeconds(2f);
		Assert.Equal(BuildingType.NUM_TYPES, User.instance.GetBuildingType("NA01_2"));

		Play.Load("Garage");
		Engine.RunSeconds(1f);
		Assert.False(LiteSign(Icon("prefab_policeTruck")));
		// In the lite garage the truck carries no lite sign and the dog transport does. In the
		// Plaza only one figure can be clicked.
		Assert.True(LiteSign(Icon("prefab_60048_policeDogTransport")));

		Play.Load("Plaza");
		Engine.RunSeconds(1f);
		Assert.Single(Object.FindObjectsOfType<CustomMinifig>(), f => f.collider.enabled);
	}

	[Fact]
	public void BackFromALevelTheLiteCityStillOffersOnlyTheLiteContent()
	{
		Play.Fresh();
		Play.Load("City");
		// Coming back through the win popup's City button must keep the same lite limits as a
		// fresh load.
		Steps.Launch("Police");
		Steps.Win();
		Steps.Click("Popups/ResultsWin/Buttons/City");
		Engine.RunSeconds(3f);
		Assert.Equal("City", Application.loadedLevelName);
		Assert.False(Clickable("UIRoot/Camera/BuildingMenu/Grid/3) PoliceStation"));
		Assert.Null(Host.Find("UIRoot/Camera/Anchor - Left/Buttons/Redeem Code Button"));
	}

	[Fact]
	public void ALiteVehicleThePlayerUnlocksStaysUnlockedAcrossSavesAndStarts()
	{
		Play.Fresh();
		Play.Load("City");
		// Dispatching a Police part and collecting it unlocks the truck, which must stay unlocked
		// across two restarts.
		Object.FindObjectOfType<VehiclePartDispatcher>().Dispatch(VehicleType.Police);
		Steps.Part();
		User.instance.Save();

		Play.Restart();
		Play.Load("City");
		Engine.RunSeconds(1f);
		Assert.True(VehiclePartController.instance.IsUnlocked("prefab_policeTruck"));
		Play.Restart();
		Play.Load("Garage");
		// Unity's bool conversion makes a missing VehicleLocker false, so the icon is no longer
		// locked.
		Assert.False(Icon("prefab_policeTruck").GetComponent<VehicleLocker>());
	}
}

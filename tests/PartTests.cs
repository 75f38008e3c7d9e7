/*
 * Tests vehicle-part drops and the redeem-code popup by loading scenes through Play, each test
 * starting from a fresh save. The two helpers look up parts and the dispatcher again on every
 * call, because scene loads and restarts replace those objects. Time moves through Engine, input
 * comes through Steps, and results are read from the scene and User.instance.
 */
using UnityEngine;
using Xunit;

public class PartTests
{
	static VehiclePart[] Parts() { return Object.FindObjectsOfType<VehiclePart>(); }

	static VehiclePartDispatcher Dispatcher() { return Object.FindObjectOfType<VehiclePartDispatcher>(); }

	[Fact]
	public void APoliceDropClickedUnlocksThePoliceTruckForGood()
	{
		Play.Fresh();
		Play.Load("City");
		// With the dispatcher off, 31 seconds pass with no part, so the single part afterwards can
		// only come from the explicit Dispatch call.
		Dispatcher().enabled = false;
		Engine.RunSeconds(31f);
		Assert.Empty(Parts());
		Assert.True(Dispatcher().Dispatch(VehicleType.Police));
		Assert.Single(Parts());

		// A click must leave the part in place while input is off; only the click after input is
		// re-enabled through the component collects it.
		Camera.main.SendMessage("SetInputEnabled", false);
		Steps.Part();
		Assert.Single(Parts());
		Camera.main.GetComponent<VehiclePartInput>().SetInputEnabled(true);
		Steps.Part();
		Assert.Empty(Parts());
		Assert.Equal("prefab_policeTruck", User.instance.lastVehicleUnlocked);

		// Restart boots again on the same save folder, so the unlock check below reads what the
		// first run saved.
		Play.Restart();
		Play.Load("City");
		Assert.True(VehiclePartController.instance.IsUnlocked("prefab_policeTruck"));
	}

	[Fact]
	public void PartsDropOnTheFreeSpawnsOfUnlockedNeighborhoodsOnly()
	{
		Play.Fresh();
		Play.Load("City");
		Engine.RunSeconds(30f);
		Assert.Equal("NA01", Assert.Single(Parts()).transform.parent.parent.parent.parent.name);
		Engine.RunSeconds(90f);
		Assert.Equal(2, Parts().Length);
		Assert.False(Dispatcher().Dispatch(VehicleType.Fire));

		User.instance.AddStuds(500);
		Steps.Click("City/NC01/Locked/UINeighborhood/Unlock");
		Assert.True(Dispatcher().Dispatch(VehicleType.Fire));
		Assert.Equal(1, Host.Find("City/NC01/Active/VehicleParts").GetComponentsInChildren<VehiclePart>().Length);
	}

	[Fact]
	public void ThePopupShowsWhetherTheTypedCodeWasTaken()
	{
		Play.Fresh();
		Play.Load("City");
		UIRedeemCodePopup popup = Object.FindObjectOfType<UIRedeemCodePopup>();
		Steps.Redeem("nope");
		Assert.True(popup.failure.activeSelf);
		Steps.Redeem("bonus");
		Assert.True(popup.success.activeSelf);
		Assert.False(popup.failure.activeSelf);
		Steps.Redeem("Bonus");
		Assert.False(popup.success.activeSelf || popup.failure.activeSelf);
		Assert.Equal(1000, User.instance.GetStuds());
		Steps.Click("UIRoot/Camera/Redeem Popup/Window/Close");
		Assert.False(popup.window.activeSelf);
	}
}

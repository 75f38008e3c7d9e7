/*
 * Maps each promo code to a PromoData reward and grants that reward once per user. UnlockPromo
 * upper-cases the entered code, records the unlock in User, grants the reward by type, saves, and
 * broadcasts success through Messenger; an unknown code only broadcasts failure. Unlock and active
 * flags live in User, so every query here reads User rather than the cached PromoData.unlocked,
 * which HandleUserDidLoad refreshes after each User load. ApplyBuildingPromos and ApplyPropPromos
 * grant the building and prop rewards again from the stored flags, and the ProvideContentForPromo
 * message opens the content a promo gave.
 */
using UnityEngine;
using System.Collections.Generic;

public class PromoController : SingletonBehaviour<PromoController> {
	/// <summary>
	/// Keyed by code, and every key in the table is upper-case so that the upper-cased input of
	/// UnlockPromo can match it.
	/// </summary>
	public Dictionary<string, PromoData> _promos;

    public PromoController()
    {
        // Dictionary.Add throws on a repeated key, so each code must be distinct. How value and
        // data are read depends on type: Studs uses value as the amount, Parts uses value as the
        // count and data as a VehicleType name, Building uses value as a BuildingType, Vehicle,
        // Prop and Minifig use data as an identifier, and Special uses value as a PromoSpecial and
        // data as a JobType name.
        Dictionary<string, PromoData> d = new Dictionary<string, PromoData>();
        d.Add("K9UNIT", new PromoData(PromoType.Vehicle, "prefab_60048_policeDogTransport"));
        d.Add("OLDSTYLE", new PromoData(PromoType.Vehicle, "prefab_60048_burglarsHotrod"));
        d.Add("DEPOSIT", new PromoData(PromoType.Building, (int)BuildingType.Bank));
        d.Add("GOTTAGO", new PromoData(PromoType.Prop, "prefab_portaloo"));
        d.Add("SPEEDY", new PromoData(PromoType.Minifig, "raceCarDriver"));
        d.Add("LEGO CITY", new PromoData(PromoType.Studs, 500));
        d.Add("BONUS", new PromoData(PromoType.Studs, 1000));
        d.Add("SURPRISE", new PromoData(PromoType.Studs, 2000));
        d.Add("MAXBONUS", new PromoData(PromoType.Studs, 2500));
        d.Add("LOADED", new PromoData(PromoType.Studs, 3500));
        // Parts entries store the enum name as text, which OnUnlockPromoSuccess parses back with
        // GetEnumFromString, so it must stay a VehicleType name.
        d.Add("404147", new PromoData(PromoType.Parts, 20, VehicleType.Police.ToString()));
        d.Add("G7V2X5B3", new PromoData(PromoType.Parts, 10, VehicleType.Police.ToString()));
        d.Add("SAFETY", new PromoData(PromoType.Parts, 20, VehicleType.Fire.ToString()));
        d.Add("PILOT", new PromoData(PromoType.Parts, 20, VehicleType.CoastGuard.ToString()));
        d.Add("MECHANIC", new PromoData(PromoType.Parts, 20, VehicleType.GreatVehicle.ToString()));
        d.Add("DELIVERY", new PromoData(PromoType.Parts, 20, VehicleType.Airport.ToString()));
        // For Special entries, value is what IsSpecialPromoActive matches against, and data names
        // the JobType that OnProvideContentForPromo launches.
        d.Add("REVERSE", new PromoData(PromoType.Special, (int)PromoSpecial.Raid, JobType.Raid.ToString()));
        d.Add("RESCUE", new PromoData(PromoType.Special, (int)PromoSpecial.CoastGuard, JobType.CoastGuard.ToString()));
        d.Add("CHIEF", new PromoData(PromoType.Special, (int)PromoSpecial.Fire, JobType.Fire.ToString()));
        _promos = d;
    }

	protected override void Awake() {
		base.Awake();
		
		// onDidLoad is static and would keep calling this object after it is gone, so the handler
		// is removed again in OnDestroy.
		User.onDidLoad += HandleUserDidLoad;
		
		Messenger<string>.AddListener("ProvideContentForPromo",OnProvideContentForPromo);
	}
	
	protected override void OnDestroy() {
		User.onDidLoad -= HandleUserDidLoad;
		
		Messenger<string>.RemoveListener("ProvideContentForPromo",OnProvideContentForPromo);
		
		base.OnDestroy();
	}
	
	private void HandleUserDidLoad(UserData data) {
		foreach(KeyValuePair<string,PromoData> item in _promos) {
			// Copies the stored unlock flag into each cached PromoData so it matches the newly
			// loaded save.
			item.Value.unlocked = GetPromoUnlocked(item.Key);
		}
	}
	
	public void UnlockPromo(string code) {
		// Upper-casing makes the entered code case-insensitive against the table keys.
		code = code.ToUpper();
		if(_promos.ContainsKey(code)) {
			// A known code that is already unlocked falls through silently: no second reward, no
			// save and no broadcast.
			if(!User.instance.GetPromoUnlocked(code)) {
				User.instance.SetPromoUnlocked(code,true);
				_promos[code].unlocked = true;
				// The reward is granted before Save, so the written data already includes it.
				OnUnlockPromoSuccess(code);
				User.instance.Save();
				Messenger<string>.Broadcast("UnlockPromoSuccess",code);
			}
		}
		else {
			Messenger<string>.Broadcast("UnlockPromoFailed",code);
		}
	}
	
	private void OnUnlockPromoSuccess(string code) {
		// Only reached for codes UnlockPromo has found in _promos, so this lookup has a key to
		// find.
		PromoData data = _promos[code];
		
		switch(data.type) {
			case PromoType.Studs: 
			User.instance.AddStuds(data.value);
			break;
			
			case PromoType.Parts:
			VehiclePartController.instance.CollectVehiclePart(data.data.GetEnumFromString<VehicleType>(), data.value, false);
			break;
			
			case PromoType.Vehicle:
			VehiclePartController.instance.UnlockVehicle(data.data, 0);
			break;
			
			case PromoType.Building:
			BuildingController.instance.UnlockBuilding((BuildingType)data.value);
			break;
			
			case PromoType.Minifig:
			User.instance.SetMinifigUnlocked(data.data,true);
			break;
			
			case PromoType.Prop:
			ItemController.instance.UnlockItem(data.data);
			break;
			
			case PromoType.Special:
			// Special promos grant no item; they mark the code active in User, which
			// IsSpecialPromoActive then checks.
			SetPromoActive(code, true);
			break;
			
		}
	}
	
	private void OnProvideContentForPromo(string code) {
		// The code must be a key of _promos or the indexer throws KeyNotFoundException, and its
		// casing is not normalised as it is in UnlockPromo.
		PromoData data = _promos[code];
		switch(data.type) {

			case PromoType.Vehicle:
			User.instance.garage.category = VehiclePartController.instance.GetTypeForVehicle(data.data);
			User.instance.garage.vehicle = data.data;
			SceneManager.instance.LoadLevel("Garage","", true);
			break;
			
			case PromoType.Minifig:
			User.instance.lastMinifigUnlocked = data.data;
			SceneManager.instance.LoadLevel("Plaza","", true);
			break;
			
			case PromoType.Special:
			JobType type = data.data.GetEnumFromString<JobType>();
			MinigameLauncher.instance.Launch(type, -1);
			break;
			
			default:
			break;
		}
		
		// Broadcast for every promo type, including those with nothing to open;
		// DONT_REQUIRE_LISTENER lets it go out even when nothing listens.
		Messenger.Broadcast("CheckRewards",MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	public void ApplyBuildingPromos() {
		foreach(KeyValuePair<string,PromoData> item in _promos) {
			// Checks User's stored flag rather than PromoData.unlocked, so it reflects the saved
			// state even before HandleUserDidLoad has run.
			if(item.Value.type == PromoType.Building && GetPromoUnlocked(item.Key)) {
				BuildingController.instance.UnlockBuilding((BuildingType)item.Value.value);
			}
		}
	}
	
	public void ApplyPropPromos() {
		foreach(KeyValuePair<string,PromoData> item in _promos) {
			if(item.Value.type == PromoType.Prop && GetPromoUnlocked(item.Key)) {
				ItemController.instance.UnlockItem(item.Value.data);
			}
		}
	}
	
	public bool IsSpecialPromoActive(PromoSpecial special) {
		foreach(KeyValuePair<string,PromoData> item in _promos) {
			// Needs a Special entry whose value equals the given PromoSpecial and whose code is
			// both unlocked and active; the first such entry returns true.
			if(item.Value.type == PromoType.Special && item.Value.value == (int)special && GetPromoUnlocked(item.Key) && GetPromoActive(item.Key)) {
				return true;
			}
		}
		
		return false;
	}
	
	public bool GetPromoUnlocked(string code) {
		return User.instance.GetPromoUnlocked(code);
	}
	
	public bool GetPromoActive(string code) {
		return User.instance.GetPromoActive(code);
	}
	
	public void SetPromoActive(string code, bool active) {
		User.instance.SetPromoActive(code,active);
	}
}

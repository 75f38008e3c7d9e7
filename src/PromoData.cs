using UnityEngine;

/// <summary>
/// One redeemable code's reward: value holds an amount or an enum number, data holds a name,
/// depending on type.
/// </summary>
public class PromoData {
	public PromoType type;
		
	public int value;
	public string data;
	
	public bool unlocked = false;
	public bool active = false; //special promo codes are what enable special vehicle jobs in city.
	
	public PromoData(PromoType type, int value, string data) {
		this.type = type;
		this.value = value;
		this.data = data;
	}
	
	/// <summary>
	/// data stays null with this constructor, so it suits only types whose reward reads value
	/// alone.
	/// </summary>
	public PromoData(PromoType type, int value) {
		this.type = type;
		this.value = value;
	}
	
	public PromoData(PromoType type, string data) {
		this.type = type;
		this.data = data;
	}
}

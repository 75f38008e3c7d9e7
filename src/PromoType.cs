/// <summary>
/// What a promo code gives: studs, vehicle parts, a vehicle, a building, a minifig, a prop, or a
/// special job.
/// </summary>
public enum PromoType
{
	Studs,
	Parts,
	Vehicle,
	Building,
	Minifig,
	Prop,
	Special,
}

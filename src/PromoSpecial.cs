/// <summary>
/// The special jobs the Special promo codes open, by their value.
/// </summary>
public enum PromoSpecial
{
	Raid = 0,
	CoastGuard = 1,
	Fire = 2,
}

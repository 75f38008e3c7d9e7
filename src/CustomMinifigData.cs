/// <summary>
/// A figure the player dressed in the Plaza: the minifig ids of its parts.
/// </summary>
public class CustomMinifigData
{
	public string hat { get; set; }
	public string head { get; set; }
	public string torso { get; set; }
	public string legs { get; set; }

	public CustomMinifigData Clone()
	{
		return (CustomMinifigData)MemberwiseClone();
	}
}

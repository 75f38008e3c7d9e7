using UnityEngine;

/// <summary>
/// A garage category button.
/// </summary>
public class CategoryIcon : MonoBehaviour
{
	public VehicleType vehicleType;
}

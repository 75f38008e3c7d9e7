using UnityEngine;

/// <summary>
/// A vehicle part dropped in the city. Collecting it gives its category one part (and maybe the
/// next vehicle), tells its object "OnCollected" and removes it.
/// </summary>
public class VehiclePart : MonoBehaviour
{
	public VehicleType type;

	public void Collect()
	{
		SingletonBehaviour<VehiclePartController>.instance.CollectVehiclePart(type, 1, true);
		gameObject.SendMessage("OnCollected", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}

using UnityEngine;

/// <summary>
/// A figure of the Plaza that the player can dress; its collider takes the clicks.
/// </summary>
public class CustomMinifig : MonoBehaviour
{
	public CustomMinifigData data;

	/// <summary>
	/// Puts on the figure the model of that data in place of the one it wore.
	/// </summary>
	public void Dress(CustomMinifigData data)
	{
		this.data = data;
		transform.DestroyAllChildrenImmediate();
		GameObject model = SingletonBehaviour<MinifigFactory>.instance.CreateCustom(data);
		model.transform.parent = transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
	}
}

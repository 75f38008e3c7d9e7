using UnityEngine;

/// <summary>
/// A zone that scales the speed of the vehicle in it: whatever body enters gets OnSpeedEvent.
/// </summary>
public class SpeedEvent : MonoBehaviour
{
	public float amount = 1f;

	void OnTriggerEnter(Collider other)
	{
		GameObject target = null != other.attachedRigidbody ? other.attachedRigidbody.gameObject : other.gameObject;
		target.SendMessage("OnSpeedEvent", this, SendMessageOptions.DontRequireReceiver);
	}
}

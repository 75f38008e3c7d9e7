using UnityEngine;

/// <summary>
/// Keeps the city camera (its object) over the area on the ground: it eases back at smooth, or
/// snaps back when smooth is 0.
/// </summary>
public class TopDownBoundingArea : MonoBehaviour
{
	public float smooth = 0f;
	public Bounds area = new Bounds(Vector3.zero, new Vector3(400f, 0f, 400f));

	void LateUpdate()
	{
		Vector3 position = transform.position;
		Vector3 inside = new Vector3(Mathf.Clamp(position.x, area.min.x, area.max.x), position.y, Mathf.Clamp(position.z, area.min.z, area.max.z));
		transform.position = smooth > 0f ? Vector3.Lerp(position, inside, smooth * Time.deltaTime) : inside;
	}
}

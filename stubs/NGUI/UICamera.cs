// Stand-in for NGUI's UICamera: delivers the player's pointer to the UI. Each frame the handler
// (the enabled UICamera with the deepest camera) raycasts from the pointer through the UICameras,
// deepest first, against their eventReceiverMask: a press sends OnPress(true) to the hit collider's
// object, the release sends OnPress(false) to that object and OnClick when the pointer is still on
// it. Click, Hover and Drag let the host and the tests deliver the same messages directly.
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;

	GameObject m_pressed;

	#region host API
	public static void Click(GameObject target)
	{
		Notify(target, "OnPress", true);
		Notify(target, "OnPress", false);
		Notify(target, "OnClick", null);
	}

	public static void Hover(GameObject target, bool over)
	{
		Notify(target, "OnHover", over);
	}

	public static void Drag(GameObject target, Vector2 delta)
	{
		Notify(target, "OnDrag", delta);
	}
	#endregion

	static void Notify(GameObject target, string message, object value)
	{
		if (target == null) return;
		if (value == null) target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	static UICamera[] Active()
	{
		return FindObjectsOfType<UICamera>()
			.Where(c => c.enabled && c.camera != null && c.camera.enabled)
			.OrderByDescending(c => c.camera.depth)
			.ToArray();
	}

	static GameObject Hit(UICamera[] cameras)
	{
		foreach (UICamera c in cameras)
		{
			RaycastHit hit;
			Ray ray = c.camera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, c.camera.farClipPlane, c.eventReceiverMask)) return hit.collider.gameObject;
		}
		return null;
	}

	void Update()
	{
		bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
		if (!down && !up) return;
		UICamera[] cameras = Active();
		if (cameras.Length == 0 || cameras[0] != this) return;
		if (down)
		{
			m_pressed = Hit(cameras);
			Notify(m_pressed, "OnPress", true);
		}
		if (up)
		{
			GameObject pressed = m_pressed;
			m_pressed = null;
			Notify(pressed, "OnPress", false);
			if (pressed != null && Hit(cameras) == pressed) Notify(pressed, "OnClick", null);
		}
	}
}

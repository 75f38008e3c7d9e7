// Stand-in for NGUI's UICamera: delivers the player's pointer to the UI. A press on an object sends
// it OnPress(true); while the button is held, each move of the pointer sends it OnDrag(delta); the
// release sends OnPress(false), and OnClick when the pointer moved less than the click threshold.
// The host presses an object as the player taps it (Press, Release): only an active object
// whose enabled collider is on a layer of an enabled UICamera's eventReceiverMask, and which that
// camera's ray through the pointer reaches; the pointer goes on it. A press the host makes at the
// pointer (Input's button) goes, as in NGUI, to the nearest collider in front of the deepest
// camera whose ray hits one, the UI's orthographic cameras aside. Hover lets the host deliver
// OnHover.
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	/// <summary>Pixels the pointer may move while pressed for the release to still click.</summary>
	public const float ClickThreshold = 10f;

	public LayerMask eventReceiverMask = -1;

	static GameObject s_pressed;
	static Vector3 s_last;
	static float s_travel;

	#region host API
	/// <summary>Puts the pointer on the object and presses it, where a tap can reach it.</summary>
	public static bool Press(GameObject target)
	{
		Vector3 point;
		if (!Reach(target, out point)) return false;
		Input.mousePosition = point;
		Input.SetMouseButton(0, true);
		Pressed(target);
		return true;
	}

	/// <summary>Lets go of the button: the pressed object hears the release, and the click unless it was dragged.</summary>
	public static void Release()
	{
		Input.SetMouseButton(0, false);
		Released(true);
	}

	public static void Hover(GameObject target, bool over)
	{
		Notify(target, "OnHover", over);
	}
	#endregion

	static void Notify(GameObject target, string message, object value)
	{
		if (target == null) return;
		if (value == null) target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	static void Pressed(GameObject target)
	{
		s_pressed = target;
		s_last = Input.mousePosition;
		s_travel = 0f;
		Notify(target, "OnPress", true);
	}

	/// <summary>The pressed object hears the release, and the click where the pointer is still on it and was not dragged.</summary>
	static void Released(bool over)
	{
		GameObject pressed = s_pressed;
		s_pressed = null;
		Notify(pressed, "OnPress", false);
		if (pressed != null && over && s_travel < ClickThreshold) Notify(pressed, "OnClick", null);
	}

	static UICamera[] Active()
	{
		return FindObjectsOfType<UICamera>()
			.Where(c => c.enabled && c.camera != null && c.camera.enabled)
			.OrderByDescending(c => c.camera.depth)
			.ToArray();
	}

	/// <summary>
	/// The pointer on the object's collider: where it is, when a UICamera's ray through it reaches the
	/// collider, else on its centre through the deepest UICamera that shows it on the screen and whose
	/// ray reaches it there; else, as the stand-in's widgets are not laid out to the screen, through
	/// the UICamera whose widget it is.
	/// </summary>
	static bool Reach(GameObject target, out Vector3 point)
	{
		Collider collider = target != null ? target.GetComponent<Collider>() : null;
		UICamera[] cameras = collider != null && collider.live ? Active().Where(c => (c.eventReceiverMask & (1 << target.layer)) != 0).ToArray() : new UICamera[0];
		for (int pass = 0; pass < 3; pass++)
		{
			foreach (UICamera c in cameras)
			{
				point = pass == 0 ? Input.mousePosition : c.camera.WorldToScreenPoint(collider.bounds.center);
				bool onScreen = point.x >= 0f && point.x <= Screen.width && point.y >= 0f && point.y <= Screen.height;
				RaycastHit hit;
				if (point.z >= Mathf.Min(0f, c.camera.nearClipPlane) && (onScreen || pass == 2 && target.transform.IsChildOf(c.transform)) && collider.Raycast(c.camera.ScreenPointToRay(point), out hit, c.camera.farClipPlane)) return true;
			}
		}
		point = Vector3.zero;
		return false;
	}

	/// <summary>
	/// The nearest collider in front of the deepest camera that hits one (a ray starting inside a
	/// collider does not hit it). The UI's orthographic cameras are passed over: the scenes'
	/// widgets are not laid out on the screen, so a pointer can't tell which one it is on.
	/// </summary>
	static GameObject Hit(UICamera[] cameras)
	{
		foreach (UICamera c in cameras)
		{
			if (c.camera.orthographic) continue;
			Ray ray = c.camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit nearest = new RaycastHit();
			foreach (Collider collider in FindObjectsOfType<Collider>())
			{
				RaycastHit hit;
				if (!collider.live || (c.eventReceiverMask & (1 << collider.gameObject.layer)) == 0) continue;
				if (collider.Raycast(ray, out hit, c.camera.farClipPlane) && hit.distance > 0f && (nearest.collider == null || hit.distance < nearest.distance)) nearest = hit;
			}
			if (nearest.collider != null) return nearest.collider.gameObject;
		}
		return null;
	}

	void Update()
	{
		UICamera[] cameras = Active();
		if (cameras.Length == 0 || cameras[0] != this) return;
		if (Input.GetMouseButtonDown(0) && s_pressed == null)
		{
			GameObject hit = Hit(cameras);
			if (hit != null) Pressed(hit);
		}
		else if (s_pressed != null && Input.GetMouseButton(0) && Input.mousePosition != s_last)
		{
			Vector3 delta = Input.mousePosition - s_last;
			s_last = Input.mousePosition;
			s_travel += delta.magnitude;
			Notify(s_pressed, "OnDrag", new Vector2(delta.x, delta.y));
		}
		if (Input.GetMouseButtonUp(0) && s_pressed != null) Released(Hit(cameras) == s_pressed);
	}
}

using UnityEngine;

/// <summary>
/// The city camera: it looks down at pitch degrees, its height follows the zoom (0 far, 1 near),
/// and while it has a focus it stands back from it so the focus is in the middle of the view.
/// targetZoom, the rotation and the focus are where it is going; it eases toward them each frame.
/// With input on, the scroll wheel zooms and the arrow axes pan.
/// </summary>
public class CameraZoom : MonoBehaviour
{
	public float zoom = 0f;
	public float targetZoom = 0f;
	public float farHeight = 150f;
	public float nearHeight = 40f;
	public float pitch = 45f;
	public float smooth = 5f;
	public float panSpeed = 100f;

	private Transform m_target = null;
	private float m_yaw;
	private float m_targetYaw;
	private bool m_inputEnabled = true;

	void Start()
	{
		m_yaw = m_targetYaw = transform.eulerAngles.y;
		SingletonBehaviour<User>.instance.LoadCityCameraPosition(gameObject);
		zoom = targetZoom;
	}

	void OnDestroy()
	{
		// The User outlives the city when another scene loads; it is looked up, not made again.
		User user = FindObjectOfType(typeof(User)) as User;
		if (user != null)
		{
			user.SaveCityCameraPosition(gameObject);
		}
	}

	void Update()
	{
		if (m_inputEnabled)
		{
			SetZoom(targetZoom + Input.GetAxis("Mouse ScrollWheel"));
			Vector3 pan = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
			transform.position += Quaternion.Euler(0f, m_yaw, 0f) * pan * panSpeed * Time.deltaTime;
		}

		float t = Mathf.Clamp01(smooth * Time.deltaTime);
		zoom = Mathf.Lerp(zoom, targetZoom, t);
		m_yaw = Mathf.LerpAngle(m_yaw, m_targetYaw, t);
		transform.rotation = Quaternion.Euler(pitch, m_yaw, 0f);

		Vector3 position = transform.position;
		position.y = Mathf.Lerp(farHeight, nearHeight, zoom);
		if (m_target != null)
		{
			float back = (position.y - m_target.position.y) / Mathf.Tan(pitch * Mathf.Deg2Rad);
			Vector3 focus = m_target.position - Quaternion.Euler(0f, m_yaw, 0f) * Vector3.forward * back;
			position.x = Mathf.Lerp(position.x, focus.x, t);
			position.z = Mathf.Lerp(position.z, focus.z, t);
		}
		transform.position = position;
	}

	public void SetZoom(float value)
	{
		targetZoom = Mathf.Clamp01(value);
	}

	public void SetRotation(float yaw)
	{
		m_targetYaw = yaw;
	}

	public void SetInputEnabled(bool e)
	{
		m_inputEnabled = e;
	}

	/// <summary>
	/// Centres the view on the target; the target focused before hears "OnFocused".
	/// </summary>
	public void Focus(Transform target)
	{
		Transform previous = m_target;
		m_target = target;
		if (previous != null)
		{
			previous.SendMessage("OnFocused", target.gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnUnfocus()
	{
		m_target = null;
	}
}

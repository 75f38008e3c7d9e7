/*
 * Keeps this object at the world point where a UI element appears on screen. The element's
 * viewport position under its own camera becomes a ray from the main camera, and the object sits
 * distance units along that ray, facing that camera.
 */
using UnityEngine;

public class UIWorldObject : MonoBehaviour {
	public GameObject uiObject;

    public string uiObjectTag = string.Empty;
	public float distance = 8.0f;

	private Camera m_uiCamera;

	void Awake() {
        if (null == uiObject) {
            uiObject = GameObject.FindWithTag(uiObjectTag);
        }
        if (null != uiObject) {
            m_uiCamera = uiObject.GetComponentInParents<Camera>();
        }
	}

	void LateUpdate() {
		if(uiObject != null && Camera.main != null) {
			Vector3 v = m_uiCamera.WorldToViewportPoint(uiObject.transform.position);
			
			
			Ray ray = Camera.main.ViewportPointToRay(v);
			
			transform.position = ray.origin + ray.direction * distance;
			transform.LookAt(Camera.main.transform);
		}
	}
}

/*
 * After every frame's updates, places the object at its parent's viewport position as seen by the
 * first GUI-layer camera.
 */
using UnityEngine;

public class SnapToParent : MonoBehaviour 
{
	private Camera _cam;
	
	void Start()
	{
		foreach( Camera c in Camera.allCameras)
		{
			if( c.gameObject.layer == LayerMask.NameToLayer("GUI"))
			{
				_cam = c;
				break;
			}
		}
	}
	
	void LateUpdate()
	{
		if(_cam != null)
		{
			transform.position = _cam.ScreenToViewportPoint(_cam.WorldToScreenPoint(this.transform.parent.position));
		}
	}

}

using UnityEngine;
public class CameraMask : MonoBehaviour {
	public Camera targetCamera;
	public BoxCollider target;
	public Rect rect;
	
	void Update () {
		UpdatePosition();
	}
	
	/// <summary>
	/// Projects opposite corners of the target's box bounds into the viewport, applies the result
	/// as a scissor rect, and moves this object to the box centre's viewport height.
	/// </summary>
	public void UpdatePosition() {
		if(target) {
			
			Vector3 localMin = targetCamera.WorldToViewportPoint((target.bounds.center - target.bounds.extents));
			Vector3 localMax = targetCamera.WorldToViewportPoint((target.bounds.center + target.bounds.extents));
			
			Debug.DrawLine(target.bounds.center - target.bounds.extents, target.bounds.center + target.bounds.extents, Color.red);
			
			Vector3 size = localMax - localMin;
			
			// The width is trimmed by 2.5% on each side, so x 0.2 with width 0.4 becomes x 0.21
			// with width 0.38; the y value equals localMin.y.
			rect = new Rect(	localMin.x + size.x * 0.025f,
							localMax.y - size.y,
							size.x * 0.95f,
							size.y);
			
			Scissor.SetScissorRect(camera, rect);
			
			transform.localPosition = new Vector3(0f, targetCamera.WorldToViewportPoint(target.bounds.center).y, 0f);
		}
	}
}

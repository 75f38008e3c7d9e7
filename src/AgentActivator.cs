/*
 * Each frame, moves this object to where the main camera's centre ray meets height zero, as
 * MathUtil computes it.
 */
using UnityEngine;

public class AgentActivator : MonoBehaviour {

	void LateUpdate () {
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f));
		transform.position = MathUtil.PointOnRayAtHeight(ray,0.0f);
	}
}

using UnityEngine;

/// <summary>
/// Holds the platform facing a fixed heading whatever its parent does.
/// </summary>
public class PlatformsOrientation : MonoBehaviour {

    public float angle = 60;


	// Update is called once per frame
	void Update () {
        transform.forward = Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward;
	}
}

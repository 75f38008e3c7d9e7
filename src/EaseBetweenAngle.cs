/*
 * Turns this object about AxisRotation between minAngle and maxAngle. A click eases it open or
 * shut, and the scroll wheel or a drag can also move it. All three paths write angle and keep
 * time, the place on the ease curve from 0 to duration, so each can take over from the others.
 * Update applies angle each frame on top of the starting local rotation, mirrored when
 * inverseAngle is set. Start must run before any input, because it fetches the ease function.
 */
using UnityEngine;
using System.Collections;

public class EaseBetweenAngle : MonoBehaviour {

	public Vector3 AxisRotation = Vector3.up;
	public float maxAngle = 150f;
    public float sensitivity = 10f;
    public float duration = 1f;
    public Interpolate.EaseType easeType;   
    public Interpolate.Function ease;
    public bool drag;
    public bool click;
    public bool inverseAngle;
    public float minAngle;
     
	/// <summary>
	/// Whether the last click started opening; it decides which way the next click goes.
	/// </summary>
	private bool open;
	private float time;
	private float angle;
	private Quaternion initRotation;

    public float CurrentAngle
    {
        get { return angle; }
    }
    


	void Start() {
		initRotation = transform.localRotation;
        ease = Interpolate.Ease(easeType);
	}

	void Update() {
        if (inverseAngle)
            transform.localRotation = Quaternion.AngleAxis(-angle, AxisRotation) * initRotation;
        else
		    transform.localRotation = Quaternion.AngleAxis(angle, AxisRotation) * initRotation;
	}
    
    public void OnScrollWheel() {
        float scrollWheel = Input.GetAxis("Mouse ScrollWheel");
        scrollWheel = Mathf.Clamp(scrollWheel, -1, 1);
        // Moves time a fraction of the way per frame toward one notch's worth of duration: a notch
        // of 0.1 with duration 1 aims at time + 0.1.
        time = Mathf.Lerp(time, time + (scrollWheel * duration), 5 * Time.deltaTime);
        time = Mathf.Clamp(time, 0, duration);
        float currentAngle = angle;
        angle = ease(minAngle, maxAngle - minAngle, time, duration);
		angle = Mathf.Clamp(angle, minAngle, maxAngle);
		// Eases the shown angle toward the eased target so scrolling stays smooth even when time
		// jumps.
		angle = Mathf.Lerp(currentAngle, angle, sensitivity * Time.deltaTime);
	}

    public void OnClick() {
        StopAllCoroutines();
        if(open) {
            StartCoroutine(Close());
        } else {
            StartCoroutine(Open());
        }
    }

	/// <summary>
	/// Snaps straight back to the rest pose without easing; the next click opens it from there.
	/// </summary>
	public void Cancel() {
		StopAllCoroutines();
		angle = minAngle;
		time = 0;
		open = false;
		transform.localRotation = initRotation;
	}

	public void OnDrag(Ray ray, Vector3 position, Vector3 hitPoint, float hitAngle) {
        float distance = (hitPoint - position).magnitude;
        Vector3 projectionPoint = MathUtil.PointOnRayAtDistance(ray, distance, (hitPoint - position).normalized);
        
        Vector3 forwardVector = hitPoint - position;
        Vector3 directionVector = projectionPoint - position;

        // Vector3.Angle gives 0 to 180, so deltaAngle is 90 minus that angle. It is 0 when the two
        // vectors are at right angles and reaches ±90 when they line up.
        float deltaAngle =  180 - (Vector3.Angle(forwardVector, directionVector) + 90);

        Vector3 cross = Vector3.Cross(forwardVector, Vector3.right);
        // Used as a raw product rather than ±1, so its magnitude also scales deltaAngle below as
        // well as choosing the turning direction.
        float sign = Vector3.Dot(cross, directionVector);


        float localAngle = Mathf.Clamp(deltaAngle  * -sign + hitAngle, minAngle, maxAngle);
        angle = Mathf.Lerp(angle, localAngle, sensitivity * Time.deltaTime);
        angle = Mathf.Clamp(angle, minAngle, maxAngle);
        // Keeps time in step with the dragged angle: the time at which the ease reaches it, found
        // by halving, as every ease rises from minAngle to maxAngle (minAngle itself gives 0); with
        // a linear ease, duration 1, angle 75, minAngle 0 and maxAngle 150, time becomes 0.5.
        float low = 0, high = duration;
        for (int i = 0; i < 20; i++) {
            float mid = (low + high) / 2;
            if (ease(minAngle, maxAngle - minAngle, mid, duration) < angle) low = mid; else high = mid;
        }
        time = low;

	}
    IEnumerator Open() {
        open = true;
        // Runs until time reaches duration, starting from wherever a scroll, a drag or a reversed
        // click left it.
        while (time < duration) {
           time = Mathf.Clamp(time + Time.deltaTime, 0, duration);
           angle = ease(minAngle, maxAngle - minAngle, time, duration);
           angle = Mathf.Clamp(angle, minAngle, maxAngle);
           yield return 0;
        }
    }

    IEnumerator Close() {
        open = false;
        while (time > 0) {
            time = Mathf.Clamp(time - Time.deltaTime, 0, duration);
            angle = ease(minAngle, maxAngle - minAngle, time, duration);
            angle = Mathf.Clamp(angle, minAngle, maxAngle);
            yield return 0;
        }
    }
}

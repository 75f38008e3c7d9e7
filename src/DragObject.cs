/*
 * Spins this object about its local up axis by horizontal mouse movement while the left button is
 * held, smoothing toward the target angle each frame. The rotation is applied on top of the local
 * rotation captured by Initialize, and nothing happens until init is set.
 */
using UnityEngine;

public class DragObject : MonoBehaviour
{
    public int smoothRot = 50;
    public float sensivity = 5f;
    public bool rotate = true;

    public bool init = false;

    Vector3 lastMousePosition;
    Vector3 delta = Vector3.zero;
    Quaternion initRotation;
    float angle;
    float lastangle;

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        angle = lastangle = 0;
        lastMousePosition = Input.mousePosition;
        initRotation = transform.localRotation;
        init = true;
    }

    void Update()
    {
        if (init)
        {
            if (Input.GetMouseButton(0))
            {
                // Moving the mouse right gives a negative delta, so 10 pixels to the right lowers
                // angle by 2 degrees.
                delta = (lastMousePosition - Input.mousePosition) * 0.2f;
                angle += delta.x;
            }

            float actualAngle = Mathf.Lerp(lastangle, angle, Time.deltaTime * smoothRot);
            if (rotate)
            {
                transform.localRotation = Quaternion.AngleAxis(actualAngle, Vector3.up) * initRotation;
            }
            lastMousePosition = Input.mousePosition;
            lastangle = actualAngle;
        }
    }
}

/*
 * Dollies the camera along its forward and up axes by a zoom value from 0 to 1. Input sets m_move
 * through moving, and Update turns it into a target zoom, either snapping it to 0 or 1 or adding
 * to it. LateUpdate then eases m_zoom toward that target and moves the camera by the change times
 * range. It can also tilt the camera between minAngle and maxAngle.
 */
using UnityEngine;

public class GarageCamera : MonoBehaviour
{
	public float		sensitivity = 10.0f; //sensitivity of mouse
	public float		range = 50.0f; //distance between the camera and the object
	public float		smooth = 1.0f; //the speed of the smooth motion when the camera returns to the original position
	public Interpolate.EaseType easeType;
	public Interpolate.Function ease;
	public float		upMoving = 0.5f;
	public float		initialZoom;
	public float		minAngle = 20.0f;
	public float		maxAngle = 35.0f;
	public bool			snap = true;
	public Space		space;
	public bool			rotate;
	
	float				m_zoom; //between 0-1 

	float				m_targetZoom;
	float				m_move; //mouse wheel motion capability 
	
	private bool		m_inputEnabled = true;


	void Awake () 
	{
		m_targetZoom = initialZoom;
		m_zoom = m_targetZoom;
	}
		
	public float zoom
	{
		get
		{
			return m_zoom;
		}
	}

	public float targetZoom
	{
		get
		{
			return m_targetZoom;
		}
	}

	public float moving
	{
		set
		{
			m_move = value;
		}
	}

	public void ZoomBy(float amount)
	{
		m_targetZoom += amount;
	}

	public void SetZoom(float amount)
	{
		m_targetZoom = amount;
	}

	
	public void SetInputEnabled(bool b)
	{
		m_inputEnabled = b;
	}
	
	public void ZoomIn()
	{
		m_targetZoom += Time.deltaTime;
	}
	
	public void ZoomOut()
	{
		m_targetZoom -= Time.deltaTime;
	}
	
	void Update () 
	{
		var movement = m_move * sensitivity * Time.deltaTime;
		if (snap) 
		{
			// With snap on, only the sign counts: any backward scroll goes fully to 0 and any
			// forward scroll fully to 1.
			if (movement < 0) 
			{
				SetZoom (0);
			} 
			else if (movement > 0) 
			{
				SetZoom (1);
			}
		}
		else 
		{
			ZoomBy (movement);
		}
	}

	void LateUpdate() 
	{
		m_targetZoom= Mathf.Clamp01(m_targetZoom);
		upMoving = Mathf.Clamp01 (upMoving);
		
		var previousZoom = m_zoom;
		m_zoom = Mathf.Lerp(m_zoom, m_targetZoom, smooth * Time.deltaTime);
        
		// Moves by this frame's change only: zoom going from 0.2 to 0.3 with range 50 moves 5
		// units forward and 5 × upMoving up.
		var distance = (m_zoom - previousZoom) * range;

		if (rotate) {
			var tilt = Mathf.Lerp (minAngle, maxAngle, m_zoom);
			transform.localRotation =  Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(tilt, Vector3.right);
		}

		transform.Translate(distance * Vector3.forward + distance * Vector3.up * upMoving,space);
	}
	
	void OnDrawGizmos()
	{
		// Clamps initialZoom in the editor as well, since gizmos draw while not playing.
		initialZoom = Mathf.Clamp01 (initialZoom);

		var zoom = Application.isPlaying ? m_zoom : initialZoom;
		var positionA = transform.position - (transform.forward * range) * zoom;
		var positionB = transform.position + transform.forward * (range * (1 - zoom));
		
		Gizmos.DrawWireSphere(positionA, 0.5f);
		Gizmos.DrawLine(positionA, positionB);
		Gizmos.DrawWireSphere (positionB, 0.5f);
	}
}

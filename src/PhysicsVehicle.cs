/*
 * Turns the transforms listed in frontWheels and rearWheels into WheelColliders at Awake, then
 * drives the Rigidbody from the throttle and steering values other components set. Each physics
 * step it refreshes wheel friction, optionally adds drag, pushes the body forward while any wheel
 * is grounded, and turns the front colliders. Each frame it moves and spins the wheel graphics to
 * match the colliders and the forward speed. The throttle and steering properties clamp input to
 * [-1, 1], and wheels exposes the built wheel list, front wheels first, to the other vehicle
 * components.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PhysicsVehicle : MonoBehaviour {
	
	public  Vector3   wheelAxis = Vector3.left;
	public	Transform centerOfMass;
	public	Transform[] frontWheels;
	public	Transform[] rearWheels;
		
	/// <summary>
	/// Per local axis: x scales sideways drag, y vertical drag and z forward drag in UpdateDrag.
	/// </summary>
	public  Vector3   dragMultiplier = new Vector3(2, 5, 1);
	public  float	  enginePower = 10;
	public	float	  forceMultiplier = 1f;
	public  bool	  simulateDrag;
	public	float	  maxSteeringAngle = 28;
	public	float	  wheelRadius = 0.4f;
	public	float	  suspensionRange = 0.1f;
	public	float	  suspensionDamper = 50;
	public	float	  suspensionSpringFront = 18500;
	public	float	  suspensionSpringRear = 9000;
	public	float	  forwardFrictionCoefficient = 1f;
	public	float	  sidewaysFrictionCoefficient = 1f;
	
	private Wheel[]		   	 m_wheels;
	public float		 	 m_throttle;
	public float		 	 m_steering;
	private WheelFrictionCurve   m_forwardFrictionCurve;
	private WheelFrictionCurve   m_sidewaysFrictionCurve;
	
	// Utilities
	public class Wheel {
		public WheelCollider 	collider;
		public Transform 		graphic;
		public bool 			steering;
	}
	
	// Properties
	public Wheel[] wheels {
		get {
			return m_wheels;
		}
	}
	public float steering {
		get {
			return m_steering;
		}
		set {
			m_steering = Mathf.Clamp(value, -1f, 1f);
		}
	}
	public float throttle {
		get {
			return m_throttle;
		}
		
		set {
			m_throttle = Mathf.Clamp(value, -1f, 1f);
		}
	}
	
	// Messages
	private void Awake() {
		
		if (null != centerOfMass) {
			// Rigidbody.centerOfMass is in local space, so the marker's world position is
			// converted first.
			rigidbody.centerOfMass = transform.InverseTransformPoint(centerOfMass.position);
		}
		
		SetupWheels();
		SetupFrictionCurves();
	}
	
	/// <summary>
	/// These curves first reach the colliders in UpdateFriction on the next physics step, which
	/// also replaces the extremum and asymptote values every step; only the slip points and
	/// stiffness set here persist.
	/// </summary>
	private void SetupFrictionCurves() {
		m_forwardFrictionCurve = new WheelFrictionCurve();
		m_forwardFrictionCurve.extremumSlip = 1f;
		m_forwardFrictionCurve.extremumValue = 50;
		m_forwardFrictionCurve.asymptoteSlip = 2f;
		m_forwardFrictionCurve.asymptoteValue = 25;
		m_forwardFrictionCurve.stiffness = 1;
		
		m_sidewaysFrictionCurve = new WheelFrictionCurve();
		m_sidewaysFrictionCurve.extremumSlip = 1f;
		m_sidewaysFrictionCurve.extremumValue = 50;
		m_sidewaysFrictionCurve.asymptoteSlip = 2f;
		m_sidewaysFrictionCurve.asymptoteValue = 25;
		m_sidewaysFrictionCurve.stiffness = 1;
	}
	
	private void SetupWheels() {
		// ensure rigidbody is enabled to get wheel matrices updated
		bool isKinematic = rigidbody.isKinematic;
		rigidbody.isKinematic = false;

		// create wheels
		m_wheels = new Wheel[frontWheels.Length + rearWheels.Length];
		// Front wheels fill the first indices and rear wheels follow, so adjacent front or rear
		// transforms form the pairs that PhysicsVehicleAntiRoll reads two at a time.
		for (int i = 0; i < frontWheels.Length; i++) {
			m_wheels[i] = CreateWheel(frontWheels[i], true);
		}
		for (int i = 0, j = frontWheels.Length; i < rearWheels.Length; i++, j++) {
			m_wheels[j] = CreateWheel(rearWheels[i], false);
		}

		// restore rigidbody state
		rigidbody.isKinematic = isKinematic;
	}
	
	/// <summary>
	/// The collider object takes the wheel transform's pose under the vehicle, and the graphic
	/// becomes its child; a steering wheel then gets an extra steer column at the same pose as its
	/// parent instead, which UpdateWheelGraphics yaws through graphic.parent.
	/// </summary>
	private Wheel CreateWheel(Transform root, bool isFront) {
		// create wheel collider
		GameObject	go = new GameObject(root.name + " Collider");
		go.transform.position = root.position;
		go.transform.parent = transform;
		go.transform.rotation = root.rotation;
		WheelCollider	c = go.AddComponent(typeof(WheelCollider)) as WheelCollider;
		c.suspensionDistance = suspensionRange;
		c.forwardFriction = m_forwardFrictionCurve;
		c.sidewaysFriction = m_sidewaysFrictionCurve;
		// JointSpring is a struct, so it is edited as a copy and assigned back below.
		JointSpring	spring = c.suspensionSpring;
		if (isFront) {
			spring.spring = suspensionSpringFront;
		}
		else {
			spring.spring = suspensionSpringRear;
		}
		spring.damper = suspensionDamper;
		c.suspensionSpring = spring;
		
		// create wrapper
		Wheel	w = new Wheel();
		w.collider = c;
		w.graphic = root;
	
		// set parent
		root.parent = go.transform;
		
		// always set radius
		w.collider.radius = wheelRadius;
		
		// if it's a front wheel, it'll be able to steer
		if (isFront) {
			w.steering = true;
			go = new GameObject(root.name + " Steer Column");
			go.transform.position = root.position;
			go.transform.rotation = root.rotation;
			go.transform.parent = transform;
			root.parent = go.transform;
		}
		else {
			w.steering = false;
		}
		
		return (w);
	}
	
	private void Update () {
		// align wheel graphics to collider states
		Vector3 	v = transform.InverseTransformDirection(rigidbody.velocity);
		UpdateWheelGraphics(v);
	}
	
	private void UpdateWheelGraphics(Vector3 v) {
		foreach (Wheel w in m_wheels) {
			WheelCollider	collider = w.collider;
			WheelHit		hit = new WheelHit();
			
			if (collider.GetGroundHit(out hit)) {
				// The hit point lies below the collider, so its local y is negative; with radius
				// 0.4 and contact at -0.45 the graphic sits at -0.05.
				w.graphic.localPosition = Vector3.up * (wheelRadius + collider.transform.InverseTransformPoint(hit.point).y);
			}
			else {
				// With no ground contact the graphic hangs at full suspension travel below the
				// collider.
				w.graphic.position = collider.transform.position + -collider.transform.up * suspensionRange;
			}
			
			if (w.steering) {
				Vector3	    t = w.graphic.parent.localEulerAngles;
				// Steering 0.5 with a 28 degree maximum yaws the steer column 14 degrees.
				t.y = m_steering * maxSteeringAngle;
				w.graphic.parent.localEulerAngles = t;
				// Spin is forward speed over radius, in degrees for this frame; at 10 m/s and
				// radius 0.4 that is 25 rad/s, about 1432 degrees per second.
				w.graphic.Rotate(wheelAxis * (v.z / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			}
			else {
				w.graphic.Rotate(wheelAxis * (v.z / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			}
		}
	}
	
	private void FixedUpdate() {
		Vector3 v = transform.InverseTransformDirection(rigidbody.velocity);
		UpdateFriction(v);
		
		if (simulateDrag) UpdateDrag(v);
		
		UpdateEngine();
		UpdateSteering();
	}
	
	private void UpdateFriction(Vector3 v) {
		// A coefficient of 1 gives an extremum of 300 and an asymptote of 150; scaling both keeps
		// the curve's shape.
		m_sidewaysFrictionCurve.extremumValue = 300f * sidewaysFrictionCoefficient;
		m_sidewaysFrictionCurve.asymptoteValue = 150f * sidewaysFrictionCoefficient;
		m_forwardFrictionCurve.extremumValue = 300f * forwardFrictionCoefficient;
		m_forwardFrictionCurve.asymptoteValue = 150f * forwardFrictionCoefficient;
		
		foreach (Wheel w in m_wheels) {
			w.collider.sidewaysFriction = m_sidewaysFrictionCurve;
			w.collider.forwardFriction = m_forwardFrictionCurve;
		}
	}
	
	private void UpdateDrag(Vector3 v) {
        // Each component is squared with its sign flipped so drag opposes motion; v.z = 10 gives
        // -100 before dragMultiplier scales it.
        Vector3 resistance = new Vector3(-v.x * Mathf.Abs(v.x), -v.y * Mathf.Abs(v.y), -v.z * Mathf.Abs(v.z));
        Vector3 drag = Vector3.Scale(dragMultiplier, resistance);
		rigidbody.AddForce(transform.TransformDirection(drag) * rigidbody.mass * Time.fixedDeltaTime);
		// Pushes against the sideways share of velocity in proportion to mass, on top of the
		// scaled drag.
		rigidbody.AddForce(-transform.right * Vector3.Dot(rigidbody.velocity, transform.right) * rigidbody.mass);
	}
	
	private void UpdateEngine() {
		bool  grounded = false;
		
		foreach (Wheel w in m_wheels) {
			// One grounded wheel is enough to let the engine push.
			if (w.collider.isGrounded) {
				grounded = true;
			}

		}

		if (grounded) {
			// With throttle 1, enginePower 10 and mass 1000, force is 10000; after fixedDeltaTime
			// 0.02 that applies 200 along forward, and forceMultiplier 0 removes drive entirely.
			float  force = m_throttle * enginePower * rigidbody.mass;
			rigidbody.AddForce(transform.forward * Time.fixedDeltaTime * force * forceMultiplier);
		}
	}
	
	private void UpdateSteering() {
		foreach (Wheel w in m_wheels) {
			if (w.steering) {
				w.collider.steerAngle = m_steering * maxSteeringAngle;
			}
		}
	}
}

/*
 * Base for vehicle add-ons, giving each one a lazily cached reference to the PhysicsVehicle on the
 * same object.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicle))]
public abstract class PhysicsVehicleComponent : MonoBehaviour {
	
	private PhysicsVehicle m_physicsVehicle;
	
	// Methods
	public PhysicsVehicle vehicle {		
		get {
			if (null == m_physicsVehicle) {
				m_physicsVehicle = gameObject.GetComponent<PhysicsVehicle>();
			}
			return (m_physicsVehicle);
		}
	}
}

/*
 * Base for components that drive an InteractableObject's position through target.
 */
using UnityEngine;

public abstract class ObjectInteraction : MonoBehaviour {


	public InteractableObject target;
}

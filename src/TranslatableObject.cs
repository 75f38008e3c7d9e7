/*
 * An InteractableObject that adds nothing to the base position tracking.
 */
using UnityEngine;

public class TranslatableObject : InteractableObject {
	
}

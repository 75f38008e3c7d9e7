/*
 * Holds an inspector-assigned array of prefabs on a scene object.
 */
using UnityEngine;

public class BuildingCategoryReference : MonoBehaviour {
	public GameObject[] prefabs;
}

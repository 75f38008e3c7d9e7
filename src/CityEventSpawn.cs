/*
 * Marks a place where CityEventController puts one event model, picked at random, as its child.
 */
using UnityEngine;

/// <summary>
/// Has no members of its own; AddSpawns uses only its position and rotation.
/// </summary>
public class CityEventSpawn : MonoBehaviour
{
}

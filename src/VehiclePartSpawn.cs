/*
 * Marks a spot where the dispatcher drops parts; it counts as free while no VehiclePart sits
 * beneath it.
 */
using UnityEngine;

public class VehiclePartSpawn : MonoBehaviour
{
}

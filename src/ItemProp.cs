using UnityEngine;

/// <summary>
/// Marks a vehicle model that may also stand in the city as a decoration.
/// </summary>
public class ItemProp : MonoBehaviour
{
}

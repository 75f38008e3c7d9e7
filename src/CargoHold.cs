using UnityEngine;

/// <summary>
/// The cargo the airplane carries.
/// </summary>
public class CargoHold : MonoBehaviour
{
	public int cargo = 0;
}

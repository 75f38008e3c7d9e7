using UnityEngine;

public class VehiclePart : MonoBehaviour
{
}

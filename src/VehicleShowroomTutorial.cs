using UnityEngine;

public class VehicleShowroomTutorial : MonoBehaviour
{
}

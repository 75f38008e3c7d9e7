using UnityEngine;

public class VehiclePartTutorial : MonoBehaviour
{
}

using UnityEngine;

public class CaptureBehaviour : MonoBehaviour
{
}

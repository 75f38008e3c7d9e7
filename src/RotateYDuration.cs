using UnityEngine;

public class RotateYDuration : MonoBehaviour
{
}

using UnityEngine;

public class SpeedController : MonoBehaviour
{
}

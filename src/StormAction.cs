using UnityEngine;

public class StormAction : MonoBehaviour
{
}

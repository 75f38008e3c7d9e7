using UnityEngine;

public class HoseSimple : MonoBehaviour
{
}

using UnityEngine;

public class Collectable : MonoBehaviour
{
}

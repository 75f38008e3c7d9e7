using UnityEngine;

public class DropZone : MonoBehaviour
{
}

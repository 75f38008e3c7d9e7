using UnityEngine;

public class DestroyTargetOnClick : MonoBehaviour
{
}

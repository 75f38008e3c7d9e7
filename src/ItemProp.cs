using UnityEngine;

public class ItemProp : MonoBehaviour
{
}

using UnityEngine;

public class UICustomMinifig : MonoBehaviour
{
}

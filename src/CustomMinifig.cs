using UnityEngine;

public class CustomMinifig : MonoBehaviour
{
}

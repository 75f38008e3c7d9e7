using UnityEngine;

public class RacerBot : MonoBehaviour
{
}

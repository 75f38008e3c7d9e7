using UnityEngine;

public class TrackBot : MonoBehaviour
{
}

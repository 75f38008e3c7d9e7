using UnityEngine;

/// <summary>
/// Banks a plane along the curves of its track.
/// </summary>
public class AirplaneRotation : MonoBehaviour
{
	public Track track;
}

using UnityEngine;

/// <summary>
/// A piece of road: its joints and tracks for cars and, in groups named "Pedestrian", for
/// pedestrians.
/// </summary>
public class Road : MonoBehaviour
{
	public Vehicle.Type type = Vehicle.Type.Land;
	public bool traffic_Left = true;
	public bool traffic_Right = true;

	public void SetTrafficEnabled(bool left, bool right, bool front, bool back)
	{
	}

	public void SetPedestriansEnabled(bool left, bool right, bool front, bool back)
	{
	}
}

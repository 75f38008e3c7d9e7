using UnityEngine;

/// <summary>
/// A piece of road: its joints and tracks for cars and, in groups named "Pedestrian", for
/// pedestrians. Lane groups named after a side (Left, Right, Front, Back) can be switched off.
/// </summary>
public class Road : MonoBehaviour
{
	public Vehicle.Type type = Vehicle.Type.Land;
	public bool traffic_Left = true;
	public bool traffic_Right = true;

	private static readonly string[] s_sides = { "Left", "Right", "Front", "Back" };

	void Start()
	{
		UpdateDeadEnds();
	}

	public void SetTrafficEnabled(bool left, bool right, bool front, bool back)
	{
		traffic_Left = left;
		traffic_Right = right;
		SetGroupsEnabled(false, left, right, front, back);
	}

	public void SetPedestriansEnabled(bool left, bool right, bool front, bool back)
	{
		SetGroupsEnabled(true, left, right, front, back);
	}

	private void SetGroupsEnabled(bool pedestrian, params bool[] enabled)
	{
		foreach(Transform group in transform)
		{
			if(group.name.Contains("Pedestrian") != pedestrian)
			{
				continue;
			}
			for(int i = 0; i < s_sides.Length; i++)
			{
				if(group.name.Contains(s_sides[i]))
				{
					group.gameObject.SetActive(enabled[i]);
				}
			}
		}
		UpdateDeadEnds();
	}

	/// <summary>
	/// Marks the tracks of the live city whose end joint has no exit there (one leading into a
	/// locked neighborhood, or switched off).
	/// </summary>
	private static void UpdateDeadEnds()
	{
		foreach(Track track in FindObjectsOfType(typeof(Track)))
		{
			track.deadEnd = !track.joint || null == track.joint.GetExit(1);
		}
	}
}

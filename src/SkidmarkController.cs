using UnityEngine;

/// <summary>
/// Lays the skid marks of the wheels.
/// </summary>
public class SkidmarkController : MonoBehaviour
{
	public int AddSkidmark(Vector3 position, Vector3 normal, float intensity, int lastIndex)
	{
		return -1;
	}
}

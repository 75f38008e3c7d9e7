using UnityEngine;

/// <summary>
/// The tutorial's arrow, pointing at a target.
/// </summary>
public class UITutorialArrow : MonoBehaviour
{
	public Transform target;
	public bool targetIsInWorldSpace = false;
	public Vector3 offset = Vector3.zero;

	public void SetHidden(bool hidden)
	{
	}
}

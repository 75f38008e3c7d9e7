using UnityEngine;

/// <summary>
/// A button in the 3D world; canceled tells that the press turned into a drag.
/// </summary>
public class UI3DButton : MonoBehaviour
{
	public bool canceled = false;
}

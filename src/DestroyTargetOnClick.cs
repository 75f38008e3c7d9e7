using UnityEngine;

/// <summary>
/// A close button: a click destroys the target (the panel), or the button itself when none is set.
/// </summary>
public class DestroyTargetOnClick : UI3DButton
{
	public GameObject target;

	void OnClick()
	{
		if (!canceled) Destroy(target != null ? target : gameObject);
	}
}

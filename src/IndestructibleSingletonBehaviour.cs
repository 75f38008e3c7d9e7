using UnityEngine;

/// <summary>
/// A singleton that survives scene loads. A second copy (e.g. the one in a reloaded scene) marks
/// itself isSelfDestructing and destroys itself, leaving the first in place.
/// </summary>
public abstract class IndestructibleSingletonBehaviour<T> : SingletonBehaviour<T> where T : MonoBehaviour
{
	protected bool isSelfDestructing = false;

	protected override void Awake()
	{
		if(registered != null && registered != this)
		{
			isSelfDestructing = true;
			Destroy(gameObject);
			return;
		}
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	protected override void OnDestroy()
	{
		if(!isSelfDestructing) base.OnDestroy();
	}
}

using UnityEngine;

/// <summary>
/// One live instance per type, reached through instance. Before the instance has woken (or when
/// it has been destroyed) the getter looks for it in the scene.
/// </summary>
public abstract class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T instance
	{
		get
		{
			if(s_instance == null) s_instance = FindObjectOfType(typeof(T)) as T;
			if(s_instance == null && typeof(IndestructibleSingletonBehaviour<T>).IsAssignableFrom(typeof(T)))
			{
				// Only the persistent services are made on demand; other singletons live in their scene.
				s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The instance registered so far, without looking for one.
	/// </summary>
	protected static T registered { get { return s_instance; } }

	protected virtual void Awake()
	{
		s_instance = this as T;
	}

	protected virtual void OnDestroy()
	{
		if(s_instance == this) s_instance = null;
	}
}

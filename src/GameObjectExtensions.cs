using UnityEngine;
using System.Collections.Generic;

public static class GameObjectExtensions
{
	/// <summary>
	/// The active objects under root (root included) that carry the tag.
	/// </summary>
	public static GameObject[] FindChildrenWithTag(GameObject root, string tag)
	{
		List<GameObject> found = new List<GameObject>();
		foreach(Transform t in root.GetComponentsInChildren<Transform>())
		{
			if(t.CompareTag(tag)) found.Add(t.gameObject);
		}
		return found.ToArray();
	}

	public static void SetLayerRecursively(this GameObject obj, int layer)
	{
		obj.layer = layer;
		foreach(Transform child in obj.transform)
		{
			child.gameObject.SetLayerRecursively(layer);
		}
	}

	/// <summary>
	/// The component on the object itself or on its nearest parent that has one.
	/// </summary>
	public static T GetComponentInParents<T>(this Transform transform) where T : Component
	{
		for(Transform t = transform; t != null; t = t.parent)
		{
			T component = t.GetComponent<T>();
			if(component != null) return component;
		}
		return null;
	}

	public static T GetComponentInParents<T>(this GameObject obj) where T : Component
	{
		return obj.transform.GetComponentInParents<T>();
	}

	public static int GetActiveChildCount(this Transform transform)
	{
		int count = 0;
		foreach(Transform child in transform)
		{
			if(child.gameObject.activeSelf) count++;
		}
		return count;
	}

	public static void DestroyAllChildren(this Transform transform)
	{
		foreach(Transform child in transform)
		{
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Destroys the children at once, last first, so the transform is empty on return.
	/// </summary>
	public static void DestroyAllChildrenImmediate(this Transform transform)
	{
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			Object.DestroyImmediate(transform.GetChild(i).gameObject);
		}
	}

	public static T GetOrAddComponent<T>(this GameObject obj) where T : Component
	{
		T component = obj.GetComponent<T>();
		return component != null ? component : obj.AddComponent<T>();
	}
}

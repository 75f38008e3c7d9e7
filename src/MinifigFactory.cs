using UnityEngine;

/// <summary>
/// Makes minifig models by id (the prefab's name), at random, or from a custom figure. Each prefab
/// holds the parts of the minifig as children named hat, head, torso and legs.
/// </summary>
public class MinifigFactory : SingletonBehaviour<MinifigFactory>
{
	public GameObject[] prefabs;

	private static readonly string[] s_parts = { "hat", "head", "torso", "legs" };

	private GameObject GetPrefab(string id)
	{
		return System.Array.Find(prefabs, p => p.name == id);
	}

	/// <summary>
	/// Null for an unknown id.
	/// </summary>
	public GameObject Create(string id)
	{
		GameObject prefab = GetPrefab(id);
		if (prefab == null) return null;

		GameObject obj = Instantiate(prefab) as GameObject;
		obj.name = id;
		return obj;
	}

	public bool Exists(string id)
	{
		return GetPrefab(id) != null;
	}

	public GameObject[] CreateRandom(int count)
	{
		GameObject[] objects = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			objects[i] = Create(prefabs[Random.Range(0, prefabs.Length)].name);
		}
		return objects;
	}

	/// <summary>
	/// A figure made of the hat, head, torso and legs of the minifigs the data names.
	/// </summary>
	public GameObject CreateCustom(CustomMinifigData data)
	{
		GameObject obj = new GameObject("custom_minifig");
		obj.AddComponent<Animator>();
		string[] ids = { data.hat, data.head, data.torso, data.legs };
		for (int i = 0; i < s_parts.Length; i++)
		{
			Transform part = GetPrefab(ids[i]).transform.Find(s_parts[i]);
			GameObject copy = Instantiate(part.gameObject) as GameObject;
			copy.name = s_parts[i];
			copy.transform.parent = obj.transform;
			copy.transform.localPosition = part.localPosition;
		}
		return obj;
	}

	public GameObject[] CreateCustom(CustomMinifigData[] data)
	{
		GameObject[] objects = new GameObject[data.Length];
		for (int i = 0; i < data.Length; i++)
		{
			objects[i] = CreateCustom(data[i]);
		}
		return objects;
	}
}

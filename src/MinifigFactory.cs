using UnityEngine;

/// <summary>
/// Makes minifig models by id, at random, or from a custom figure.
/// </summary>
public class MinifigFactory : SingletonBehaviour<MinifigFactory>
{
	public GameObject Create(string id)
	{
		return null;
	}

	public bool Exists(string id)
	{
		return false;
	}

	public GameObject[] CreateRandom(int count)
	{
		return new GameObject[0];
	}

	public GameObject CreateCustom(CustomMinifigData data)
	{
		return null;
	}

	public GameObject[] CreateCustom(CustomMinifigData[] data)
	{
		return new GameObject[0];
	}
}

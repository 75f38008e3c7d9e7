using UnityEngine;

/// <summary>
/// The city ("City", and "CityHub_mobile" for the mobile loaders).
/// </summary>
public static class CityScene
{
	public static void Build()
	{
		Scenes.Persistent();
		Online.Build();
	}
}

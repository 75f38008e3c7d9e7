using UnityEngine;
using System.Collections;

/// <summary>
/// The boot scene's splash: once the scene's scripts have started, it tells the loader to load the
/// first scene ("Preload").
/// </summary>
public class SplashPreload : MonoBehaviour
{
	IEnumerator Start()
	{
		yield return 0;
		Messenger.Broadcast("Preload");
	}
}

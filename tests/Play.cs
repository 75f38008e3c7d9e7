using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the engine as the start does, in a fresh save folder, and loads a scene.
/// </summary>
public static class Play
{
	public static string Folder { get; private set; }

	public static void Fresh(UserSaveFormat format = UserSaveFormat.Prefs)
	{
		Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Scenes.format = format;
		Debug.echo = false;
		Host.Boot(Folder);
	}

	/// <summary>Starts the game again on the same save, as a second run of the start does.</summary>
	public static void Restart()
	{
		Host.Boot(Folder);
	}

	public static void Load(string scene, int frames = 2)
	{
		Engine.LoadLevel(scene);
		Engine.Run(frames);
	}
}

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

	/// <summary>
	/// A new save folder; unless the stage is Intro, the player has played the city tutorial up to
	/// that stage (by default all of it), saved by the game's own User.
	/// </summary>
	public static void Fresh(UserSaveFormat format = UserSaveFormat.Prefs, TutorialStage stage = TutorialStage.Completed)
	{
		Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Scenes.format = format;
		Debug.echo = false;
		Host.Boot(Folder);
		if (stage == TutorialStage.Intro) return;
		User user = new GameObject("User").AddComponent<User>();
		user.format = format;
		user.SetTutorialStage(stage);
		user.Save();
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

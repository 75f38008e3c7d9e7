using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example -- [--save DIR] [--scene NAME] [--frames N]
/// [--format Prefs|Xml|Json]. It boots the engine with the save folder, loads the scene, runs
/// the frames, and prints the player's progress as saved.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string save = "save";
		string scene = "City";
		int frames = 50;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--save": save = args[i + 1]; break;
				case "--scene": scene = args[i + 1]; break;
				case "--frames": frames = int.Parse(args[i + 1]); break;
				case "--format": Scenes.format = (UserSaveFormat)Enum.Parse(typeof(UserSaveFormat), args[i + 1], true); break;
				default:
					Console.Error.WriteLine("unknown argument " + args[i]);
					return 2;
			}
		}

		Host.Boot(Path.GetFullPath(save));
		Engine.LoadLevel(scene);
		Console.WriteLine("Scene " + Application.loadedLevelName + ", studs " + User.instance.GetStuds());
		Engine.Run(frames);

		// The player leaves: the progress is kept, as the game keeps it when it saves.
		User.instance.Save();
		Console.WriteLine("Saved progress (" + Scenes.format + "):");
		Console.WriteLine(Host.SavedProgress(Scenes.format));
		return 0;
	}
}

using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example -- [options] [steps]. Options: --save DIR, --scene
/// NAME, --format Prefs|Xml|Json, --lite, --standalone, --screen WIDTH,HEIGHT,DPI. Then each step
/// runs in order, e.g. --frames N, --click PATH (see Steps). It boots the engine with the save
/// folder, loads the scene, runs the steps, and prints the player's progress as saved.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string save = "save";
		string scene = "City";
		bool lite = false, standAlone = false;
		int i = 0;
		for (; i < args.Length; i++)
		{
			if (args[i] == "--save") save = args[++i];
			else if (args[i] == "--scene") scene = args[++i];
			else if (args[i] == "--format") Scenes.format = (UserSaveFormat)Enum.Parse(typeof(UserSaveFormat), args[++i], true);
			else if (args[i] == "--lite") lite = true;
			else if (args[i] == "--standalone") standAlone = true;
			else if (args[i] == "--screen") SetScreen(args[++i]);
			else break;
		}
		GameController.SetEdition(lite, standAlone);

		Host.Boot(Path.GetFullPath(save));
		Engine.LoadLevel(scene);
		Console.WriteLine("Scene " + Application.loadedLevelName + ", studs " + User.instance.GetStuds());
		Steps.Frames("10");
		for (; i < args.Length; i++)
		{
			string name = args[i].TrimStart('-');
			MethodInfo step = typeof(Steps).GetMethod(char.ToUpperInvariant(name[0]) + name.Substring(1), BindingFlags.Public | BindingFlags.Static);
			if (step == null)
			{
				Console.Error.WriteLine("unknown step " + args[i]);
				return 2;
			}
			object[] values = step.GetParameters().Length == 0 ? new object[0] : new object[] { args[++i] };
			Console.WriteLine("> " + args[i - values.Length] + (values.Length > 0 ? " " + values[0] : string.Empty));
			step.Invoke(null, values);
		}

		Console.WriteLine("Scene " + Application.loadedLevelName + ", studs " + User.instance.GetStuds());
		Console.WriteLine("Saved progress (" + Scenes.format + "):");
		Console.WriteLine(Host.SavedProgress(Scenes.format));
		return 0;
	}

	/// <summary>"WIDTH,HEIGHT,DPI": the device's screen, as the scenes find it from the start.</summary>
	static void SetScreen(string value)
	{
		string[] v = value.Split(',');
		Screen.width = int.Parse(v[0]);
		Screen.height = int.Parse(v[1]);
		Screen.dpi = float.Parse(v[2], System.Globalization.CultureInfo.InvariantCulture);
	}
}

using System.IO;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part around the game's scripts: where progress is kept, which scenes
/// exist, and the frames. The start and the tests boot through here.
/// </summary>
public static class Host
{
	/// <summary>
	/// Clears the engine, points PlayerPrefs and Application.dataPath at the save folder (with
	/// its Data folder) and registers the scene builders.
	/// </summary>
	public static void Boot(string saveFolder)
	{
		Engine.Reset();
		Debug.messages.Clear();
		Directory.CreateDirectory(Path.Combine(saveFolder, "Data"));
		PlayerPrefs.folder = saveFolder;
		Application.dataPath = saveFolder;
		Random.seed = 1;
		Scenes.Register();
	}

	/// <summary>
	/// The object at a path of names from a root ("City/NA01/Active"), active or not.
	/// </summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split(new char[] { '/' }, 2);
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
		{
			if (go.transform.parent != null || go.name != parts[0]) continue;
			Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
			if (t != null) return t.gameObject;
		}
		return null;
	}

	/// <summary>
	/// What the player's progress holds now in the save: the PlayerPrefs entry or the Data file.
	/// </summary>
	public static string SavedProgress(UserSaveFormat format)
	{
		string path = User.GetPathForUserFile(User.DEFAULT_ID, format);
		if (format == UserSaveFormat.Prefs) return PlayerPrefs.GetString(path, string.Empty);
		return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
	}
}

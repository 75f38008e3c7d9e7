/// <summary>
/// Where User keeps the progress: PlayerPrefs, or an Xml or Json file under dataPath/Data.
/// </summary>
public enum UserSaveFormat
{
	Prefs,
	Xml,
	Json,
}

// Stand-in for NGUI's Localization: one language's strings, read from "key = value" lines of a
// TextAsset the host gives to Load. Get returns the key itself when it has no entry. The instance
// is made on first use and dropped when the engine is reset.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization s_instance;
	readonly Dictionary<string, string> m_strings = new Dictionary<string, string>();

	static Localization()
	{
		Engine.onReset += () => s_instance = null;
	}

	public static Localization instance
	{
		get
		{
			if (s_instance == null) s_instance = new Localization();
			return s_instance;
		}
	}

	// Host API: adds (or replaces) the entries of a "key = value" text; blank lines and // comments are skipped.
	public void Load(TextAsset asset)
	{
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("//") || eq <= 0) continue;
			m_strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
	}

	public string Get(string key)
	{
		string value;
		return key != null && m_strings.TryGetValue(key, out value) ? value : key;
	}
}

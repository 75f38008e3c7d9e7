// Stand-in for UnityEngine.PlayerPrefs: string values kept in a file, PlayerPrefs.xml, in a
// folder the host chooses, written on Save.
using System.Collections.Generic;
using System.Xml.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string s_folder;
		static Dictionary<string, string> s_values;

		/// <summary>The folder holding PlayerPrefs.xml; setting it reads what is saved there.</summary>
		public static string folder
		{
			get { return s_folder; }
			set
			{
				s_folder = value;
				// Unity has no such folder; here any values set since the last Save are dropped,
				// and the next read loads the file in the new folder.
				s_values = null;
			}
		}

		static string FilePath { get { return System.IO.Path.Combine(s_folder ?? System.AppContext.BaseDirectory, "PlayerPrefs.xml"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, string>();
				if (System.IO.File.Exists(FilePath))
					foreach (XElement e in XDocument.Load(FilePath).Root.Elements("pref"))
						s_values[(string)e.Attribute("key")] = e.Value;
				return s_values;
			}
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void Save()
		{
			XElement root = new XElement("prefs");
			foreach (KeyValuePair<string, string> p in Values)
				root.Add(new XElement("pref", new XAttribute("key", p.Key), p.Value));
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(FilePath));
			new XDocument(root).Save(FilePath);
		}
	}
}

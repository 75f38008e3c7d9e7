// Stand-in for UnityEngine.Resources: text assets are read from the Resources folder next to the
// assemblies; other assets (prefabs, art) are what the host registered under a path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
		static readonly string[] s_textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv" };

		/// <summary>The folder text assets are read from.</summary>
		public static string folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void Register(string path, Object asset)
		{
			s_registered[path] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			if (s_registered.TryGetValue(path, out asset)) return asset;
			foreach (string ext in s_textExtensions)
			{
				string file = System.IO.Path.Combine(folder, path + ext);
				if (System.IO.File.Exists(file))
				{
					TextAsset text = new TextAsset(System.IO.File.ReadAllBytes(file));
					text.name = System.IO.Path.GetFileName(path);
					return text;
				}
			}
			return null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}
}

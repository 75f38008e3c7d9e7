// Stand-in for UnityEngine.Debug: messages go to the console and are kept in order so the host
// can read them; the drawing calls draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Every message logged since the last Clear, prefixed by its level ("Log: ", "Warning: ", "Error: ").</summary>
		public static readonly List<string> messages = new List<string>();

		/// <summary>Whether messages are also printed to the console.</summary>
		public static bool echo = true;

		static void Write(string level, object message)
		{
			string line = level + ": " + (message == null ? "Null" : message.ToString());
			messages.Add(line);
			if (echo) Console.WriteLine(line);
		}

		public static void Log(object message) { Write("Log", message); }
		public static void Log(object message, Object context) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Error", exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}
}

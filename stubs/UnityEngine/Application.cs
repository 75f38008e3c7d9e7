// Stand-in for UnityEngine.Application: the level loads go through Engine; ExternalCall goes to
// the hosting web page stand-in; dataPath is a folder the host chooses.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		internal static string s_loadedLevelName = string.Empty;
		internal static int s_loadedLevel = -1;

		public static string dataPath = AppContext.BaseDirectory;
		public static string streamingAssetsPath = AppContext.BaseDirectory;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return s_loadedLevelName; } }

		/// <summary>Loads the level before the next frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(name, op);
			return op;
		}

		/// <summary>Hands the call to the hosting page; it never throws.</summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			try
			{
				WebPage.ExternalCall(functionName, args);
			}
			catch (Exception e)
			{
				Debug.LogWarning("ExternalCall " + functionName + ": " + e.Message);
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;
		internal float m_progress;

		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_progress; } }
	}
}

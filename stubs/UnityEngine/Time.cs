// Stand-in for UnityEngine.Time: game time advanced by the host's frame loop in fixed steps.
namespace UnityEngine
{
	public static class Time
	{
		static float s_deltaTime;
		static float s_time;
		static float s_realtime;
		static int s_frameCount;
		internal static bool s_inFixed;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;

		public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get { return s_time; } }
		public static float fixedTime { get { return s_time; } }
		public static float timeSinceLevelLoad { get { return s_time; } }
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static float unscaledDeltaTime { get { return Engine.frameStep; } }
		public static int frameCount { get { return s_frameCount; } }

		internal static void BeginFrame(float step)
		{
			s_frameCount++;
			s_deltaTime = step * timeScale;
			s_time += s_deltaTime;
			s_realtime += step;
		}

		internal static void Reset()
		{
			s_deltaTime = 0f;
			s_time = 0f;
			s_realtime = 0f;
			s_frameCount = 0;
			s_inFixed = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}

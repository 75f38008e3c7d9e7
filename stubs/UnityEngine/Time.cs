// Stand-in for UnityEngine.Time: game time advanced by the host's frame loop in fixed steps,
// scaled by timeScale (the host also counts the frames' unscaled time).
namespace UnityEngine
{
	public static class Time
	{
		static float s_deltaTime;
		static float s_time;
		static int s_frameCount;
		internal static float s_unscaledTime;
		internal static bool s_inFixed;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
		public static float time { get { return s_time; } }
		public static int frameCount { get { return s_frameCount; } }

		internal static void BeginFrame(float step)
		{
			s_frameCount++;
			s_unscaledTime += step;
			s_deltaTime = step * timeScale;
			s_time += s_deltaTime;
		}

		internal static void Reset()
		{
			s_deltaTime = 0f;
			s_time = 0f;
			s_frameCount = 0;
			s_unscaledTime = 0f;
			s_inFixed = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}

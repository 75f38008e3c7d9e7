// Stand-in for UnityEngine.QualitySettings: the quality level is only stored.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int s_level = 3;

		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index) { s_level = index; }
	}
}

// Stand-in for UnityEngine.Screen: the size and density the host gives.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static float dpi = 96f;
	}
}

// Stand-in for UnityEngine.AudioListener: nothing is heard; the global pause is stored.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}
}

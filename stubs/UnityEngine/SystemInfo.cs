// Stand-in for UnityEngine.SystemInfo: the machine's operating system.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem { get { return System.Environment.OSVersion.ToString(); } }
	}
}

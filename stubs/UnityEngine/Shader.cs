// Stand-in for UnityEngine.Shader: shaders are names only; the global LOD is stored.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static int globalMaximumLOD = 600;

		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}
}

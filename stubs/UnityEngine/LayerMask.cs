// Stand-in for UnityEngine.LayerMask: a 32-bit layer mask, and the layer names (Unity's built-ins plus the game's).
namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		public static string[] layers =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"GUI", "3D GUI Object", "3D GUI", "Agent", "Customization", "Road", "Ground", "Obstacle",
			"", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "",
		};

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		// -1 for an unknown name.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return System.Array.IndexOf(layers, layerName);
		}

	}
}

// Stand-in for UnityEngine.Animator: no animation plays; the parameters and layer weights the
// scripts set are kept so they can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		readonly Dictionary<int, float> m_layers = new Dictionary<int, float>();

		public float speed = 1f;

		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public float GetFloat(string name) { float v; return m_floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetBool(string name, bool value) { m_bools[name] = value; }
		public bool GetBool(string name) { bool v; return m_bools.TryGetValue(name, out v) && v; }
		public void SetLayerWeight(int layerIndex, float weight) { m_layers[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { float v; return m_layers.TryGetValue(layerIndex, out v) ? v : 0f; }
	}
}

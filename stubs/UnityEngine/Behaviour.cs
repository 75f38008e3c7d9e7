// Stand-in for UnityEngine.Behaviour: a component that can be enabled. Turning a MonoBehaviour on
// or off on an active object calls its OnEnable/OnDisable; turning an AudioSource off stops it.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null) Engine.EnabledChanged(b);
				else if (!value && this is AudioSource) ((AudioSource)this).Stop();
			}
		}
	}
}

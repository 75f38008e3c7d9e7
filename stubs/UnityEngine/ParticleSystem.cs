// Stand-in for UnityEngine.ParticleSystem: nothing is emitted; it is alive for its duration after
// Play (or from when it is made or copied, when it plays on awake).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		public bool enableEmission = true;
		float m_startedAt = -1f;
		[System.NonSerialized] float m_madeAt = Time.time;

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			m_startedAt = Time.time;
		}

		public void Stop()
		{
			m_startedAt = -1f - duration;
		}

		public bool IsAlive() { return IsAlive(true); }

		public bool IsAlive(bool withChildren)
		{
			if (m_startedAt < -1f) return false;
			if (loop) return true;
			float start = m_startedAt < 0f ? m_madeAt : m_startedAt;
			return Time.time - start < duration;
		}
	}
}

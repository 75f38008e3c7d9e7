using UnityEngine;

/// <summary>
/// Lays the skid marks of the wheels: each mark is a point on the ground with its strength, chained
/// to the wheel's previous mark. The oldest marks are reused once maxMarks are laid.
/// </summary>
public class SkidmarkController : MonoBehaviour
{
	public int maxMarks = 512;

	public struct Mark
	{
		public Vector3 position;
		public Vector3 normal;
		public float intensity;
		public int lastIndex;
	}

	private Mark[] m_marks;
	private int m_next;
	private int m_count;

	public int count { get { return m_count; } }

	void Awake()
	{
		m_marks = new Mark[maxMarks];
	}

	/// <summary>Adds a mark after lastIndex (-1 starts a new chain) and gives back its index.</summary>
	public int AddSkidmark(Vector3 position, Vector3 normal, float intensity, int lastIndex)
	{
		if (intensity <= 0f) return -1;
		Mark mark = new Mark();
		mark.position = position;
		mark.normal = normal;
		mark.intensity = Mathf.Clamp01(intensity);
		mark.lastIndex = lastIndex;
		int index = m_next;
		m_marks[index] = mark;
		m_next = (m_next + 1) % m_marks.Length;
		m_count = Mathf.Min(m_count + 1, m_marks.Length);
		return index;
	}
}

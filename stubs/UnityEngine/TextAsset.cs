// Stand-in for UnityEngine.TextAsset: the text of a data file.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset(byte[] bytes)
		{
			m_bytes = bytes;
		}

		public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }

		public string text
		{
			get
			{
				string s = System.Text.Encoding.UTF8.GetString(m_bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public byte[] bytes { get { return m_bytes; } }
	}
}

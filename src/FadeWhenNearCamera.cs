using UnityEngine;

/// <summary>
/// Fades a building that stands near the camera: BuildingFader sets the fade from the distance
/// between the camera and bounds (the building's renderers together).
/// </summary>
public class FadeWhenNearCamera : MonoBehaviour
{
	public Shader shader;
	public Shader grayscaleShader;
	public Bounds bounds;

	private Renderer[] m_renderers;
	private Shader[] m_shaders;

	void Start()
	{
		m_renderers = GetComponentsInChildren<Renderer>();
		m_shaders = new Shader[m_renderers.Length];
		bounds = new Bounds(transform.position, Vector3.zero);
		for (int i = 0; i < m_renderers.Length; i++)
		{
			m_shaders[i] = m_renderers[i].material.shader;
			bounds.Encapsulate(m_renderers[i].bounds);
		}

		// A fader the BuildingFader did not add (and give its shaders) registers itself.
		if (shader == null)
		{
			BuildingFader fader = FindObjectOfType(typeof(BuildingFader)) as BuildingFader;
			if (fader != null)
			{
				fader.RegisterFader(this);
			}
		}
	}

	public void SetFade(float alpha)
	{
		for (int i = 0; i < m_renderers.Length; i++)
		{
			m_renderers[i].material.shader = shader;
			SetAlpha(m_renderers[i].material, alpha);
		}
	}

	public void ClearFade()
	{
		for (int i = 0; i < m_renderers.Length; i++)
		{
			m_renderers[i].material.shader = m_shaders[i];
			SetAlpha(m_renderers[i].material, 1f);
		}
	}

	static void SetAlpha(Material material, float alpha)
	{
		Color color = material.color;
		color.a = alpha;
		material.color = color;
	}
}

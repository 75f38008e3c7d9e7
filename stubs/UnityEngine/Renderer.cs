// Stand-in for UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer: nothing is drawn; a
// renderer holds its materials and a box in the object's space (unit size by default) whose world
// bounds the scripts measure. The host sets the box through bounds or localBounds.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool useLightProbes;
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
		Material[] m_materials = new Material[] { new Material((Shader)null) };

		public Bounds bounds
		{
			get
			{
				Vector3 e = localBounds.extents;
				Vector3 c = localBounds.center;
				Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
			set
			{
				Vector3 s = transform.lossyScale;
				localBounds = new Bounds(transform.InverseTransformPoint(value.center), new Vector3(value.size.x / s.x, value.size.y / s.y, value.size.z / s.z));
			}
		}

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				if (m_materials.Length == 0) m_materials = new Material[1];
				m_materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = (Material[])value.Clone(); }
		}

		public Material material
		{
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { return sharedMaterials; }
			set { sharedMaterials = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }
}

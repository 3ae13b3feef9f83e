// Stand-in for UnityEngine.Mesh and MeshFilter (Unity engine): mesh arrays kept as set; nothing drawn.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Color[] m_Colors = new Color[0];

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); } }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Colors = new Color[0];
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;

		// A filter given no mesh makes its own empty one on the first read.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) m_Mesh = new Mesh();
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}
	}
}

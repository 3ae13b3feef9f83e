// Stand-in for UnityEngine.Mesh and MeshFilter (Unity engine): mesh arrays kept as set; nothing drawn.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Color[] m_Colors = new Color[0];
		Vector2[] m_UV = new Vector2[0];
		int[] m_Triangles = new int[0];

		public Mesh() { }

		internal Mesh(Mesh source)
		{
			name = source.name;
			m_Vertices = (Vector3[])source.m_Vertices.Clone();
			m_Colors = (Color[])source.m_Colors.Clone();
			m_UV = (Vector2[])source.m_UV.Clone();
			m_Triangles = (int[])source.m_Triangles.Clone();
		}

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); } }
		public int vertexCount { get { return m_Vertices.Length; } }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Colors = new Color[0];
			m_UV = new Vector2[0];
			m_Triangles = new int[0];
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_SharedMesh;
		Mesh m_InstanceMesh;

		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; m_InstanceMesh = null; } }

		// Like Unity: the first read makes this filter's own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (m_InstanceMesh == null)
				{
					m_InstanceMesh = m_SharedMesh == null ? new Mesh() : new Mesh(m_SharedMesh);
					m_SharedMesh = m_InstanceMesh;
				}
				return m_InstanceMesh;
			}
			set { m_SharedMesh = value; m_InstanceMesh = value; }
		}
	}
}

// Stand-in for UnityEngine.Renderer, MeshRenderer and ParticleSystemRenderer (Unity engine):
// materials and sorting kept as set; nothing drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_SharedMaterials;
		bool m_InstancedMaterials;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }

		// A renderer nothing set up has one blank material.
		Material[] Shared
		{
			get
			{
				if (m_SharedMaterials == null) m_SharedMaterials = new Material[] { new Material() };
				return m_SharedMaterials;
			}
		}

		public Material sharedMaterial
		{
			get { Material[] m = Shared; return m.Length > 0 ? m[0] : null; }
			set { m_SharedMaterials = new Material[] { value }; m_InstancedMaterials = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])Shared.Clone(); }
			set { m_SharedMaterials = value == null ? new Material[0] : (Material[])value.Clone(); m_InstancedMaterials = false; }
		}

		// Like Unity: the first read gives this renderer its own copies of the shared materials.
		public Material[] materials
		{
			get
			{
				Material[] shared = Shared;
				if (!m_InstancedMaterials)
				{
					for (int i = 0; i < shared.Length; i++)
					{
						if (shared[i] == null) continue;
						Material copy = new Material(shared[i]);
						copy.name = shared[i].name + " (Instance)";
						shared[i] = copy;
					}
					m_InstancedMaterials = true;
				}
				return (Material[])shared.Clone();
			}
			set { sharedMaterials = value; m_InstancedMaterials = true; }
		}

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { m_SharedMaterials = new Material[] { value }; m_InstancedMaterials = true; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
	}
}

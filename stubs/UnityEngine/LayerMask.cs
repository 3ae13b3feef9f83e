// Stand-in for UnityEngine.LayerMask (Unity engine): a layer bit mask and the layer names. The
// project's own layer names are not shipped: a name met for the first time takes the next free
// user layer (8..31), as if the project defined it there.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_Names = new string[32]
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
		};

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		static readonly object s_Lock = new object();

		// -1 for an empty name, or when all user layers are taken.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_Lock)
			{
				for (int i = 0; i < s_Names.Length; i++)
					if (s_Names[i] != null && s_Names[i] == layerName) return i;
				for (int i = 8; i < s_Names.Length; i++)
				{
					if (s_Names[i] == null)
					{
						s_Names[i] = layerName;
						return i;
					}
				}
				return -1;
			}
		}
	}
}

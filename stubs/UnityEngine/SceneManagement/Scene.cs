// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine): a handle to a loaded scene.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	/// <summary>The engine's record of one scene (engine scenes are not written: a scene is its root objects).</summary>
	internal sealed class SceneData
	{
		static int s_NextHandle;
		internal readonly int handle = ++s_NextHandle;
		internal readonly string name;
		internal bool isLoaded;

		internal SceneData(string name) { this.name = name; }
	}

	public struct Scene
	{
		readonly SceneData m_Data;

		internal Scene(SceneData data) { m_Data = data; }

		public string name { get { return m_Data == null ? null : m_Data.name; } }
		public bool isLoaded { get { return m_Data != null && m_Data.isLoaded; } }
		public int handle { get { return m_Data == null ? 0 : m_Data.handle; } }

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			if (m_Data != null)
				foreach (GameObject go in Engine.RootObjects())
					if (go.m_Scene == m_Data) roots.Add(go);
			return roots.ToArray();
		}

		public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Data == rhs.m_Data; }
		public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Data != rhs.m_Data; }
		public override bool Equals(object other) { return other is Scene s && s.m_Data == m_Data; }
		public override int GetHashCode() { return handle; }
	}
}

// Stand-in for UnityEngine.Shader (Unity engine): a named shader; nothing is compiled or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		internal Shader(string name)
		{
			this.name = name;
		}

		// The same shader object for the same name.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			lock (s_Shaders)
			{
				Shader shader;
				if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
				{
					shader = new Shader(name);
					s_Shaders[name] = shader;
				}
				return shader;
			}
		}
	}
}

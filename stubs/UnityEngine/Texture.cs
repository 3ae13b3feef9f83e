// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture (Unity engine): sizes only; no
// pixels are kept or drawn.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public Texture() { }

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = width;
			m_Height = height;
		}

		// A blank texture (an asset loaded from data that has no image).
		internal Texture2D() : this(2, 2) { }

		public bool Resize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
		}

		internal RenderTexture() : this(256, 256, 24) { }
	}
}

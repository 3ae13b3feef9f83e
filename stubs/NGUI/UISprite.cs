// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas (name, atlas and grey state kept).
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] private UIAtlas mAtlas;
	[SerializeField] private string mSpriteName = "";

	private bool mGrayScale;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas != value)
			{
				mAtlas = value;
				MarkAsChanged();
			}
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName != value)
			{
				mSpriteName = value;
				MarkAsChanged();
			}
		}
	}

	public override Material material
	{
		get { return mAtlas != null ? mAtlas.spriteMaterial : base.material; }
		set { base.material = value; }
	}

	public override Texture mainTexture
	{
		get
		{
			Material mat = material;
			return mat != null ? mat.mainTexture : base.mainTexture;
		}
		set { base.mainTexture = value; }
	}

	/// <summary>The sprite's border from its atlas entry (left, bottom, right, top).</summary>
	public override Vector4 border
	{
		get
		{
			UISpriteData sp = GetAtlasSprite();
			if (sp == null) return base.border;
			return new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
		}
		set { base.border = value; }
	}

	public UISpriteData GetAtlasSprite()
	{
		return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
	}

	/// <summary>Shows the sprite in grey (true) or in its colours (false).</summary>
	public void GrayScale(bool gray)
	{
		if (mGrayScale != gray)
		{
			mGrayScale = gray;
			MarkAsChanged();
		}
	}

	/// <summary>A simple sprite takes its atlas rectangle's size.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp == null) return;
		if (mType == Type.Simple || mType == Type.Filled)
		{
			int w = sp.width + sp.paddingLeft + sp.paddingRight;
			int h = sp.height + sp.paddingTop + sp.paddingBottom;
			SetDimensions(w, h);
		}
	}
}

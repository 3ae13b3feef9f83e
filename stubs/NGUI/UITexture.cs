// Stand-in for NGUI's UITexture: a widget showing a whole texture (texture, material, shader and uv rect kept).
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] private Rect mRect = new Rect(0f, 0f, 1f, 1f);

	/// <summary>A texture takes its texture's size.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex != null && (mType == Type.Simple || mType == Type.Filled))
		{
			SetDimensions(Mathf.RoundToInt(tex.width * mRect.width), Mathf.RoundToInt(tex.height * mRect.height));
		}
	}
}

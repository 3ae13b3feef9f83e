// Stand-in for NGUI's UIWidget: a rectangle with colour, alpha, depth, size and pivot; no geometry is built.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	protected Vector4 mBorder = new Vector4(0f, 0f, 0f, 0f);
	protected Texture mTexture;
	protected Material mMaterial;
	protected Shader mShader;
	protected bool mChanged = true;

	public Color color
	{
		get { return mColor; }
		set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			if (mColor.a != value)
			{
				mColor.a = value;
				MarkAsChanged();
			}
		}
	}

	public int depth
	{
		get { return mDepth; }
		set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } }
	}

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public int width
	{
		get { return mWidth; }
		set { SetDimensions(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, value); }
	}

	/// <summary>Changing the pivot keeps the widget where it is on screen by moving its transform.</summary>
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			Vector2 before = pivotOffset;
			mPivot = value;
			Vector2 after = pivotOffset;
			Transform t = transform;
			Vector3 pos = t.localPosition;
			Vector3 scale = t.localScale;
			pos.x += (before.x - after.x) * mWidth * scale.x * -1f;
			pos.y += (before.y - after.y) * mHeight * scale.y * -1f;
			t.localPosition = pos;
			MarkAsChanged();
		}
	}

	/// <summary>Sets the pivot without moving the widget.</summary>
	public Pivot rawPivot
	{
		get { return mPivot; }
		set { if (mPivot != value) { mPivot = value; MarkAsChanged(); } }
	}

	/// <summary>The pivot as a fraction of the size: (0,0) bottom-left, (1,1) top-right.</summary>
	public Vector2 pivotOffset { get { return GetPivotOffset(mPivot); } }

	public static Vector2 GetPivotOffset(Pivot p)
	{
		float x = 0.5f, y = 0.5f;
		if (p == Pivot.TopLeft || p == Pivot.Left || p == Pivot.BottomLeft) x = 0f;
		else if (p == Pivot.TopRight || p == Pivot.Right || p == Pivot.BottomRight) x = 1f;
		if (p == Pivot.TopLeft || p == Pivot.Top || p == Pivot.TopRight) y = 1f;
		else if (p == Pivot.BottomLeft || p == Pivot.Bottom || p == Pivot.BottomRight) y = 0f;
		return new Vector2(x, y);
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>The rectangle (left, bottom, right, top) in local coordinates, from the pivot and size.</summary>
	public virtual Vector4 drawingDimensions
	{
		// This is always the whole rectangle; NGUI's UIWidget narrows it by drawRegion.
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	public virtual Vector4 border
	{
		get { return mBorder; }
		set { mBorder = value; MarkAsChanged(); }
	}

	public virtual Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMaterial != null ? mMaterial.mainTexture : null); }
		set { mTexture = value; MarkAsChanged(); }
	}

	public virtual Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; MarkAsChanged(); }
	}

	public virtual Shader shader
	{
		get { return mShader; }
		set { mShader = value; MarkAsChanged(); }
	}

	/// <summary>The panel the widget draws in: the nearest UIPanel on it or above it.</summary>
	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

	public virtual void MarkAsChanged()
	{
		mChanged = true;
	}

	public void SetDimensions(int w, int h)
	{
		if (w < minWidth) w = minWidth;
		if (h < minHeight) h = minHeight;
		if (mWidth == w && mHeight == h) return;
		mWidth = w;
		mHeight = h;
		OnDimensionsChanged();
		MarkAsChanged();
	}

	protected virtual void OnDimensionsChanged() { }

	/// <summary>
	/// Only x and y are rounded here; NGUI's UIWidget also rounds z and resets the scale to 1 or -1
	/// on each axis.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		t.localPosition = pos;
	}
}

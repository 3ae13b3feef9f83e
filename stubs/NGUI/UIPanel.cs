// Stand-in for NGUI's UIPanel: keeps alpha, depth, sorting order, render queue and clipping region
// (centre x, y and size z, w) with its offset; the panel list is kept for lookups; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public enum RenderQueue
	{
		Automatic,
		StartAt,
		Explicit,
	}

	public static List<UIPanel> list = new List<UIPanel>();

	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;

	[SerializeField] private float mAlpha = 1f;
	[SerializeField] private UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] private Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] private Vector2 mClipOffset = Vector2.zero;
	[SerializeField] private int mDepth = 0;
	[SerializeField] private int mSortingOrder = 0;

	private bool mDirty;

	public override float alpha
	{
		get { return mAlpha; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mAlpha != val) { mAlpha = val; SetDirty(); }
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth != value)
			{
				mDepth = value;
				list.Sort(CompareFunc);
				SetDirty();
			}
		}
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { if (mSortingOrder != value) { mSortingOrder = value; SetDirty(); } }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { if (mClipping != value) { mClipping = value; SetDirty(); } }
	}

	/// <summary>The clipping region before the offset: centre (x, y) and size (z, w).</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set
		{
			if (mClipRange != value)
			{
				mClipRange = value;
				SetDirty();
				if (onClipMove != null) onClipMove(this);
			}
		}
	}

	/// <summary>The clipping region's offset, moved when the panel is scrolled.</summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset != value)
			{
				mClipOffset = value;
				SetDirty();
				if (onClipMove != null) onClipMove(this);
			}
		}
	}

	/// <summary>The clipping region after the offset (with no clipping: the whole screen around the panel).</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				return new Vector4(0f, 0f, Screen.width, Screen.height);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { if (mClipSoftness != value) { mClipSoftness = value; SetDirty(); } }
	}

	/// <summary>The nearest panel above this one.</summary>
	public UIPanel parentPanel
	{
		get
		{
			Transform t = transform.parent;
			return t != null ? NGUITools.FindInParents<UIPanel>(t.gameObject) : null;
		}
	}

	/// <summary>Sets the clipping rectangle: centre (x, y), size (width, height).</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		int w = Mathf.Max(2, Mathf.FloorToInt(width + 0.5f));
		int h = Mathf.Max(2, Mathf.FloorToInt(height + 0.5f));
		baseClipRegion = new Vector4(x, y, w, h);
	}

	public void SetDirty() { mDirty = true; }

	/// <summary>Rebuilds the panel now (nothing is drawn here: the dirty flag clears).</summary>
	public void Refresh() { mDirty = false; }

	public static int CompareFunc(UIPanel a, UIPanel b)
	{
		if (a == b) return 0;
		if (a == null) return 1;
		if (b == null) return -1;
		return a.mDepth.CompareTo(b.mDepth);
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
			list.Sort(CompareFunc);
		}
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	protected virtual void LateUpdate()
	{
		mDirty = false;
	}
}

// Stand-in for NGUI's UILabel: keeps the text and its style; the printed size is measured plainly from
// the text (see NGUIText.MeasureLine) and the label resizes itself as its overflow mode says.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField] private string mText = "";
	[SerializeField] private int mFontSize = 16;
	[SerializeField] private Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] private NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] private Effect mEffectStyle = Effect.None;
	[SerializeField] private Color mEffectColor = Color.black;
	[SerializeField] private Vector2 mEffectDistance = Vector2.one;
	[SerializeField] private bool mApplyGradient = false;
	[SerializeField] private Color mGradientTop = Color.white;
	[SerializeField] private Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	[SerializeField] private int mSpacingX = 0;
	[SerializeField] private int mSpacingY = 0;
	[SerializeField] private int mMaxLineCount = 0;
	[SerializeField] private bool mEncoding = true;

	private Vector2 mPrintedSize = Vector2.zero;
	private bool mPrintedDirty = true;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText == value) return;
			mText = value;
			MarkTextChanged();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			value = Mathf.Clamp(value, 0, 256);
			if (mFontSize != value) { mFontSize = value; MarkTextChanged(); }
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { if (mOverflow != value) { mOverflow = value; MarkTextChanged(); } }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { if (mAlignment != value) { mAlignment = value; MarkAsChanged(); } }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { if (mEffectStyle != value) { mEffectStyle = value; MarkAsChanged(); } }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { if (mEffectColor != value) { mEffectColor = value; MarkAsChanged(); } }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { if (mEffectDistance != value) { mEffectDistance = value; MarkAsChanged(); } }
	}

	public bool applyGradient
	{
		get { return mApplyGradient; }
		set { if (mApplyGradient != value) { mApplyGradient = value; MarkAsChanged(); } }
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set { if (mGradientTop != value) { mGradientTop = value; MarkAsChanged(); } }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { if (mGradientBottom != value) { mGradientBottom = value; MarkAsChanged(); } }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { if (mSpacingX != value) { mSpacingX = value; MarkTextChanged(); } }
	}

	/// <summary>The size the text takes when printed, in pixels.</summary>
	public Vector2 printedSize
	{
		get
		{
			if (mPrintedDirty) ProcessText();
			return mPrintedSize;
		}
	}

	private void MarkTextChanged()
	{
		mPrintedDirty = true;
		ProcessText();
		MarkAsChanged();
	}

	protected override void OnDimensionsChanged()
	{
		mPrintedDirty = true;
	}

	/// <summary>Measures the text and, for the resizing overflow modes, resizes the label to fit it.</summary>
	public void ProcessText()
	{
		mPrintedDirty = false;
		string plain = mEncoding ? NGUIText.StripSymbols(mText) : mText;
		float lineHeight = mFontSize + mSpacingY;
		bool wrap = mOverflow != Overflow.ResizeFreely;
		float maxWidth = wrap ? mWidth : float.MaxValue;

		List<float> lines = new List<float>();
		foreach (string raw in plain.Split('\n'))
		{
			float w = NGUIText.MeasureLine(raw, mFontSize, mSpacingX);
			// A line wider than the label is cut into full-width pieces by measured width alone.
			// NGUI's UILabel instead wraps through NGUIText using the font's glyph widths and
			// prefers to break between words.
			if (wrap && w > maxWidth && maxWidth > 0f)
			{
				int count = Mathf.CeilToInt(w / maxWidth);
				for (int i = 0; i < count - 1; i++) lines.Add(maxWidth);
				lines.Add(w - maxWidth * (count - 1));
			}
			else lines.Add(w);
		}
		if (mMaxLineCount > 0 && lines.Count > mMaxLineCount) lines.RemoveRange(mMaxLineCount, lines.Count - mMaxLineCount);

		float printedW = 0f;
		foreach (float w in lines) if (w > printedW) printedW = w;
		float printedH = plain.Length == 0 ? 0f : lines.Count * lineHeight - mSpacingY;
		if (printedH < 0f) printedH = 0f;

		if (mOverflow == Overflow.ResizeFreely)
		{
			mPrintedSize = new Vector2(printedW, printedH);
			int w = Mathf.Max(minWidth, Mathf.CeilToInt(printedW));
			int h = Mathf.Max(minHeight, Mathf.CeilToInt(printedH));
			mWidth = w;
			mHeight = h;
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			mPrintedSize = new Vector2(printedW, printedH);
			mHeight = Mathf.Max(minHeight, Mathf.CeilToInt(printedH));
		}
		else if (mOverflow == Overflow.ShrinkContent && printedH > mHeight && printedH > 0f)
		{
			// The text shrinks to fit the height.
			float scale = mHeight / printedH;
			// Only the reported size is scaled down to the height here. NGUI's UILabel instead
			// steps the font size down until the text fits.
			mPrintedSize = new Vector2(printedW * scale, mHeight);
		}
		else
		{
			// ClampContent only caps the reported height here; NGUI's UILabel also drops the text
			// that does not fit.
			mPrintedSize = new Vector2(printedW, Mathf.Min(printedH, mOverflow == Overflow.ClampContent ? mHeight : printedH));
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
	}
}

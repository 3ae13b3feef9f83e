// Stand-in for NGUI's UIProgressBar: a value from 0 to 1 (optionally in steps) with onChange; a filled
// foreground sprite shows it through its fill amount.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	public delegate void OnDragFinished();

	public static UIProgressBar current;

	public OnDragFinished onDragFinished;
	public Transform thumb;
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;
	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

	public UIWidget foregroundWidget
	{
		get { return mFG; }
		set { if (mFG != value) { mFG = value; ForceUpdate(); } }
	}

	public UIWidget backgroundWidget
	{
		get { return mBG; }
		set { if (mBG != value) { mBG = value; ForceUpdate(); } }
	}

	public FillDirection fillDirection
	{
		get { return mFill; }
		set { if (mFill != value) { mFill = value; ForceUpdate(); } }
	}

	/// <summary>The value, 0 to 1; with steps, the nearest step.</summary>
	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set { Set(value, true); }
	}

	public float alpha
	{
		get
		{
			if (mFG != null) return mFG.alpha;
			if (mBG != null) return mBG.alpha;
			return 1f;
		}
		set
		{
			if (mFG != null) mFG.alpha = value;
			if (mBG != null) mBG.alpha = value;
		}
	}

	protected bool isHorizontal { get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; } }

	protected void Set(float val, bool notify)
	{
		val = Mathf.Clamp01(val);
		if (mValue == val) return;
		float before = value;
		mValue = val;
		ForceUpdate();
		if (notify && before != value && current == null)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
	}

	/// <summary>Shows the value on the foreground (a filled sprite's fill amount).</summary>
	public virtual void ForceUpdate()
	{
		// Only a Filled foreground gets the value here, and fillDirection and thumb are never
		// used. NGUI's UIProgressBar also sets the sprite's fill direction and inversion, draws
		// other foregrounds through drawRegion and moves the thumb.
		UIBasicSprite sprite = mFG as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
		{
			sprite.fillAmount = value;
		}
	}
}

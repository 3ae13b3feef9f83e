// Stand-in for NGUI's UIScrollBar: a progress bar whose foreground is a bar of the given relative size.
using UnityEngine;

public class UIScrollBar : UISlider
{
	[SerializeField] protected float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mSize != val) { mSize = val; ForceUpdate(); }
		}
	}
}

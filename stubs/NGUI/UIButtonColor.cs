// Stand-in for NGUI's UIButtonColor: a button state (normal, hover, pressed, disabled) that sets the
// colour of its target widget; the colour changes at once.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected State mState = State.Normal;
	protected Color mDefaultColor;
	protected bool mInitDone;
	protected UIWidget mWidget;

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	/// <summary>The target's colour in the normal state (read from the target when first needed).</summary>
	public Color defaultColor
	{
		get
		{
			if (!mInitDone) OnInit();
			return mDefaultColor;
		}
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;
			if (mState == State.Normal) ApplyColor(value);
		}
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = NGUITools.FindOn<UIWidget>(tweenTarget);
		mDefaultColor = mWidget != null ? mWidget.color : Color.white;
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		mState = state;
		switch (state)
		{
			case State.Hover: ApplyColor(hover); break;
			case State.Pressed: ApplyColor(pressed); break;
			case State.Disabled: ApplyColor(disabledColor); break;
			default: ApplyColor(mDefaultColor); break;
		}
	}

	protected void ApplyColor(Color c)
	{
		if (mWidget != null) mWidget.color = c;
	}
}

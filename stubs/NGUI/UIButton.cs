// Stand-in for NGUI's UIButton: a button whose onClick list runs when it is clicked (an OnClick message
// sent to its object, as NGUI's event camera does; nothing clicks by itself). Disabled buttons ignore clicks
// and switch to their disabled colour and sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	private bool mIsEnabled = true;
	private string mNormalSprite;
	private UISprite mSprite;

	/// <summary>Whether the button takes clicks; a disabled button shows its disabled state.</summary>
	public override bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			if (!mInitDone) OnInit();
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, true);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null && mNormalSprite == null) mNormalSprite = mSprite.spriteName;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (mSprite == null) return;
		string name = mNormalSprite;
		if (state == State.Hover && !string.IsNullOrEmpty(hoverSprite)) name = hoverSprite;
		else if (state == State.Pressed && !string.IsNullOrEmpty(pressedSprite)) name = pressedSprite;
		else if (state == State.Disabled && !string.IsNullOrEmpty(disabledSprite)) name = disabledSprite;
		if (name != null) mSprite.spriteName = name;
	}

	/// <summary>The click message: runs onClick with UIButton.current set to this button.</summary>
	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}

// Stand-in for NGUI's UIToggle: a checkbox or, with a group number, a radio button (one on per group).
// onChange runs (with UIToggle.current set) whenever the value changes; a click message flips it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public UIWidget activeSprite;
	public Animator animator;
	public bool startsActive = false;
	public bool optionCanBeNone = false;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool mIsActive = true;
	private bool mInit;

	public bool value
	{
		get
		{
			Init();
			return mIsActive;
		}
		set
		{
			Init();
			// In a group, one option stays on unless the group may have none.
			if (group == 0 || value || optionCanBeNone) Set(value, true);
		}
	}

	private void Init()
	{
		if (mInit) return;
		mInit = true;
		mIsActive = startsActive;
		if (activeSprite != null) activeSprite.alpha = mIsActive ? 1f : 0f;
		if (!list.Contains(this)) list.Add(this);
	}

	public void Set(bool state, bool notify = true)
	{
		Init();
		if (mIsActive == state) return;

		// Turning one on turns the others of its group off first.
		if (state && group != 0)
		{
			for (int i = 0; i < list.Count; )
			{
				UIToggle other = list[i];
				if (other != this && other != null && other.group == group) other.Set(false, notify);
				if (list.Count > i && list[i] != other) continue;
				i++;
			}
		}

		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;

		if (notify)
		{
			UIToggle prev = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = prev;
			}
		}
	}

	protected virtual void OnEnable()
	{
		Init();
		if (!list.Contains(this)) list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>The click message: flips the value (a radio button that is on stays on).</summary>
	protected virtual void OnClick()
	{
		if (enabled) value = !value;
	}
}

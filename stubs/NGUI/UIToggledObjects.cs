// Stand-in for the game's copy of NGUI's UIToggledObjects: shows the "activate" objects and hides the
// "deactivate" ones while its toggle is on (and the reverse); the copy adds SetToggle/IsToggle.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	private bool mState;
	private bool mHooked;

	protected virtual void Awake()
	{
		Hook();
	}

	protected virtual void Start()
	{
		Hook();
	}

	// Follows the UIToggle on the same object, once it is there.
	private void Hook()
	{
		if (mHooked) return;
		UIToggle toggle = NGUITools.FindOn<UIToggle>(gameObject);
		if (toggle == null) return;
		mHooked = true;
		mState = toggle.value;
		EventDelegate.Add(toggle.onChange, new EventDelegate(Toggle));
	}

	/// <summary>Applies the value of the toggle that just changed.</summary>
	public void Toggle()
	{
		if (!enabled) return;
		UIToggle toggle = UIToggle.current != null ? UIToggle.current : NGUITools.FindOn<UIToggle>(gameObject);
		if (toggle != null) SetToggle(toggle.value);
	}

	/// <summary>Sets the state and shows or hides the objects for it.</summary>
	public void SetToggle(bool val)
	{
		mState = val;
		for (int i = 0; i < activate.Count; i++)
		{
			GameObject go = activate[i];
			if (go != null) go.SetActive(val);
		}
		for (int i = 0; i < deactivate.Count; i++)
		{
			GameObject go = deactivate[i];
			if (go != null) go.SetActive(!val);
		}
	}

	public bool IsToggle()
	{
		return mState;
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button of an in-game popup: its object, the elements it edits (its price label ...), and its
/// enabled look.
/// </summary>
[Serializable]
public class MBPopupButton : MBPopupElement
{
	public List<MBPopupElement> m_listEditElement = new List<MBPopupElement>();
	bool m_bFixed;

	public MBPopupButton() { }
	public MBPopupButton(GameObject obj) : base(obj) { }

	UIButton GetButton() { return m_GameObj != null ? m_GameObj.GetComponent<UIButton>() : null; }

	/// <summary>Enables the button (and its colour) unless it is fixed.</summary>
	public void EnableButtonColor(bool bEnable)
	{
		if (m_bFixed) return;
		EnableButtonColorForce(bEnable);
	}

	/// <summary>Enables or disables the button whether or not it is fixed.</summary>
	public void EnableButtonColorForce(bool bEnable)
	{
		UIButton button = GetButton();
		if (button != null) button.isEnabled = bEnable;
	}

	/// <summary>A fixed button keeps its state against EnableButtonColor.</summary>
	public void ButtonFixed(bool bFixed) { m_bFixed = bFixed; }
}

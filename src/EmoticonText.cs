using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An emoticon text button of the chat: a fixed text, or an input the player edits (kept in
/// PlayerPrefs by FMChat); its label, button and input.
/// </summary>
public class EmoticonText : MonoBehaviour
{
	public UIInput m_input;
	public UIButton m_bt;
	public UILabel m_label;
	public FMChat.EmoticonType m_eType;
	public int m_nIndex;
	public bool m_bChatOn = true;
	public bool m_bEditing;

	public string LabelText
	{
		get { return m_label != null ? m_label.text : string.Empty; }
		set { if (m_label != null) m_label.text = value; }
	}

	public void SetInfo(FMChat.EmoticonType eType, int nIndex)
	{
		m_eType = eType;
		m_nIndex = nIndex;
	}

	public void SetChatOnOff(bool bOn) { m_bChatOn = bOn; }
	public void OnBT(bool bOn) { if (m_bt != null) m_bt.isEnabled = bOn; }
	public void ReadyEdit() { m_bEditing = true; }
	public void OnInput() { UpdateInput(); }

	/// <summary>Puts the input's text on the label.</summary>
	public void UpdateInput() { if (m_input != null) LabelText = m_input.value; }

	/// <summary>Ends editing; false when the text is empty.</summary>
	public bool CompleteEdit()
	{
		m_bEditing = false;
		UpdateInput();
		return !string.IsNullOrEmpty(LabelText);
	}

	/// <summary>An empty input shows its default text.</summary>
	public void CheckEmpty()
	{
		if (m_input != null && string.IsNullOrEmpty(m_input.value)) LabelText = m_input.defaultText;
	}
}

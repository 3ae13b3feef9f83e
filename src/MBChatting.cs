using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The chat input of the game and wait room: its emoticon delay and the word filter.</summary>
public class MBChatting : MonoBehaviour
{
	public bool EmoTiconDelay;
	public FMChat m_chat;

	public void InitChatOnOff(FMChat chat) { m_chat = chat; }

	/// <summary>The text with filtered words masked (no word list ships, so the text is kept).</summary>
	public static string SlangCheck(string strText) { return strText; }
}

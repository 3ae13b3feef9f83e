using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A chat balloon over a player: the emoticon or text it shows.</summary>
public class FMChatBalloon : MonoBehaviour
{
	public string m_strText = string.Empty;
	public string m_strAniName = string.Empty;
	public string m_strClipName = string.Empty;
	public int m_nDepth;
	public FMChat.GameState m_eGameState;
	public MB_TEAM m_eTeam;
	public MB_CHESSMAN m_eOrder = MB_CHESSMAN.NULL;

	public void SetBGColorInGame(MBChessMan chessMan) { if (chessMan != null) m_eOrder = chessMan.e_Order; }

	public void SetSpriteEmoticon(string strAniName, string strClipName, int nDepth, FMChat.GameState eState, MB_TEAM eTeam)
	{
		m_strAniName = strAniName;
		m_strClipName = strClipName;
		m_strText = string.Empty;
		m_nDepth = nDepth;
		m_eGameState = eState;
		m_eTeam = eTeam;
	}

	/// <summary>A text balloon; its line goes to the chat history (sent with a report).</summary>
	public void SetTextEmoticon(string strText, int nDepth, FMChat.GameState eState, MB_TEAM eTeam)
	{
		m_strText = strText;
		FMChatHistory.Instance().AddChat(strText);
		m_strAniName = m_strClipName = string.Empty;
		m_nDepth = nDepth;
		m_eGameState = eState;
		m_eTeam = eTeam;
	}
}

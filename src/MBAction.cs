using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One game action the server sent (an MB_GAME_ACTION code, the piece it is about and its packet
/// body), run in turn by MBGamePlayManager: the presentation ends it with ActionFinished, and the
/// next one is taken.
/// </summary>
public class MBAction
{
	public MB_GAME_ACTION e_Type = MB_GAME_ACTION.NONE;
	public MB_CHESSMAN e_Order = MB_CHESSMAN.NULL;
	public byte[] byte_Body;
	public int n_Index;
	bool m_bFinished;
	MB_GAME_ACTION m_eStopType = MB_GAME_ACTION.NONE;

	public MBAction() { }

	public MBAction(MB_GAME_ACTION eType, MB_CHESSMAN eOrder, byte[] body = null, int nIndex = 0)
	{
		e_Type = eType;
		e_Order = eOrder;
		byte_Body = body;
		n_Index = nIndex;
	}

	/// <summary>The piece the action is about (the current turn's piece when the action names none).</summary>
	public MBChessMan GetCurrentChessMan()
	{
		if (e_Order != MB_CHESSMAN.NULL) return MBChessManManager.Instance().GetChessManByOrder(e_Order);
		return MBGamePlayManager.Instance().GetCurrentChessMan();
	}

	public void ActionFinished(MB_GAME_ACTION stopType = MB_GAME_ACTION.NONE)
	{
		m_bFinished = true;
		m_eStopType = stopType;
	}

	public bool IsFinished() { return m_bFinished; }
}

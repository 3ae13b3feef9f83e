using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Answers the local player's pending choice when the turn gauge runs out or auto-play is on:
/// the popup that waits for a choice primes it (SetAutoData, SetStep, SetInfoData) and PlayStep
/// sends the primed choice through the usual sender; ActionEnd drops it once the player chose.
/// </summary>
public class MBAutoPlay
{
	static MBAutoPlay _instance;
	public static MBAutoPlay Instance()
	{
		if (_instance == null) _instance = new MBAutoPlay();
		return _instance;
	}

	MB_AUTOPLAYTYPE m_eType;
	MBChessMan m_chessMan;
	bool m_bAction;
	int m_nStep;
	List<int> m_listInfo = new List<int>();

	/// <summary>Primes a pending choice of this kind for the piece.</summary>
	public void SetAutoData(MB_AUTOPLAYTYPE eType, MBChessMan chessMan, bool bAction)
	{
		m_eType = eType;
		m_chessMan = chessMan;
		m_bAction = bAction;
	}

	public void SetStep(int nStep) { m_nStep = nStep; }

	/// <summary>The values of the primed choice (for the last-pang popup: the selection).</summary>
	public void SetInfoData(List<int> listInfo, List<int> listSub, List<int> listSub2)
	{
		m_listInfo = listInfo != null ? new List<int>(listInfo) : new List<int>();
	}

	/// <summary>Whether a primed choice is still waiting.</summary>
	public bool IsAction() { return m_bAction; }

	public void ActionEnd()
	{
		m_bAction = false;
		m_nStep = 0;
		m_chessMan = null;
		m_listInfo.Clear();
	}

	/// <summary>Sends the primed choice when auto-play turned on.</summary>
	public void PlayStep(bool bAutoPlay)
	{
		if (bAutoPlay && m_bAction) SendEchoTimeOverSelect();
	}

	/// <summary>The turn ran out: sends the primed choice as the player's.</summary>
	public void SendEchoTimeOverSelect()
	{
		if (!m_bAction) return;
		switch (m_eType)
		{
			case MB_AUTOPLAYTYPE.LAST_PANG:
				MBNetworkTCP.Send_LastPang_Select(m_listInfo.Count > 0 ? m_listInfo[0] : 0);
				break;
		}
		ActionEnd();
	}

	public void Update() { }
}

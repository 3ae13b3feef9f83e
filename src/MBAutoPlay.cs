using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays for the local player when the turn gauge runs out or auto-play is on: the popup that waits
/// for a choice primes it (SetAutoData, SetStep, SetInfoData), SendEchoTimeOverSelect makes the choice
/// (or rolls the dice) through the usual handlers; ActionEnd drops it once the player chose.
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

	/// <summary>Auto-play turned on for the player (the server's answer): the waiting choice is made at once.</summary>
	public void PlayStep(bool bAutoPlay)
	{
		if (bAutoPlay) SendEchoTimeOverSelect();
	}

	/// <summary>
	/// The turn ran out (or auto-play plays it): chooses for the player through the usual handlers. On
	/// the player's dice turn the dice are rolled; a primed choice is answered: a free land is bought when
	/// the cash covers it, the last-pang selection is sent, the prison is left by a roll, the travel goes to
	/// the next land, the olympic raises the first land, the lands are sold in board order.
	/// </summary>
	public void SendEchoTimeOverSelect()
	{
		MBGamePlayManager gm = MBGamePlayManager.Instance();
		if (!m_bAction)
		{
			if (gm.IsMyTurn() && gm.e_GameState == MB_GAME_STATE.DICE && gm.obj_GameDiceButton != null && gm.obj_GameDiceButton.m_bEnable)
				gm.obj_GameDiceButton.DicePress(false, true);
			return;
		}
		switch (m_eType)
		{
			case MB_AUTOPLAYTYPE.BUY_NO_ONWER:
			{
				MBInGamePopupUi ui = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.BUY_LAND);
				PopupBuyLand buy = ui != null && ui.gameObject.activeSelf ? ui.GetComponent<PopupBuyLand>() : null;
				if (buy == null) break;
				if (m_chessMan != null && m_chessMan.GetMoneyCash() >= buy.m_dBuyPrice) buy.OnClickedBuy();
				else buy.OnClickedCancel();
				break;
			}
			case MB_AUTOPLAYTYPE.LAST_PANG:
				MBNetworkTCP.Send_LastPang_Select(m_listInfo.Count > 0 ? m_listInfo[0] : 0);
				break;
			case MB_AUTOPLAYTYPE.PRISON_SELECT:
			{
				PopupPrisonSelect prison = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.PRISON_SELECT) as PopupPrisonSelect;
				if (prison != null) prison.OnClickedDice();
				break;
			}
			case MB_AUTOPLAYTYPE.TRAVEL_SELECT:
			{
				// The land after the travel land.
				MBInGamePopupUi travel = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.TRAVEL_SELECT);
				if (travel == null || m_chessMan == null) break;
				travel.PopupSetting(travel.m_eType, gm.GetLandIdFrom(m_chessMan.n_LandId, 1), true, true);
				((PopupTravelSelect)travel).OnClickedOk();
				break;
			}
			case MB_AUTOPLAYTYPE.OLYMPIC_SELECT:
			{
				// The player's first land the olympic can still raise.
				MBLand land = m_chessMan == null ? null : MBLandManager.Instance().GetLandList().Find(l => l.e_Owner == m_chessMan.e_Order && l.OlympicCnt < MBGlobal.Instance().MaxMultyOlympic);
				if (land != null) land.Clicked();
				break;
			}
			case MB_AUTOPLAYTYPE.SELL_SELECT:
			{
				// The player's lands in board order until the toll is covered.
				PopupSellLand sell = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.SELL_SELECT) as PopupSellLand;
				if (sell == null || m_chessMan == null) break;
				foreach (MBLand land in MBLandManager.Instance().GetLandList())
					if (land.e_Owner == m_chessMan.e_Order && m_chessMan.GetLackMoneyAfterCurrentLandSell() > 0) m_chessMan.LandSellList(land);
				sell.OnClickedSell();
				break;
			}
		}
		ActionEnd();
	}

	/// <summary>Each frame of the game: while the player's piece is on auto-play, its turn is played.</summary>
	public void Update()
	{
		MBChessMan local = MBChessManManager.Instance().GetLocalUser();
		if (local != null && local.IsAutoPlay && !local.IsBankrupt && MBGamePlayManager.Instance().IsMyTurn()) SendEchoTimeOverSelect();
	}
}

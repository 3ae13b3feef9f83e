using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sell popup when the cash does not cover a toll: the lands tapped on the board (MBLand.Clicked) are
/// listed with their total (button 1, on once the toll is covered); the loan (button 2) needs account gold.
/// </summary>
public class PopupSellLand : MBInGamePopupUi
{
	public static string prefabName = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_SellLand";

	/// <summary>The sell button: the lands picked go back to the bank and the toll is paid.</summary>
	public void OnClickedSell() { Choose(true); }

	/// <summary>The give-up button: nothing is sold; the toll takes what the player has and the player is bankrupt.</summary>
	public void OnClickedBankrupt() { Choose(false); }

	void Choose(bool bSell)
	{
		CloseStart();
		MBChessMan chessMan = MBGamePlayManager.Instance().GetCurrentChessMan();
		MBNetworkTCP.Send_SellSelect(bSell ? chessMan.m_listSellLand : new List<MBLand>());
		chessMan.RemoveSellPanel();
		if (chessMan.obj_UserInfo != null) chessMan.obj_UserInfo.SetTurnGaugeStart(false);
		MBAutoPlay.Instance().ActionEnd();
		MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.SELL_OR_FINISH_SELECTING);
	}
}

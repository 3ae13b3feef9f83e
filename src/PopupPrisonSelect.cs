using System;
using UnityEngine;

/// <summary>
/// The prison popup on the player's turn in prison: roll for a double (button 0) or pay the exit price
/// and roll (button 1); the exit-key buttons (2, 3) need a prison-exit key. Either way the dice button
/// comes on for the roll.
/// </summary>
public class PopupPrisonSelect : MBInGamePopupUi
{
	public static string prefabName = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_PrisonSelect";

	/// <summary>The dice button: a double leaves the prison.</summary>
	public void OnClickedDice() { Choose(false); }

	/// <summary>The pay button: the exit price is paid and the roll moves the piece.</summary>
	public void OnClickedPay() { Choose(true); }

	void Choose(bool bPay)
	{
		CloseStart();
		MBNetworkTCP.Send_PrisonSelect(bPay);
		MBAutoPlay.Instance().ActionEnd();
		MBGamePlayManager gm = MBGamePlayManager.Instance();
		gm.ForceDiceUi = true;
		gm.ChangeGameState(MB_GAME_STATE.DICE);
		gm.StartDiceFlow();
	}
}

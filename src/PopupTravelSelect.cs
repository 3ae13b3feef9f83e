using System;
using UnityEngine;

/// <summary>The travel popup: the land tapped on the board (m_nLandId) and the button that flies there.</summary>
public class PopupTravelSelect : MBInGamePopupUi
{
	public static string prefabName = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_TravelSelect";

	/// <summary>The travel button, on once a land is tapped: the piece flies there.</summary>
	public void OnClickedOk()
	{
		if (m_nLandId < 0) return;
		CloseStart();
		MBNetworkTCP.Send_TravelSelect(m_nLandId);
		MBAutoPlay.Instance().ActionEnd();
		MBGamePlayManager.Instance().IsTravelSelect = false;
		MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.TRAVEL_SELECTING);
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The popup to take over another player's land: the buyer and the land.</summary>
public class PopupTakeOverLand : MBInGamePopupUi
{
	public MBChessMan m_chessMan;
	public MBLand m_land;

	public void SetInfo(MBChessMan chessMan, MBLand land)
	{
		m_chessMan = chessMan;
		m_land = land;
		m_nLandId = land != null ? land.n_Id : -1;
	}
}

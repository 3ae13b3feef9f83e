using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The popup to buy an empty land: the land, its prices and the sale.</summary>
public class PopupBuyLand : MBInGamePopupUi
{
	public MBLand m_land;
	public double m_dLandPrice;
	public double m_dBuyPrice;
	public double m_dSalePrice;
	public bool m_bGoldCardBlock;
	public int m_nSalePercent;

	public void SetInfo(MBLand land, double dLandPrice, double dBuyPrice, double dSalePrice, bool bGoldCardBlock, int nSalePercent)
	{
		m_land = land;
		m_nLandId = land != null ? land.n_Id : -1;
		m_dLandPrice = dLandPrice;
		m_dBuyPrice = dBuyPrice;
		m_dSalePrice = dSalePrice;
		m_bGoldCardBlock = bGoldCardBlock;
		m_nSalePercent = nSalePercent;
	}

	/// <summary>The player chose: the turn gauge stops and auto-play's primed choice is dropped.</summary>
	void ChoiceMade()
	{
		MBChessMan local = MBChessManManager.Instance().GetLocalUser();
		if (local != null && local.obj_UserInfo != null) local.obj_UserInfo.SetTurnGaugeStart(false);
		MBAutoPlay.Instance().ActionEnd();
	}

	/// <summary>The buy button: the tutorial goes on to the purchase.</summary>
	public void OnClickedBuy()
	{
		CloseStart();
		if (MBTutorialManager.Instance().IsIngameTutorial) MBGamePlayManager.Instance().SetNextTutorialIndex();
		else MBNetworkTCP.Send_BuyLandSelect(true);
		ChoiceMade();
	}

	/// <summary>The cancel button: the tutorial takes the declined-offer step.</summary>
	public void OnClickedCancel()
	{
		CloseStart();
		if (MBTutorialManager.Instance().IsIngameTutorial) MBGamePlayManager.Instance().SetNextTutorialIndex(1);
		else MBNetworkTCP.Send_BuyLandSelect(false);
		ChoiceMade();
	}
}

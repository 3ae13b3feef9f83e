using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The building card UI of the game screen: the card just placed on a land and by whom.</summary>
public class MBGameCardUi : MonoBehaviour
{
	public int m_nLandId = -1;
	public MB_CHESSMAN m_eOrder = MB_CHESSMAN.NULL;
	public MBInfoCard m_card;
	public bool m_bCurrentEnable;

	public void SetCard(int nLandId, MB_CHESSMAN eOrder, MBInfoCard card, bool bShow, int nIndex, double dPrice)
	{
		m_nLandId = nLandId;
		m_eOrder = eOrder;
		m_card = card;
		m_bCurrentEnable = bShow;
	}

	public void ShowUICard() { m_bCurrentEnable = true; }
	public void ShowAnotherCard() { m_bCurrentEnable = true; }
	public void SetCurrentEnableFalse() { m_bCurrentEnable = false; }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The dice fever gauge of the game screen: the gauge value the server sends.</summary>
public class MBGameDiceFever : MonoBehaviour
{
	public MB_CHESSMAN m_eOrder = MB_CHESSMAN.NULL;
	public eFEVER_GAUGE m_eLastType;
	public int m_nGauge;

	public void SetFeverGauge(MB_CHESSMAN eOrder, eFEVER_GAUGE eType, int nAdd, int nBonus, int nGauge)
	{
		m_eOrder = eOrder;
		m_eLastType = eType;
		m_nGauge = nGauge;
	}
}

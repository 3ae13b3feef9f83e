using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The popup showing a land's information.</summary>
public class PopupLandInfo : MBInGamePopupUi
{
	public MBLand m_land;

	public void SetInfo(MBLand land)
	{
		m_land = land;
		m_nLandId = land != null ? land.n_Id : -1;
	}
}

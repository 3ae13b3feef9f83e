using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The event tutorial balloon over the game screen: which popup it points at.</summary>
public class FMBalloonEventTutorial : MonoBehaviour
{
	public MB_POPUP_TYPE m_ePopupType;
	public int m_nIndex;

	public void PlayAnim(MB_POPUP_TYPE ePopupType, int nIndex)
	{
		m_ePopupType = ePopupType;
		m_nIndex = nIndex;
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece's small balloon (cash shortage, travel, salary, skill texts): keeps the text it shows.
/// </summary>
public class MBMiniBalloon : MonoBehaviour
{
	public string m_strTitle = string.Empty;
	public string m_strText = string.Empty;
	public MB_MINIBALLOONTYPE m_eType;
	public int m_nSkillType = -1;

	/// <summary>Shows the title and text after the delay.</summary>
	public IEnumerator BalloonPopup(string strTitle, string strText, Vector3 vPos, MB_MINIBALLOONTYPE eType, MBChessMan chessMan, float fDelay = 0f)
	{
		if (fDelay > 0f) yield return new WaitForSeconds(fDelay);
		m_strTitle = strTitle;
		m_strText = strText;
		m_eType = eType;
	}

	/// <summary>Shows the title with the amount.</summary>
	public void BalloonPopup(string strTitle, double dMoney, Vector3 vPos, MB_MINIBALLOONTYPE eType, MBChessMan chessMan)
	{
		m_strTitle = strTitle;
		m_strText = MBUtil.GetMoneyStringTwoLayer(dMoney, false);
		m_eType = eType;
	}

	public void SetUserSkillBalloonText(int nSkillType) { m_nSkillType = nSkillType; }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The simple slot roulette shown after buying or building: the reels' data the server sent, the
/// land's flag, and its spin state (the spin ends at once on this host).
/// </summary>
public class MBSimpleRoulette : MonoBehaviour
{
	public GameObject goLine1;
	public GameObject goLine2;
	public GameObject goLine3;
	public UILabel lbFlagName;
	public UISprite sprFlagImage;
	public bool m_bTotalStart;
	public MB_SlotType m_eRouletteType;
	public float m_fAlpha = 1f;
	public int[] m_nSelect = new int[0];
	public int[] m_nCardId = new int[0];
	public int[] m_nCardGrade = new int[0];
	public bool[] m_bLandMark = new bool[0];
	public bool m_bStopped;

	public void DataSet(int[] nSelect, int[] nCardId, int[] nCardGrade, MB_SlotType eType, bool[] bHit, bool[] bBuff, int[] nValue, int nLap, bool bSkip, int[] nMulty)
	{
		m_nSelect = nSelect ?? new int[0];
		m_nCardId = nCardId ?? new int[0];
		m_nCardGrade = nCardGrade ?? new int[0];
		m_eRouletteType = eType;
	}

	public void LandMarkCheck(bool[] bLandMark) { m_bLandMark = bLandMark ?? new bool[0]; }
	public void TotalSlotStart() { m_bTotalStart = true; m_bStopped = false; SlotStopEnd(); }
	public void SlotStopEnd() { m_bTotalStart = false; m_bStopped = true; }
	public void SetAlpha(float fAlpha) { m_fAlpha = fAlpha; }
	public void ResetEffect(MB_SlotType eType) { }
	public void BackGroundViewOff() { }
	public void SetFrameVisibleOff() { }
}

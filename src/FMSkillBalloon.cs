using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A skill balloon over a piece: what it shows and where.</summary>
public class FMSkillBalloon : MonoBehaviour
{
	public FMSKillBalloonManager.BalloonShowType m_eShowType;
	public FMSKillBalloonManager.BalloonSkillType m_eSkillType;
	public int m_nSkillId;
	public int m_nValue;
	public bool m_bMine;
	public MBChessMan m_chessMan;

	public void Init(FMSKillBalloonManager.BalloonShowType eShow, FMSKillBalloonManager.BalloonSkillType eSkill, int nSkillId, bool bMine, int nValue)
	{
		m_eShowType = eShow;
		m_eSkillType = eSkill;
		m_nSkillId = nSkillId;
		m_bMine = bMine;
		m_nValue = nValue;
	}

	/// <summary>Places the balloon at the target (plus the offset) and calls onEnd when it is done.</summary>
	public void SetPos(Transform target, Vector3 vOffset, MBChessMan chessMan, bool bFollow, Action onEnd, FMSKillBalloonManager.BalloonShowType eShow)
	{
		m_chessMan = chessMan;
		m_eShowType = eShow;
		if (target != null) transform.position = target.position + vOffset;
		if (onEnd != null) onEnd();
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The random item skill icon on a user-info panel.</summary>
public class FMRandomSkill : MonoBehaviour
{
	public int m_nSkillIdx;
	public MBChessMan m_chessMan;

	public void SetItemImg(int nSkillIdx, MBChessMan chessMan)
	{
		m_nSkillIdx = nSkillIdx;
		m_chessMan = chessMan;
	}

	public void DestroyObj() { UnityEngine.Object.Destroy(gameObject); }
}

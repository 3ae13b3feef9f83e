using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A character skill effect over a piece: its icon.</summary>
public class FMCharSkill : MonoBehaviour
{
	public UISprite m_spriteIcon;

	public FMSKillBalloonManager.BalloonSkillType m_eSkillType;

	/// <summary>Removes the effect once it has played.</summary>
	public void Destroy(FMSKillBalloonManager.BalloonSkillType eSkillType) { m_eSkillType = eSkillType; UnityEngine.Object.Destroy(gameObject, 2f); }
}

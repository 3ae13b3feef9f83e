using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A nation skill effect over a land: its icon.</summary>
public class FMNationSkill : MonoBehaviour
{
	public UISprite m_spriteIcon;
	public int m_nSkillIdx;

	/// <summary>Shows the skill's icon (its image number).</summary>
	public void SetIcon(int nImgNum) { if (m_spriteIcon != null) m_spriteIcon.spriteName = nImgNum.ToString(); }

	/// <summary>Removes the effect once it has played.</summary>
	public void Destroy(int nSkillIdx) { m_nSkillIdx = nSkillIdx; UnityEngine.Object.Destroy(gameObject, 2f); }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The in-game skill popup: the skills it lists.</summary>
public class MBInGamePopupSkill : MBInGamePopupUi
{
	public List<int> m_listSkillIndex = new List<int>();

	public void AddSkillIndex(int nSkill) { m_listSkillIndex.Add(nSkill); }
}

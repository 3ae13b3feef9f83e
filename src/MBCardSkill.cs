/// <summary>
/// One skill slot of a building card: the skill id (0 = empty) and its level.
/// </summary>
public class MBCardSkill
{
	public int m_nSkill;

	public int m_nLv;

	public void InitCard()
	{
		m_nSkill = 0;
		m_nLv = 0;
	}

	/// <summary>
	/// The number of filled slots.
	/// </summary>
	public static int GetSkillCount(MBCardSkill[] skills)
	{
		int count = 0;
		if (skills == null)
		{
			return 0;
		}
		foreach (MBCardSkill skill in skills)
		{
			if (skill != null && skill.m_nSkill > 0)
			{
				count++;
			}
		}
		return count;
	}
}

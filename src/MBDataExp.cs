using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One experience table: m_listExp[level] is the total exp at which that level starts (levels
/// count from 0, so m_listExp[0] is 0 and the top level is m_nMaxLv - 1). Building cards have one
/// table per exp type and grade; characters have one per character.
/// </summary>
public class MBDataExp
{
	public int m_nMaxLv;

	public List<int> m_listExp = new List<int>();

	public MBDataExp()
	{
	}

	/// <summary>
	/// Reads a JSON array of the exp at which each level starts.
	/// </summary>
	public MBDataExp(JSONNode node)
	{
		JSONArray array = node.AsArray;
		if (array != null)
		{
			for (int i = 0; i < array.Count; i++)
			{
				m_listExp.Add(array[i].AsInt);
			}
		}
		if (m_listExp.Count == 0)
		{
			m_listExp.Add(0);
		}
		m_nMaxLv = m_listExp.Count;
	}

	/// <summary>
	/// The level that a total exp reaches, at most the top level.
	/// </summary>
	public int GetLevel(int exp)
	{
		int level = 0;
		for (int i = 1; i < m_listExp.Count; i++)
		{
			if (exp < m_listExp[i])
			{
				break;
			}
			level = i;
		}
		return level;
	}

	/// <summary>
	/// The total exp at which a level starts; levels past the top give the top level's exp.
	/// </summary>
	public int GetExp(int level)
	{
		if (m_listExp.Count == 0)
		{
			return 0;
		}
		if (level < 0)
		{
			level = 0;
		}
		if (level >= m_listExp.Count)
		{
			level = m_listExp.Count - 1;
		}
		return m_listExp[level];
	}

	/// <summary>
	/// The exp between the start of a level and the start of the next one; 0 at the top level.
	/// </summary>
	public int GetExpToNext(int level)
	{
		if (level + 1 >= m_listExp.Count)
		{
			return 0;
		}
		return GetExp(level + 1) - GetExp(level);
	}
}

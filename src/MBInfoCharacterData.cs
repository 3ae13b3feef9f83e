using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One owned character: which character it is (m_nId, the MBCharacterData), the inventory id,
/// level (counted from 0) and exp, nation, stats, deck and lock state, its friends missions and the
/// display tags. Filled from the server's character objects by SetData.
/// </summary>
public class MBInfoCharacterData
{
	// Exp that one material character gives per grade step and level; see GetExpectAddExp.
	private const int MATERIAL_EXP = 100;

	// Gold per material for a level-up, and per grade step for a grade-up.
	private const int GROWTH_PRICE = 1000;

	private const int GRADE_UP_PRICE = 5000;

	// Characters marked new keep the mark for a day or until they are looked at.
	private static TimeRecord s_newTagRecord = new TimeRecord("CharacterNewTagRecord.dat", 86400L);

	public int m_nId;

	public long m_i64InvenId;

	public MBCharacterData m_objChar;

	public int m_nLevel;

	public int m_nExp;

	public MB_NATION m_eNation;

	public byte m_nNationStat;

	public int m_nDeck;

	public int m_isLockMaterial;

	public List<int> m_listStat;

	public List<int> m_listAlly;

	public List<FMFriendsMissionInfo> m_listFriendsMissionInfo = new List<FMFriendsMissionInfo>();

	public bool tagEventQueueGetExp;

	public bool tagEventQueueLevelUp;

	private bool m_isNewTag;

	public MBInfoCharacterData()
	{
	}

	public MBInfoCharacterData(int nId)
	{
		m_nId = nId;
		MBCharacterData data = GetCharacterData();
		if (data != null)
		{
			m_eNation = data.m_eNation;
		}
	}

	public MBInfoCharacterData(JSONNode node)
	{
		SetData(node);
	}

	/// <summary>
	/// The character's "new" mark; setting it is remembered across inventory reloads
	/// (CheckTagsTime).
	/// </summary>
	public bool isNewTag
	{
		get
		{
			return m_isNewTag;
		}
		set
		{
			m_isNewTag = value;
			if (m_i64InvenId != 0)
			{
				s_newTagRecord.Mark(m_i64InvenId.ToString(), value);
			}
		}
	}

	/// <summary>
	/// The top level (the character's level count less one).
	/// </summary>
	public byte maxLevel
	{
		get
		{
			MBCharacterData data = GetCharacterData();
			if (data == null || data.m_nMaxLV == 0)
			{
				return 0;
			}
			return (byte)(data.m_nMaxLV - 1);
		}
	}

	public bool IsLevelMax
	{
		get
		{
			return IsMaxLevel(m_nLevel);
		}
	}

	public bool IsMaxLevel(int level)
	{
		return level >= maxLevel;
	}

	public MBCharacterData GetCharacterData()
	{
		if (m_objChar == null || m_objChar.m_nId != m_nId)
		{
			m_objChar = MBCharacterData.GetCharById(m_nId);
		}
		return m_objChar;
	}

	/// <summary>
	/// Reads a character object of the server: mycharacter_id, character_id, level (from 0), exp,
	/// deck, is_lock, nation_code, stat_list, ally_list. Fields missing keep their value (the nation
	/// defaults to the character's own).
	/// </summary>
	public void SetData(JSONNode node)
	{
		if (node == null)
		{
			return;
		}
		if (node["mycharacter_id"] != null)
		{
			m_i64InvenId = Convert.ToInt64((string)node["mycharacter_id"]);
		}
		if (node["character_id"] != null)
		{
			m_nId = node["character_id"].AsInt;
		}
		MBCharacterData data = GetCharacterData();
		if (node["level"] != null)
		{
			m_nLevel = node["level"].AsInt;
		}
		if (node["exp"] != null)
		{
			m_nExp = node["exp"].AsInt;
		}
		// The exp never sits below the start of the character's level.
		if (m_nExp < GetExpCurentLv())
		{
			m_nExp = GetExpCurentLv();
		}
		if (node["deck"] != null)
		{
			m_nDeck = node["deck"].AsInt;
		}
		if (node["is_lock"] != null)
		{
			m_isLockMaterial = node["is_lock"].AsInt;
		}
		if (node["nation_code"] != null)
		{
			m_eNation = (MB_NATION)node["nation_code"].AsInt;
		}
		else if (m_eNation == MB_NATION.NULL && data != null)
		{
			m_eNation = data.m_eNation;
		}
		if (node["stat_list"] != null)
		{
			JSONArray stats = node["stat_list"].AsArray;
			m_listStat = new List<int>();
			for (int i = 0; i < stats.Count; i++)
			{
				m_listStat.Add(stats[i].AsInt);
			}
		}
		if (node["ally_list"] != null)
		{
			JSONArray allies = node["ally_list"].AsArray;
			m_listAlly = new List<int>();
			for (int i = 0; i < allies.Count; i++)
			{
				m_listAlly.Add(allies[i].AsInt);
			}
		}
		// The character's friends missions, as FuncCharacterMissionList gives them.
		if (node["mission_list"] != null)
		{
			JSONArray missions = node["mission_list"].AsArray;
			m_listFriendsMissionInfo.Clear();
			for (int i = 0; i < missions.Count; i++)
			{
				m_listFriendsMissionInfo.Add(new FMFriendsMissionInfo(missions[i]));
			}
		}
	}

	/// <summary>
	/// Copies another character's values (kept as the "before" state of an event).
	/// </summary>
	public void SetData(MBInfoCharacterData other)
	{
		if (other == null)
		{
			return;
		}
		m_nId = other.m_nId;
		m_i64InvenId = other.m_i64InvenId;
		m_objChar = other.m_objChar;
		m_nLevel = other.m_nLevel;
		m_nExp = other.m_nExp;
		m_eNation = other.m_eNation;
		m_nNationStat = other.m_nNationStat;
		m_nDeck = other.m_nDeck;
		m_isLockMaterial = other.m_isLockMaterial;
		m_listStat = (other.m_listStat != null) ? new List<int>(other.m_listStat) : null;
		m_listAlly = (other.m_listAlly != null) ? new List<int>(other.m_listAlly) : null;
	}

	/// <summary>
	/// Gives the "new" mark back to a character reloaded from the server while its mark is still
	/// recorded.
	/// </summary>
	public void CheckTagsTime()
	{
		if (m_i64InvenId != 0)
		{
			m_isNewTag = s_newTagRecord.HasRecord(m_i64InvenId.ToString());
		}
	}

	public static void RecordClear()
	{
		s_newTagRecord.Clear();
	}

	/// <summary>
	/// A stat at the character's level: the value the server sent when it sent the list, else the
	/// table's value.
	/// </summary>
	public int GetStat(MB_STAT stat)
	{
		int index = (int)stat;
		if (m_listStat != null && index >= 0 && index < m_listStat.Count)
		{
			return m_listStat[index];
		}
		return GetStatByLevel(stat, m_nLevel);
	}

	/// <summary>
	/// A stat from the table at a level: its level-0 value plus its growth per level.
	/// </summary>
	public int GetStatByLevel(MB_STAT stat, int level)
	{
		MBCharacterData data = GetCharacterData();
		int index = (int)stat;
		if (data == null || index < 0 || index >= data.m_listStatBase.Count)
		{
			return 0;
		}
		return data.m_listStatBase[index] + data.m_listStatGrowth[index] * level;
	}

	public int GetMaxStat(MB_STAT stat)
	{
		return GetStatByLevel(stat, maxLevel);
	}

	private MBDataExp GetLVData()
	{
		MBCharacterData data = GetCharacterData();
		return (data != null) ? data.GetLVData() : new MBDataExp();
	}

	/// <summary>
	/// The total exp at which the character's level starts.
	/// </summary>
	public int GetExpCurentLv()
	{
		return GetLVData().GetExp(m_nLevel);
	}

	/// <summary>
	/// The exp from the start of the level to the next one; 0 at the top level.
	/// </summary>
	public int GetExpToNextLv()
	{
		return GetLVData().GetExpToNext(m_nLevel);
	}

	public int GetExpCurToNextLv()
	{
		return GetExpToNextLv();
	}

	/// <summary>
	/// Whether the character can be spent on a grade-up of a character of that grade: same grade,
	/// not locked, not in use.
	/// </summary>
	public bool CanGradeUpMaterial(MB_CARD_GRADE grade)
	{
		MBCharacterData data = GetCharacterData();
		return data != null && data.m_eGrade == grade && m_isLockMaterial == 0 && m_nDeck == 0;
	}

	/// <summary>
	/// A copy of the character as it would be with addExp more exp (level capped at the top).
	/// </summary>
	public MBInfoCharacterData CreateExpectCharacter(int addExp)
	{
		MBInfoCharacterData expect = new MBInfoCharacterData();
		expect.SetData(this);
		expect.m_listStat = null;
		expect.m_nExp = m_nExp + addExp;
		int level = GetLVData().GetLevel(expect.m_nExp);
		expect.m_nLevel = Math.Min(level, maxLevel);
		return expect;
	}

	/// <summary>
	/// The exp that the materials give: each one its own exp plus MATERIAL_EXP per grade step and
	/// level.
	/// </summary>
	public static int GetExpectAddExp(List<MBInfoCharacterData> listSub)
	{
		int exp = 0;
		if (listSub == null)
		{
			return 0;
		}
		foreach (MBInfoCharacterData sub in listSub)
		{
			if (sub == null)
			{
				continue;
			}
			MBCharacterData data = sub.GetCharacterData();
			int grade = (data != null) ? (int)data.m_eGrade : 0;
			exp += MATERIAL_EXP * (grade + 1) * (sub.m_nLevel + 1) + sub.m_nExp;
		}
		return exp;
	}

	/// <summary>
	/// Gold for raising a character of that grade by one grade.
	/// </summary>
	public static int GetGradeUPPrice(MB_CARD_GRADE grade)
	{
		return GRADE_UP_PRICE * ((int)grade + 1);
	}

	/// <summary>
	/// Gold for feeding the materials to this character, less the event discount in percent.
	/// </summary>
	public int GetGrowthUPPrice(List<MBInfoCharacterData> listSub, double discountPercent)
	{
		int count = (listSub != null) ? listSub.Count : 0;
		double price = GROWTH_PRICE * count * (m_nLevel + 1);
		if (discountPercent > 0)
		{
			price -= price * discountPercent / 100.0;
		}
		return (int)price;
	}
}

using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One owned (or shown) building card: which card it is (m_nId, the MBCard data), the inventory
/// id, grade, level and exp, price, deck place, skills and the display tags. Filled from the
/// server's card objects by SetData.
/// </summary>
public class MBInfoCard
{
	/// <summary>
	/// What feeding a list of materials to a card would reach.
	/// </summary>
	public class LevelAndGradeUpResult
	{
		public MB_CARD_GRADE grade;

		public int level;

		public int exp;

		public bool IsMaxGrade;

		public bool IsMaxLevel;
	}

	/// <summary>
	/// Skill slots of a card (the TCP card records carry this many skill pairs).
	/// </summary>
	public const int SKILL_SLOT_COUNT = 3;

	// Exp that one material gives per grade step and level; see GetGrowthUPExp.
	private const int MATERIAL_EXP = 100;

	// Cards marked new keep the mark for a day or until they are looked at.
	private static TimeRecord s_newTagRecord = new TimeRecord("CardNewTagRecord.dat", 86400L);

	public int m_nId;

	public long m_i64InvenId;

	public MBCard m_objCard;

	public MB_CARD_GRADE grade;

	public int m_nLevel;

	public int m_nExp;

	public double m_basePrice;

	public double m_totalPrice;

	public int m_deck;

	public int m_deckNation;

	public int m_deckNationSlotIndex;

	public int m_nSlotNum;

	public MBCardSkill[] m_cardSkill = CreateSkills();

	public int partsCount;

	public int partsMaxCount;

	public bool UseDefaultGrade;

	public int m_blnChanceCard;

	public int m_nMultyCount;

	public int m_nAddExpValue;

	public int m_nMaxRewardAmount;

	public byte m_currentCardID;

	public bool m_bUsing;

	public bool m_blnFriendCard;

	public int m_nRouletteType;

	public int m_nRouletteStartBtnType;

	public int m_nMailId;

	public int m_nSelectCard;

	public bool isNewTagForServer;

	public bool isLVUPTag;

	public bool isBuffTag;

	public bool isVIPcard;

	public bool tagEventQueueNew;

	public bool tagEventQueueLevelUp;

	public float tagEventQueueLevelUpExpFrom;

	public bool tagEventQueueArrangement;

	public int tagEventQueueNewParts;

	public bool tagEventQueueNewPartsComplete;

	private bool m_isNewTag;

	public MBInfoCard()
	{
	}

	public MBInfoCard(int nId)
	{
		m_nId = nId;
		MBCard card = GetCard();
		if (card != null)
		{
			grade = card.m_eStartGrade;
			m_basePrice = card.m_dDefaultPrice;
			m_totalPrice = GetPriceValue();
		}
	}

	public MBInfoCard(JSONNode node)
	{
		SetData(node);
	}

	private static MBCardSkill[] CreateSkills()
	{
		MBCardSkill[] skills = new MBCardSkill[SKILL_SLOT_COUNT];
		for (int i = 0; i < skills.Length; i++)
		{
			skills[i] = new MBCardSkill();
		}
		return skills;
	}

	/// <summary>
	/// The card's "new" mark; setting it is remembered across inventory reloads (CheckTagsTime).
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
	/// A building-parts entry (it counts parts toward a card).
	/// </summary>
	public bool isPartsCard
	{
		get
		{
			return partsMaxCount > 0;
		}
	}

	public MB_NATION nationCode
	{
		get
		{
			MBCard card = GetCard();
			return (card != null) ? (MB_NATION)card.m_nNationCode : MB_NATION.NULL;
		}
	}

	public MB_NATION deckNationCode
	{
		get
		{
			return (MB_NATION)m_deckNation;
		}
	}

	public bool hasDeckNation
	{
		get
		{
			return m_deckNation != (int)MB_NATION.NULL;
		}
	}

	public bool isMaterial
	{
		get
		{
			MBCard card = GetCard();
			return card != null && card.m_isMaterial;
		}
	}

	public bool IsNationBuilding
	{
		get
		{
			return !isMaterial && nationCode != MB_NATION.NULL;
		}
	}

	public bool IsNoNationBuilding
	{
		get
		{
			return !isMaterial && nationCode == MB_NATION.NULL;
		}
	}

	/// <summary>
	/// Placed in the deck of its own nation.
	/// </summary>
	public bool isMatchedNation
	{
		get
		{
			return hasDeckNation && m_deckNation == (int)nationCode;
		}
	}

	/// <summary>
	/// The grade as the player reads it (1 for LV_1).
	/// </summary>
	public int GradeInt
	{
		get
		{
			return (int)grade + 1;
		}
	}

	public string GradeString
	{
		get
		{
			return GradeInt.ToString();
		}
	}

	/// <summary>
	/// The top level at the card's current grade.
	/// </summary>
	public int maxLevel
	{
		get
		{
			return GetExpData().m_nMaxLv - 1;
		}
	}

	public MBCard GetCard()
	{
		if (m_objCard == null || m_objCard.m_nId != m_nId)
		{
			m_objCard = MBCard.GetCardById(m_nId);
		}
		return m_objCard;
	}

	private MBDataExp GetExpData()
	{
		MBCard card = GetCard();
		return MBCard.GetExpData((card != null) ? card.m_nExpType : 0, grade);
	}

	/// <summary>
	/// Reads a card object of the server: mycard_id, card_id, level, exp, grade (1 = LV_1), deck,
	/// deck_nation, deck_slot, price, skill1..3 with skill1_level.., parts_cnt, parts_max_cnt.
	/// Fields missing from the object keep their value.
	/// </summary>
	public void SetData(JSONNode node)
	{
		if (node == null)
		{
			return;
		}
		if (node["mycard_id"] != null)
		{
			m_i64InvenId = node["mycard_id"].AsLong;
		}
		if (node["card_id"] != null)
		{
			m_nId = node["card_id"].AsInt;
		}
		MBCard card = GetCard();
		if (node["grade"] != null)
		{
			grade = (MB_CARD_GRADE)(node["grade"].AsInt - 1);
		}
		else if (card != null && m_i64InvenId == 0)
		{
			grade = card.m_eStartGrade;
		}
		if (node["level"] != null)
		{
			m_nLevel = node["level"].AsInt;
		}
		if (node["exp"] != null)
		{
			m_nExp = node["exp"].AsInt;
		}
		// The exp never sits below the start of the card's level.
		if (m_nExp < GetExpCurentLv())
		{
			m_nExp = GetExpCurentLv();
		}
		if (node["deck"] != null)
		{
			m_deck = node["deck"].AsInt;
		}
		if (node["deck_nation"] != null)
		{
			m_deckNation = node["deck_nation"].AsInt;
		}
		if (node["deck_slot"] != null)
		{
			m_deckNationSlotIndex = node["deck_slot"].AsInt;
		}
		if (card != null)
		{
			m_basePrice = card.m_dDefaultPrice;
		}
		if (node["price"] != null)
		{
			m_totalPrice = node["price"].AsDouble;
		}
		else
		{
			m_totalPrice = GetPriceValue();
		}
		for (int i = 0; i < m_cardSkill.Length; i++)
		{
			string skillKey = "skill" + (i + 1);
			if (node[skillKey] != null)
			{
				m_cardSkill[i].m_nSkill = node[skillKey].AsInt;
				m_cardSkill[i].m_nLv = node[skillKey + "_level"].AsInt;
			}
		}
		if (node["parts_cnt"] != null)
		{
			partsCount = node["parts_cnt"].AsInt;
			partsMaxCount = node["parts_max_cnt"].AsInt;
		}
	}

	/// <summary>
	/// Copies another card's values (the card that a roulette pick or an opponent's build gives).
	/// </summary>
	public void SetData(MBInfoCard other)
	{
		if (other == null)
		{
			return;
		}
		m_nId = other.m_nId;
		m_i64InvenId = other.m_i64InvenId;
		m_objCard = other.m_objCard;
		grade = other.grade;
		m_nLevel = other.m_nLevel;
		m_nExp = other.m_nExp;
		m_basePrice = other.m_basePrice;
		m_totalPrice = other.m_totalPrice;
		m_deck = other.m_deck;
		m_deckNation = other.m_deckNation;
		m_deckNationSlotIndex = other.m_deckNationSlotIndex;
		m_nSlotNum = other.m_nSlotNum;
		for (int i = 0; i < m_cardSkill.Length && i < other.m_cardSkill.Length; i++)
		{
			m_cardSkill[i].m_nSkill = other.m_cardSkill[i].m_nSkill;
			m_cardSkill[i].m_nLv = other.m_cardSkill[i].m_nLv;
		}
		partsCount = other.partsCount;
		partsMaxCount = other.partsMaxCount;
		UseDefaultGrade = other.UseDefaultGrade;
		m_blnChanceCard = other.m_blnChanceCard;
		m_nMultyCount = other.m_nMultyCount;
		m_nAddExpValue = other.m_nAddExpValue;
		m_nMaxRewardAmount = other.m_nMaxRewardAmount;
		m_currentCardID = other.m_currentCardID;
		m_blnFriendCard = other.m_blnFriendCard;
		m_nRouletteType = other.m_nRouletteType;
		m_nRouletteStartBtnType = other.m_nRouletteStartBtnType;
	}

	/// <summary>
	/// Gives the "new" mark back to a card reloaded from the server while its mark is still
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

	public bool IsLevelMax()
	{
		return m_nLevel >= maxLevel;
	}

	public bool IsMaxGrade()
	{
		MBCard card = GetCard();
		return card == null || grade >= card.m_eMaxGrade;
	}

	/// <summary>
	/// bMaterial: whether the card can be fed to another card's grade-up (any card but parts);
	/// otherwise whether this card itself can go up a grade (at its top level, below its top
	/// grade).
	/// </summary>
	public bool CanGradeUp(bool bMaterial)
	{
		if (bMaterial)
		{
			return !isPartsCard && GetCard() != null;
		}
		return !isPartsCard && IsLevelMax() && !IsMaxGrade();
	}

	/// <summary>
	/// Whether the material raises this card's grade: a different card of at least this grade
	/// while this card is below its top grade.
	/// </summary>
	public bool CanGradeUp(MBInfoCard sub)
	{
		if (sub == null || sub == this || sub.m_i64InvenId == m_i64InvenId || sub.isPartsCard)
		{
			return false;
		}
		return !IsMaxGrade() && sub.grade >= grade;
	}

	/// <summary>
	/// Buildings go in their own nation's deck or, without a nation, in any; materials and parts
	/// in none.
	/// </summary>
	public bool CanEquipDeck(MB_NATION nation)
	{
		if (nation == MB_NATION.NULL || isMaterial || isPartsCard || GetCard() == null)
		{
			return false;
		}
		return IsNoNationBuilding || nationCode == nation;
	}

	/// <summary>
	/// The total exp at which the card's level starts.
	/// </summary>
	public int GetExpCurentLv()
	{
		return GetExpData().GetExp(m_nLevel);
	}

	/// <summary>
	/// The total exp at which the next level starts (the current level's at the top level).
	/// </summary>
	public int GetExpToNextLv()
	{
		return GetExpData().GetExp(m_nLevel + 1);
	}

	/// <summary>
	/// The total exp of the top level at the card's grade.
	/// </summary>
	public int GetMaxExp()
	{
		MBDataExp data = GetExpData();
		return data.GetExp(data.m_nMaxLv - 1);
	}

	/// <summary>
	/// The exp that the materials give: each one its own exp plus MATERIAL_EXP per grade step and
	/// level.
	/// </summary>
	public int GetGrowthUPExp(List<MBInfoCard> listSub)
	{
		int exp = 0;
		if (listSub == null)
		{
			return 0;
		}
		foreach (MBInfoCard sub in listSub)
		{
			if (sub == null)
			{
				continue;
			}
			exp += MATERIAL_EXP * ((int)sub.grade + 1) * (sub.m_nLevel + 1);
			if (!sub.isMaterial)
			{
				exp += sub.m_nExp;
			}
		}
		return exp;
	}

	/// <summary>
	/// The grade and level that feeding the materials to the card reaches: each material of at
	/// least the card's grade raises the grade by one (up to the top grade), and all of them give
	/// their exp.
	/// </summary>
	public static LevelAndGradeUpResult GetLevelAndGradeUp(MBInfoCard main, List<MBInfoCard> listSub)
	{
		LevelAndGradeUpResult result = new LevelAndGradeUpResult();
		MBCard card = main.GetCard();
		MB_CARD_GRADE maxGrade = (card != null) ? card.m_eMaxGrade : main.grade;
		MB_CARD_GRADE newGrade = main.grade;
		if (listSub != null)
		{
			foreach (MBInfoCard sub in listSub)
			{
				if (newGrade < maxGrade && sub != null && !sub.isPartsCard && sub.m_i64InvenId != main.m_i64InvenId && sub.grade >= newGrade)
				{
					newGrade++;
				}
			}
		}
		MBDataExp data = MBCard.GetExpData((card != null) ? card.m_nExpType : 0, newGrade);
		int exp = main.m_nExp + main.GetGrowthUPExp(listSub);
		result.grade = newGrade;
		result.exp = exp;
		result.level = data.GetLevel(exp);
		result.IsMaxGrade = newGrade >= maxGrade;
		result.IsMaxLevel = result.level >= data.m_nMaxLv - 1;
		return result;
	}

	/// <summary>
	/// The price at a level (the current level when none is given) at the card's grade.
	/// </summary>
	public double GetPriceValue(MBCard card = null, int level = -1)
	{
		if (card == null)
		{
			card = GetCard();
		}
		if (card == null)
		{
			return m_totalPrice;
		}
		if (level < 0)
		{
			level = m_nLevel;
		}
		return card.GetPrice(m_basePrice, (int)grade, level, card.m_imgType);
	}

	public double GetTotalPrice(int nGrade, int nLevel, FM_IMG_TYPE imgType)
	{
		MBCard card = GetCard();
		return (card != null) ? card.GetPrice(m_basePrice, nGrade, nLevel, imgType) : m_totalPrice;
	}

	/// <summary>
	/// The price of a fresh card (default price, level 0) at a grade.
	/// </summary>
	public double GetPriceEmptyCard(int nGrade)
	{
		MBCard card = GetCard();
		return (card != null) ? card.GetPrice(card.m_dDefaultPrice, nGrade, 0, card.m_imgType) : 0.0;
	}

	/// <summary>
	/// Resets the price to the card's default price at its grade and level.
	/// </summary>
	public void SetMinPrice()
	{
		MBCard card = GetCard();
		if (card != null)
		{
			m_basePrice = card.m_dDefaultPrice;
		}
		m_totalPrice = GetPriceValue();
	}

	/// <summary>
	/// Skill slots open with the grade: one, then one more every two grades, up to the slots a card
	/// has.
	/// </summary>
	public int GetSkillNumber()
	{
		int count = 1 + (int)grade / 2;
		if (count > m_cardSkill.Length)
		{
			count = m_cardSkill.Length;
		}
		return (count < 0) ? 0 : count;
	}

	/// <summary>
	/// Gold for a normal skill reset, growing with the grade.
	/// </summary>
	public int GetSkillUpPriceNormal()
	{
		return 10000 * ((int)grade + 1);
	}

	/// <summary>
	/// Diamonds for a lucky skill reset, growing with the grade.
	/// </summary>
	public int GetSkillUpPricePremium()
	{
		return 10 * ((int)grade + 1);
	}
}

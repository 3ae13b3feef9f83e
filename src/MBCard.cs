using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The design data of one building card: nation, grades, exp table, default price, image. The
/// cards come from the data table "bdcardlist" (bundle Data) with their names and texts from
/// "Building@kor" (bundle TextAssets); the server's FuncBDConfig only opens and closes them
/// (SetCardOpen). The table is loaded by LoadData or, if nobody did, the first time it is read.
/// </summary>
public class MBCard
{
	public enum CARD_IMGTYPE
	{
		NORMAL = 0,
	}

	/// <summary>
	/// The kinds GetCardType returns (0 building, 1 landmark).
	/// </summary>
	public static class CARD_TYPE
	{
		public const int CARD_TYPE_BUILDING = 0;
	}

	// Price added per grade and per level of a grade; see GetLevelGardeValue.
	private const double GRADE_VALUE = 50000.0;

	private const double LEVEL_VALUE = 10000.0;

	private static List<MBCard> _listCard;

	private static Dictionary<int, MBCard> s_dicCard = new Dictionary<int, MBCard>();

	private static Dictionary<int, MBDataExp> s_dicExp = new Dictionary<int, MBDataExp>();

	public static Dictionary<int, bool> s_dicIsOpen = new Dictionary<int, bool>();

	/// <summary>
	/// One more than the highest grade of an open card.
	/// </summary>
	public static MB_CARD_GRADE s_OpenGradeMax = MB_CARD_GRADE.LV_1;

	public int m_nId;

	public int m_nNationCode;

	public MBNationData m_objNation;

	public MB_CARD_GRADE m_eGrade;

	public MB_CARD_GRADE m_eStartGrade;

	public MB_CARD_GRADE m_eMaxGrade;

	public int m_nExpType;

	public int m_nLvMax;

	public int m_dDefaultPrice;

	public bool m_isMaterial;

	public int m_nBuildingType;

	public int m_nCardType;

	public FM_IMG_TYPE m_imgType;

	public MB_CARD_TYPE CardType;

	public int m_descriptionID;

	public string m_strImg;

	private string m_strName = string.Empty;

	private string m_strInfo = string.Empty;

	public static List<MBCard> s_listCard
	{
		get
		{
			if (_listCard == null)
			{
				// A table that cannot be read yet (its bundle not ready) is read again next time.
				JSONNode dataNode = MBCommonData.JsonParseBundle(MBResConst.data, "bdcardlist");
				if (dataNode == null)
				{
					return new List<MBCard>();
				}
				LoadData(MBCommonData.JsonParseBundle(MBResConst.textassets, "Building@kor"), dataNode);
			}
			return _listCard;
		}
	}

	public string StrName
	{
		get
		{
			return m_strName;
		}
	}

	public string StrInfo
	{
		get
		{
			return m_strInfo;
		}
	}

	/// <summary>
	/// Reads the card table: textNode {"building":[{id, name, info}]}, dataNode {"exp":[{type,
	/// grade, exp:[...]}], "card":[{id, nation, grade, max_grade, exp_type, price, building_type,
	/// card_type, img, img_type, material, description_id}]} (grades as on the wire: 1 = LV_1).
	/// </summary>
	public static void LoadData(JSONNode textNode, JSONNode dataNode)
	{
		_listCard = new List<MBCard>();
		s_dicCard.Clear();
		s_dicExp.Clear();
		if (dataNode == null)
		{
			return;
		}
		Dictionary<int, JSONNode> dicText = new Dictionary<int, JSONNode>();
		JSONArray arrayText = (textNode != null) ? textNode["building"].AsArray : null;
		if (arrayText != null)
		{
			for (int i = 0; i < arrayText.Count; i++)
			{
				dicText[arrayText[i]["id"].AsInt] = arrayText[i];
			}
		}
		JSONArray arrayExp = dataNode["exp"].AsArray;
		if (arrayExp != null)
		{
			for (int i = 0; i < arrayExp.Count; i++)
			{
				s_dicExp[ExpKey(arrayExp[i]["type"].AsInt, (MB_CARD_GRADE)(arrayExp[i]["grade"].AsInt - 1))] = new MBDataExp(arrayExp[i]["exp"]);
			}
		}
		JSONArray arrayCard = dataNode["card"].AsArray;
		if (arrayCard == null)
		{
			return;
		}
		for (int i = 0; i < arrayCard.Count; i++)
		{
			JSONNode node = arrayCard[i];
			MBCard card = new MBCard();
			card.m_nId = node["id"].AsInt;
			card.m_nNationCode = node["nation"].AsInt;
			card.m_objNation = MBNationData.GetNationData(card.m_nNationCode);
			card.m_eStartGrade = (MB_CARD_GRADE)(node["grade"].AsInt - 1);
			card.m_eGrade = card.m_eStartGrade;
			card.m_eMaxGrade = (node["max_grade"] != null) ? (MB_CARD_GRADE)(node["max_grade"].AsInt - 1) : card.m_eStartGrade;
			card.m_nExpType = node["exp_type"].AsInt;
			card.m_nLvMax = GetExpData(card.m_nExpType, card.m_eStartGrade).m_nMaxLv;
			card.m_dDefaultPrice = node["price"].AsInt;
			card.m_isMaterial = node["material"].AsInt == 1;
			card.m_nBuildingType = node["building_type"].AsInt;
			card.m_nCardType = node["card_type"].AsInt;
			card.m_imgType = (FM_IMG_TYPE)node["img_type"].AsInt;
			card.m_descriptionID = node["description_id"].AsInt;
			card.m_strImg = node["img"].Value;
			JSONNode text;
			if (dicText.TryGetValue(card.m_nId, out text))
			{
				card.m_strName = text["name"].Value;
				card.m_strInfo = text["info"].Value;
			}
			_listCard.Add(card);
			s_dicCard[card.m_nId] = card;
		}
		UpdateOpenGradeMax();
	}

	/// <summary>
	/// Opens or closes one card (the server's on/off list); closed cards are not drawn by
	/// GetRandomCard.
	/// </summary>
	public static void SetCardOpen(int nId, bool bOpen)
	{
		if (s_dicIsOpen == null)
		{
			s_dicIsOpen = new Dictionary<int, bool>();
		}
		s_dicIsOpen[nId] = bOpen;
		UpdateOpenGradeMax();
	}

	/// <summary>
	/// A card not named by the server's list counts as open.
	/// </summary>
	public static bool IsOpen(int nId)
	{
		bool bOpen;
		if (s_dicIsOpen != null && s_dicIsOpen.TryGetValue(nId, out bOpen))
		{
			return bOpen;
		}
		return true;
	}

	private static void UpdateOpenGradeMax()
	{
		if (_listCard == null)
		{
			return;
		}
		MB_CARD_GRADE max = MB_CARD_GRADE.LV_1;
		foreach (MBCard card in _listCard)
		{
			if (IsOpen(card.m_nId) && card.m_eMaxGrade + 1 > max)
			{
				max = card.m_eMaxGrade + 1;
			}
		}
		s_OpenGradeMax = max;
	}

	public static MBCard GetCardById(int nId)
	{
		if (s_listCard.Count == 0)
		{
			return null;
		}
		MBCard card;
		s_dicCard.TryGetValue(nId, out card);
		return card;
	}

	/// <summary>
	/// A random open card that starts at the grade; bMaterial chooses material cards or
	/// buildings; a nation other than NULL keeps that nation's cards and cards of no nation.
	/// Null when none fits.
	/// </summary>
	public static MBCard GetRandomCard(MB_CARD_GRADE grade, bool bMaterial, MB_NATION nation)
	{
		List<MBCard> list = new List<MBCard>();
		foreach (MBCard card in s_listCard)
		{
			if (card.m_eStartGrade != grade || card.m_isMaterial != bMaterial || !IsOpen(card.m_nId))
			{
				continue;
			}
			if (nation != MB_NATION.NULL && card.m_nNationCode != (int)nation && card.m_nNationCode != (int)MB_NATION.NULL)
			{
				continue;
			}
			list.Add(card);
		}
		if (list.Count == 0)
		{
			return null;
		}
		return list[Random.Range(0, list.Count)];
	}

	private static int ExpKey(int expType, MB_CARD_GRADE grade)
	{
		return expType * 100 + (int)grade;
	}

	/// <summary>
	/// The exp table of an exp type at a grade. A pair missing from the data gets a table of 10
	/// levels growing with the grade.
	/// </summary>
	public static MBDataExp GetExpData(int expType, MB_CARD_GRADE grade)
	{
		MBDataExp data;
		if (!s_dicExp.TryGetValue(ExpKey(expType, grade), out data))
		{
			data = new MBDataExp();
			int step = 100 * ((int)grade + 1);
			for (int level = 0; level < 10; level++)
			{
				data.m_listExp.Add(step * level * (level + 1) / 2);
			}
			data.m_nMaxLv = data.m_listExp.Count;
			s_dicExp[ExpKey(expType, grade)] = data;
		}
		return data;
	}

	public MBDataExp GetExpData()
	{
		return GetExpData(m_nExpType, m_eStartGrade);
	}

	public MBDataExp GetExpMaxData()
	{
		return GetExpData(m_nExpType, m_eMaxGrade);
	}

	/// <summary>
	/// The price that a grade and a level add to a card's base price.
	/// </summary>
	public static double GetLevelGardeValue(MB_CARD_GRADE grade, int level)
	{
		if (grade < MB_CARD_GRADE.LV_1)
		{
			grade = MB_CARD_GRADE.LV_1;
		}
		return GRADE_VALUE * (int)grade + LEVEL_VALUE * ((int)grade + 1) * level;
	}

	/// <summary>
	/// The price of this card built on a base price at a grade and level. A colour-less image
	/// (FM_IMG_TYPE.colorNotUse) does not change it.
	/// </summary>
	public double GetPrice(double basePrice, int grade, int level, FM_IMG_TYPE imgType)
	{
		return basePrice + GetLevelGardeValue((MB_CARD_GRADE)grade, level);
	}

	/// <summary>
	/// 0 for a building, 1 for a landmark.
	/// </summary>
	public int GetCardType()
	{
		return m_nCardType;
	}

	/// <summary>
	/// The image name of the card for a player's colour (1 to 4).
	/// </summary>
	public string GetCardImgType(int playerIndex)
	{
		return m_strImg + "_" + playerIndex;
	}
}

using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The design data of one character (a "friend"): name, model, thumbnail, grade, nation, exp table
/// and stats per level. The characters come from the data table "characterlist" (bundle Data) with
/// their names and texts from "Character@kor" (bundle TextAssets); the server's FuncCharacterConfig
/// (LoadData_characterlist) opens and closes them and may change their grade. The table is loaded
/// by LoadData or, if nobody did, the first time it is read.
/// </summary>
public class MBCharacterData
{
	private static List<MBCharacterData> _listCharacter;

	private static Dictionary<int, MBCharacterData> s_dicCharacter = new Dictionary<int, MBCharacterData>();

	private static List<MB_STAT> _listUseSkillIdx = new List<MB_STAT>();

	// Stat orders for the profile view by "type*100+grade".
	private static Dictionary<int, List<MB_STAT>> s_dicSortList = new Dictionary<int, List<MB_STAT>>();

	public int m_nId;

	public int m_nParent;

	public int m_nType;

	public string m_strName = string.Empty;

	public string m_strCharText = string.Empty;

	public string m_strModel = string.Empty;

	public string m_strThumbFile = string.Empty;

	public MB_CARD_GRADE m_eGrade;

	public MB_NATION m_eNation;

	public byte m_nMaxLV;

	public float m_fCharScale;

	public int m_allyType;

	public int m_nCollectionSort;

	public int m_nCollectionUse;

	public int m_nCharBg;

	public bool m_isOpen = true;

	// Stat value at level 0 and its growth per level, indexed by MB_STAT.
	public List<int> m_listStatBase = new List<int>();

	public List<int> m_listStatGrowth = new List<int>();

	private MBDataExp m_dataExp = new MBDataExp();

	public static List<MBCharacterData> s_listCharacter
	{
		get
		{
			CheckLoaded();
			return _listCharacter ?? new List<MBCharacterData>();
		}
	}

	/// <summary>
	/// The stats that a character can have, in the order the screens list them.
	/// </summary>
	public static List<MB_STAT> s_listUseSkillIdx
	{
		get
		{
			CheckLoaded();
			return _listUseSkillIdx;
		}
	}

	public int gradeInt
	{
		get
		{
			return (int)m_eGrade + 1;
		}
	}

	public string gradeString
	{
		get
		{
			return gradeInt.ToString();
		}
	}

	private static void CheckLoaded()
	{
		if (_listCharacter == null)
		{
			// A table that cannot be read yet (its bundle not ready) is read again next time.
			JSONNode basicNode = MBCommonData.JsonParseBundle(MBResConst.data, "characterlist");
			if (basicNode == null)
			{
				return;
			}
			LoadData(MBCommonData.JsonParseBundle(MBResConst.textassets, "Character@kor"), basicNode);
		}
	}

	/// <summary>
	/// Reads the character table: textNode {"character":[{id, name, text}]}, basicNode
	/// {"use_stat":[MB_STAT...], "sort":[{type, grade, stat:[...]}], "character":[{id, parent,
	/// type, model, thumb, grade (1 = LV_1), nation, max_lv, exp:[...], scale, ally_type,
	/// collection_sort, collection_use, char_bg, stat_base:[...], stat_growth:[...]}]}.
	/// </summary>
	public static void LoadData(JSONNode textNode, JSONNode basicNode)
	{
		_listCharacter = new List<MBCharacterData>();
		s_dicCharacter.Clear();
		_listUseSkillIdx.Clear();
		s_dicSortList.Clear();
		if (basicNode == null)
		{
			return;
		}
		Dictionary<int, JSONNode> dicText = new Dictionary<int, JSONNode>();
		JSONArray arrayText = (textNode != null) ? textNode["character"].AsArray : null;
		if (arrayText != null)
		{
			for (int i = 0; i < arrayText.Count; i++)
			{
				dicText[arrayText[i]["id"].AsInt] = arrayText[i];
			}
		}
		JSONArray arrayUse = basicNode["use_stat"].AsArray;
		if (arrayUse != null)
		{
			for (int i = 0; i < arrayUse.Count; i++)
			{
				_listUseSkillIdx.Add((MB_STAT)arrayUse[i].AsInt);
			}
		}
		JSONArray arraySort = basicNode["sort"].AsArray;
		if (arraySort != null)
		{
			for (int i = 0; i < arraySort.Count; i++)
			{
				List<MB_STAT> list = new List<MB_STAT>();
				JSONArray stats = arraySort[i]["stat"].AsArray;
				for (int j = 0; stats != null && j < stats.Count; j++)
				{
					list.Add((MB_STAT)stats[j].AsInt);
				}
				s_dicSortList[arraySort[i]["type"].AsInt * 100 + arraySort[i]["grade"].AsInt] = list;
			}
		}
		JSONArray arrayChar = basicNode["character"].AsArray;
		if (arrayChar == null)
		{
			return;
		}
		for (int i = 0; i < arrayChar.Count; i++)
		{
			JSONNode node = arrayChar[i];
			MBCharacterData data = new MBCharacterData();
			data.m_nId = node["id"].AsInt;
			data.m_nParent = node["parent"].AsInt;
			data.m_nType = node["type"].AsInt;
			data.m_strModel = node["model"].Value;
			data.m_strThumbFile = node["thumb"].Value;
			data.m_eGrade = (MB_CARD_GRADE)(node["grade"].AsInt - 1);
			data.m_eNation = (MB_NATION)node["nation"].AsInt;
			data.m_dataExp = new MBDataExp(node["exp"]);
			data.m_nMaxLV = (byte)data.m_dataExp.m_nMaxLv;
			data.m_fCharScale = node["scale"].AsFloat;
			data.m_allyType = node["ally_type"].AsInt;
			data.m_nCollectionSort = node["collection_sort"].AsInt;
			data.m_nCollectionUse = node["collection_use"].AsInt;
			data.m_nCharBg = node["char_bg"].AsInt;
			JSONArray statBase = node["stat_base"].AsArray;
			JSONArray statGrowth = node["stat_growth"].AsArray;
			for (int j = 0; j < (int)MB_STAT.MAX; j++)
			{
				data.m_listStatBase.Add((statBase != null && j < statBase.Count) ? statBase[j].AsInt : 0);
				data.m_listStatGrowth.Add((statGrowth != null && j < statGrowth.Count) ? statGrowth[j].AsInt : 0);
			}
			JSONNode text;
			if (dicText.TryGetValue(data.m_nId, out text))
			{
				data.m_strName = text["name"].Value;
				data.m_strCharText = text["text"].Value;
			}
			_listCharacter.Add(data);
			s_dicCharacter[data.m_nId] = data;
		}
	}

	/// <summary>
	/// The server's character config: {"character_list":[{id, grade, open}]} opens or closes the
	/// characters (open == 1) and sets their grade.
	/// </summary>
	public static void LoadData_characterlist(JSONNode node)
	{
		CheckLoaded();
		JSONArray array = (node != null) ? node["character_list"].AsArray : null;
		if (array == null)
		{
			return;
		}
		for (int i = 0; i < array.Count; i++)
		{
			MBCharacterData data = GetCharById(array[i]["id"].AsInt);
			if (data == null)
			{
				continue;
			}
			data.m_isOpen = array[i]["open"].AsInt == 1;
			if (array[i]["grade"] != null)
			{
				data.m_eGrade = (MB_CARD_GRADE)(array[i]["grade"].AsInt - 1);
			}
		}
	}

	public static MBCharacterData GetCharById(int nId)
	{
		CheckLoaded();
		MBCharacterData data;
		s_dicCharacter.TryGetValue(nId, out data);
		return data;
	}

	/// <summary>
	/// The first character of the table (the fallback model).
	/// </summary>
	public static MBCharacterData GetDefaultChar()
	{
		List<MBCharacterData> list = s_listCharacter;
		return (list.Count > 0) ? list[0] : null;
	}

	/// <summary>
	/// A random open character of the grade; null when none.
	/// </summary>
	public static MBCharacterData GetRandomChar(MB_CARD_GRADE grade)
	{
		List<MBCharacterData> list = s_listCharacter.FindAll((MBCharacterData data) => data.m_isOpen && data.m_eGrade == grade);
		if (list.Count == 0)
		{
			return null;
		}
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// The order in which the profile lists the stats of a character type at a grade (1 = LV_1);
	/// s_listUseSkillIdx when the table has none for it.
	/// </summary>
	public static List<MB_STAT> GetSortList(int type, int grade)
	{
		CheckLoaded();
		List<MB_STAT> list;
		if (s_dicSortList.TryGetValue(type * 100 + grade, out list))
		{
			return new List<MB_STAT>(list);
		}
		return new List<MB_STAT>(_listUseSkillIdx);
	}

	public MBDataExp GetLVData()
	{
		return m_dataExp;
	}
}

using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One nation of the board: its name, flag sprite and line group. The table is read from the data
/// file "nationlist" (bundle Data) the first time it is needed; a nation missing from the file
/// gets its enum name and no group.
/// </summary>
public class MBNationData
{
	public MB_NATION m_eNation;

	public MB_NATION_GROUP m_eGroup = MB_NATION_GROUP.NONE;

	public string m_strName;

	public string m_strSpriteName;

	private static Dictionary<MB_NATION, MBNationData> s_dicNation;

	public string GetSpriteName()
	{
		return m_strSpriteName;
	}

	/// <summary>
	/// Fills the table from a JSON array of {code, name, group, sprite}.
	/// </summary>
	public static void LoadData(JSONNode node)
	{
		s_dicNation = new Dictionary<MB_NATION, MBNationData>();
		JSONArray array = (node != null) ? node["nation"].AsArray : null;
		if (array == null)
		{
			return;
		}
		for (int i = 0; i < array.Count; i++)
		{
			MBNationData data = new MBNationData();
			data.m_eNation = (MB_NATION)array[i]["code"].AsInt;
			data.m_strName = array[i]["name"].Value;
			data.m_eGroup = (MB_NATION_GROUP)array[i]["group"].AsInt;
			data.m_strSpriteName = array[i]["sprite"].Value;
			s_dicNation[data.m_eNation] = data;
		}
	}

	private static void CheckLoaded()
	{
		if (s_dicNation == null)
		{
			// A table that cannot be read yet (its bundle not ready) is read again next time.
			JSONNode node = MBCommonData.JsonParseBundle(MBResConst.data, "nationlist");
			if (node != null)
			{
				LoadData(node);
			}
		}
	}

	/// <summary>
	/// Null for NULL, MAX, ALL and codes outside the enum.
	/// </summary>
	public static MBNationData GetNationData(MB_NATION eNation)
	{
		if (eNation <= MB_NATION.NULL || eNation >= MB_NATION.MAX)
		{
			return null;
		}
		CheckLoaded();
		MBNationData data;
		if (s_dicNation == null || !s_dicNation.TryGetValue(eNation, out data))
		{
			data = new MBNationData();
			data.m_eNation = eNation;
			data.m_strName = eNation.ToString().Replace('_', ' ');
			data.m_strSpriteName = eNation.ToString().ToLowerInvariant();
			if (s_dicNation != null)
			{
				s_dicNation.Add(eNation, data);
			}
		}
		return data;
	}

	public static MBNationData GetNationData(int nNation)
	{
		return GetNationData((MB_NATION)nNation);
	}

	/// <summary>
	/// Empty for a code with no nation.
	/// </summary>
	public static string GetNationSpriteName(MB_NATION eNation)
	{
		MBNationData data = GetNationData(eNation);
		return (data != null) ? data.m_strSpriteName : string.Empty;
	}

	public static string GetNationName(MB_NATION eNation)
	{
		MBNationData data = GetNationData(eNation);
		return (data != null) ? data.m_strName : string.Empty;
	}
}

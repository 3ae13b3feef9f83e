using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The language table (text asset "Language"): each MB_LANGUAGE value with the suffix of its text
/// assets, e.g. "kor" for UIText@kor.
/// </summary>
public static class MBLanguage
{
	private static Dictionary<MB_LANGUAGE, string> s_dicCode = new Dictionary<MB_LANGUAGE, string>();

	public static void LoadData(JSONNode node)
	{
		s_dicCode.Clear();
		JSONArray rows = node["language"].AsArray;
		for (int i = 0; i < rows.Count; i++)
		{
			s_dicCode[(MB_LANGUAGE)rows[i]["id"].AsInt] = rows[i]["code"].Value;
		}
	}

	public static string GetCode(MB_LANGUAGE eLanguage)
	{
		string code;
		return s_dicCode.TryGetValue(eLanguage, out code) ? code : null;
	}
}

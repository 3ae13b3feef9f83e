using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The name and description of a character stat, from the data table "statlist" (bundle Data):
/// {"stat":[{stat, name, info}]}.
/// </summary>
public class MBStatData
{
	private static Dictionary<MB_STAT, MBStatData> s_dicStat;

	public MB_STAT eStat;

	public string name = string.Empty;

	public string info = string.Empty;

	/// <summary>
	/// The stat's texts; a stat missing from the table gets its enum name.
	/// </summary>
	public static MBStatData GetStatData(MB_STAT eStat)
	{
		if (s_dicStat == null)
		{
			s_dicStat = new Dictionary<MB_STAT, MBStatData>();
			JSONNode table = MBCommonData.JsonParseBundle(MBResConst.data, "statlist");
			JSONArray array = (table != null) ? table["stat"].AsArray : null;
			for (int i = 0; array != null && i < array.Count; i++)
			{
				MBStatData data = new MBStatData();
				data.eStat = (MB_STAT)array[i]["stat"].AsInt;
				data.name = array[i]["name"].Value;
				data.info = array[i]["info"].Value;
				s_dicStat[data.eStat] = data;
			}
		}
		MBStatData stat;
		if (!s_dicStat.TryGetValue(eStat, out stat))
		{
			stat = new MBStatData();
			stat.eStat = eStat;
			stat.name = eStat.ToString();
			s_dicStat[eStat] = stat;
		}
		return stat;
	}
}

using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The design data of one character (friends) mission, from the data table "friendsmission"
/// (bundle Data): line, title and descriptions, how the description is filled, target count,
/// reward, icon and the screen it links to.
/// </summary>
public class FMFriendsMissionData
{
	/// <summary>
	/// How the description is filled: with the target count, or with the character's nation and
	/// the count.
	/// </summary>
	public enum DescType
	{
		DESC_NORMAL = 0,
		DESC_NATION = 1,
	}

	private static Dictionary<int, FMFriendsMissionData> s_dicData;

	public int m_nID;

	public int m_nLine;

	public string m_strTitle = string.Empty;

	public string m_strDesc = string.Empty;

	public string m_strSimpleDesc = string.Empty;

	public int m_nDescType;

	public int m_nMaxCount;

	public int m_nRewardType;

	public double m_nRewardAmount;

	public int m_nImg;

	public int m_nLink;

	/// <summary>
	/// The mission of that id from the table {"mission":[{id, line, title, desc, simple_desc,
	/// desc_type, max_count, reward_type, reward_amount, img, link}]}; a mission missing from it
	/// gets a plain entry with a target of 1.
	/// </summary>
	public static FMFriendsMissionData GetDataById(int nId)
	{
		if (s_dicData == null)
		{
			s_dicData = new Dictionary<int, FMFriendsMissionData>();
			JSONNode table = MBCommonData.JsonParseBundle(MBResConst.data, "friendsmission");
			JSONArray array = (table != null) ? table["mission"].AsArray : null;
			for (int i = 0; array != null && i < array.Count; i++)
			{
				FMFriendsMissionData data = new FMFriendsMissionData();
				JSONNode node = array[i];
				data.m_nID = node["id"].AsInt;
				data.m_nLine = node["line"].AsInt;
				data.m_strTitle = node["title"].Value;
				data.m_strDesc = node["desc"].Value;
				data.m_strSimpleDesc = node["simple_desc"].Value;
				data.m_nDescType = node["desc_type"].AsInt;
				data.m_nMaxCount = node["max_count"].AsInt;
				data.m_nRewardType = node["reward_type"].AsInt;
				data.m_nRewardAmount = node["reward_amount"].AsDouble;
				data.m_nImg = node["img"].AsInt;
				data.m_nLink = node["link"].AsInt;
				s_dicData[data.m_nID] = data;
			}
		}
		FMFriendsMissionData found;
		if (!s_dicData.TryGetValue(nId, out found))
		{
			found = new FMFriendsMissionData();
			found.m_nID = nId;
			found.m_strTitle = nId.ToString();
			found.m_strDesc = "{0}";
			found.m_strSimpleDesc = "{0}";
			found.m_nMaxCount = 1;
			s_dicData[nId] = found;
		}
		return found;
	}
}

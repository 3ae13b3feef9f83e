using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The loading screen tips; serverLoadingTips holds the ones the version check reply sends.
/// </summary>
public class MBLoadingTipDataList
{
	public static MBLoadingTipDataList serverLoadingTips = new MBLoadingTipDataList();

	public List<string> m_listTip = new List<string>();

	/// <summary>
	/// Replaces the tips with the reply's "loading_tip_list" (strings) when it has one.
	/// </summary>
	public void LoadData(JSONNode node)
	{
		if (node == null || node["loading_tip_list"] == null)
		{
			return;
		}
		JSONArray array = node["loading_tip_list"].AsArray;
		m_listTip.Clear();
		for (int i = 0; i < array.Count; i++)
		{
			m_listTip.Add(array[i].Value);
		}
	}
}

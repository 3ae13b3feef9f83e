using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The words a nickname or chat may not contain, from the data table "slang" (bundle Data):
/// {"slang":["..."]}.
/// </summary>
public class MBSlangData
{
	private static MBSlangData s_instance;

	public List<string> l_Slang = new List<string>();

	public static MBSlangData Instance()
	{
		if (s_instance == null)
		{
			s_instance = new MBSlangData();
			JSONNode table = MBCommonData.JsonParseBundle(MBResConst.data, "slang");
			JSONArray array = (table != null) ? table["slang"].AsArray : null;
			for (int i = 0; array != null && i < array.Count; i++)
			{
				s_instance.l_Slang.Add(array[i].Value);
			}
		}
		return s_instance;
	}
}

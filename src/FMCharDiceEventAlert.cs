using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The title and subtitle of a character-and-dice event notice, from the data table
/// "chardiceeventalert" (bundle Data): {"alert":[{text_id, title, sub_title}]}.
/// </summary>
public class FMCharDiceEventAlert
{
	private static Dictionary<int, FMCharDiceEventAlert> s_dicAlert;

	public string Title = string.Empty;

	public string SubTitle = string.Empty;

	/// <summary>
	/// The notice texts of that id; null when the table has none.
	/// </summary>
	public static FMCharDiceEventAlert Get(int nTextId)
	{
		if (s_dicAlert == null)
		{
			s_dicAlert = new Dictionary<int, FMCharDiceEventAlert>();
			JSONNode table = MBCommonData.JsonParseBundle(MBResConst.data, "chardiceeventalert");
			JSONArray array = (table != null) ? table["alert"].AsArray : null;
			for (int i = 0; array != null && i < array.Count; i++)
			{
				FMCharDiceEventAlert alert = new FMCharDiceEventAlert();
				alert.Title = array[i]["title"].Value;
				alert.SubTitle = array[i]["sub_title"].Value;
				s_dicAlert[array[i]["text_id"].AsInt] = alert;
			}
		}
		FMCharDiceEventAlert found;
		s_dicAlert.TryGetValue(nTextId, out found);
		return found;
	}
}

using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The chat emoticons of all characters, from the data table "emoticonlist" (bundle Data):
/// {"emoticon":[{idx, char_idx, balloon_type, ani, text, use}]}.
/// </summary>
public static class MBEmoticonData
{
	private static List<MbEmoData> _listEmoData;

	public static List<MbEmoData> l_EmoData
	{
		get
		{
			if (_listEmoData == null)
			{
				_listEmoData = new List<MbEmoData>();
				JSONNode table = MBCommonData.JsonParseBundle(MBResConst.data, "emoticonlist");
				JSONArray array = (table != null) ? table["emoticon"].AsArray : null;
				for (int i = 0; array != null && i < array.Count; i++)
				{
					MbEmoData data = new MbEmoData();
					data.m_EmoticonIdx = array[i]["idx"].AsInt;
					data.m_charIdx = array[i]["char_idx"].AsInt;
					data.m_balloonType = array[i]["balloon_type"].AsInt;
					data.m_aniName = array[i]["ani"].Value;
					data.m_text = array[i]["text"].Value;
					data.m_bUse = array[i]["use"].AsInt == 1;
					_listEmoData.Add(data);
				}
			}
			return _listEmoData;
		}
	}
}

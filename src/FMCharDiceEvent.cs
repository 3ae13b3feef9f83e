using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// A character-and-dice event: using this character with this dice gives stat buffs and shows an
/// event popup once. Read from the data table "chardiceevent" (bundle Data): {"event":[{char_id,
/// dice_id, popup, text_id, buff:[{stat, value}]}]}; without the table there is no event.
/// </summary>
public class FMCharDiceEvent
{
	private static List<FMCharDiceEvent> s_listEvent;

	public int CharID;

	public int DiceID;

	public string PopUpName = string.Empty;

	public int TextID;

	public List<KeyValuePair<int, int>> CharBuff = new List<KeyValuePair<int, int>>();

	private static List<FMCharDiceEvent> GetList()
	{
		if (s_listEvent == null)
		{
			s_listEvent = new List<FMCharDiceEvent>();
			JSONNode table = MBCommonData.JsonParseBundle(MBResConst.data, "chardiceevent");
			JSONArray array = (table != null) ? table["event"].AsArray : null;
			for (int i = 0; array != null && i < array.Count; i++)
			{
				FMCharDiceEvent data = new FMCharDiceEvent();
				data.CharID = array[i]["char_id"].AsInt;
				data.DiceID = array[i]["dice_id"].AsInt;
				data.PopUpName = array[i]["popup"].Value;
				data.TextID = array[i]["text_id"].AsInt;
				JSONArray buffs = array[i]["buff"].AsArray;
				for (int j = 0; buffs != null && j < buffs.Count; j++)
				{
					data.CharBuff.Add(new KeyValuePair<int, int>(buffs[j]["stat"].AsInt, buffs[j]["value"].AsInt));
				}
				s_listEvent.Add(data);
			}
		}
		return s_listEvent;
	}

	/// <summary>
	/// The event of the character with the dice; null when none.
	/// </summary>
	public static FMCharDiceEvent GetEventInfo(int nCharId, int nDiceId)
	{
		return GetList().Find((FMCharDiceEvent data) => data.CharID == nCharId && data.DiceID == nDiceId);
	}

	/// <summary>
	/// The first event of the character that has an alert text.
	/// </summary>
	public static FMCharDiceEvent GetEventInfoByCharIDPassTextIDZero(int nCharId)
	{
		return GetList().Find((FMCharDiceEvent data) => data.CharID == nCharId && data.TextID != 0);
	}

	private static string GetOpenKey(int nCharId, int nDiceId)
	{
		return MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, string.Format("CharDiceEventOpen_{0}_{1}", nCharId, nDiceId));
	}

	/// <summary>
	/// Whether the event popup of the pair was already shown.
	/// </summary>
	public static bool IsOpenPopup(int nCharId, int nDiceId)
	{
		return PlayerPrefs.GetInt(GetOpenKey(nCharId, nDiceId), 0) == 1;
	}

	/// <summary>
	/// Records that the popup of the character and dice in use was shown.
	/// </summary>
	public static void SaveOpenPopup()
	{
		MBUserInfo user = MBUserInfo.Instance;
		if (user.usingCharacter == null || user.usingDice == null)
		{
			return;
		}
		PlayerPrefs.SetInt(GetOpenKey(user.usingCharacter.m_nId, user.usingDice.m_dataId), 1);
	}
}

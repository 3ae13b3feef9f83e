using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The design data of one dice: name, thumbnail, animation, top level and its price in the store.
/// Names and art come from the data table "dicelist" (bundle Data); the server's FuncDiceConfig
/// (LoadData_dicelist) gives the dice on offer, open or not, with their price.
/// </summary>
public class MBDiceData
{
	private static Dictionary<int, JSONNode> s_dicTable;

	private static List<MBDiceData> _listDice;

	public int m_nId;

	public string m_strName = string.Empty;

	public string m_strThumbFile = string.Empty;

	public string m_strAniFileReady = string.Empty;

	public int m_nMaxLv = 10;

	public bool m_isOpen = true;

	public MB_SHOP_TYPE_PRICE m_ePriceType;

	public int m_nPrice;

	/// <summary>
	/// The dice in store order; before the server's config arrives, every dice of the table.
	/// </summary>
	public static List<MBDiceData> s_listDice
	{
		get
		{
			if (_listDice == null)
			{
				List<MBDiceData> list = new List<MBDiceData>();
				foreach (KeyValuePair<int, JSONNode> pair in GetTable())
				{
					list.Add(Create(pair.Key));
				}
				if (s_dicTable == null)
				{
					return list;
				}
				_listDice = list;
			}
			return _listDice;
		}
	}

	private static Dictionary<int, JSONNode> GetTable()
	{
		if (s_dicTable == null)
		{
			// A table that cannot be read yet (its bundle not ready) is read again next time.
			JSONNode node = MBCommonData.JsonParseBundle(MBResConst.data, "dicelist");
			if (node == null)
			{
				return new Dictionary<int, JSONNode>();
			}
			s_dicTable = new Dictionary<int, JSONNode>();
			JSONArray array = node["dice"].AsArray;
			for (int i = 0; array != null && i < array.Count; i++)
			{
				s_dicTable[array[i]["id"].AsInt] = array[i];
			}
		}
		return s_dicTable;
	}

	/// <summary>
	/// A dice with its table entry: {id, name, thumb, ani_ready, max_lv}.
	/// </summary>
	private static MBDiceData Create(int nId)
	{
		MBDiceData data = new MBDiceData();
		data.m_nId = nId;
		JSONNode node;
		if (GetTable().TryGetValue(nId, out node))
		{
			data.m_strName = node["name"].Value;
			data.m_strThumbFile = node["thumb"].Value;
			data.m_strAniFileReady = node["ani_ready"].Value;
			if (node["max_lv"] != null)
			{
				data.m_nMaxLv = node["max_lv"].AsInt;
			}
		}
		return data;
	}

	/// <summary>
	/// The server's dice config: {"dice_list":[{id, open, price_type, price}]} replaces the list.
	/// </summary>
	public static void LoadData_dicelist(JSONNode node)
	{
		JSONArray array = (node != null) ? node["dice_list"].AsArray : null;
		if (array == null)
		{
			return;
		}
		List<MBDiceData> list = new List<MBDiceData>();
		for (int i = 0; i < array.Count; i++)
		{
			MBDiceData data = Create(array[i]["id"].AsInt);
			data.m_isOpen = array[i]["open"].AsInt == 1;
			data.m_ePriceType = (MB_SHOP_TYPE_PRICE)array[i]["price_type"].AsInt;
			data.m_nPrice = array[i]["price"].AsInt;
			list.Add(data);
		}
		_listDice = list;
	}

	public static MBDiceData GetDiceById(int nId)
	{
		return s_listDice.Find((MBDiceData data) => data.m_nId == nId);
	}

	/// <summary>
	/// Whether the dice level-up sale (the friends level-up day event) is on.
	/// </summary>
	public static bool IsEventLvupSaleDice()
	{
		return FMDayEvent.IsAvalibleFriendsLvUpEvent();
	}
}

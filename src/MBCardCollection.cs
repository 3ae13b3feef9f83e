using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A building card collection of the card book: the cards that complete it and its reward. The
/// collections come from the data table "cardcollection" (bundle Data): {"collection":[{id,
/// cards:[card ids], item_type, amount}]}.
/// </summary>
public class MBCardCollection
{
	private static List<MBCardCollection> _listCollection;

	public int m_nDataId;

	public List<int> m_listCardId = new List<int>();

	public MBRewardInfo m_reward = new MBRewardInfo();

	public static List<MBCardCollection> s_listCollection
	{
		get
		{
			if (_listCollection == null)
			{
				_listCollection = new List<MBCardCollection>();
				JSONNode table = MBCommonData.JsonParseBundle(MBResConst.data, "cardcollection");
				JSONArray array = (table != null) ? table["collection"].AsArray : null;
				for (int i = 0; array != null && i < array.Count; i++)
				{
					MBCardCollection collection = new MBCardCollection();
					collection.m_nDataId = array[i]["id"].AsInt;
					JSONArray cards = array[i]["cards"].AsArray;
					for (int j = 0; cards != null && j < cards.Count; j++)
					{
						collection.m_listCardId.Add(cards[j].AsInt);
					}
					collection.m_reward.itemType = (MB_SHOP_TYPE_ITEM)array[i]["item_type"].AsInt;
					collection.m_reward.amount = array[i]["amount"].AsDouble;
					_listCollection.Add(collection);
				}
			}
			return _listCollection;
		}
	}
}

using SimpleJSON;

/// <summary>
/// How often the player bought a limited store item (a shop's "user_history"): item id, count and
/// last purchase time (unix seconds).
/// </summary>
public class FMPackageItemHistory
{
	public int nID;

	public int nBuyCnt;

	public long lAddTime;

	/// <summary>
	/// Reads {item_id, buy_cnt, add_time}.
	/// </summary>
	public FMPackageItemHistory(JSONNode node)
	{
		nID = node["item_id"].AsInt;
		nBuyCnt = node["buy_cnt"].AsInt;
		lAddTime = node["add_time"].AsLong;
	}
}

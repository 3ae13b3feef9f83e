using SimpleJSON;

/// <summary>
/// One reward: item type, amount and detail (the card or item id it names), with whether the
/// server gave it. The statics give rewards to the player.
/// </summary>
public class MBRewardInfo
{
	public MB_SHOP_TYPE_ITEM itemType;

	public double amount;

	public string detail = string.Empty;

	public bool rewardResult;

	public int send_reward_mail;

	// The building card that a building-card reward gives (its "reward_detail_2").
	private MBInfoCard m_buildingCard;

	/// <summary>
	/// Adds a reward to the player's money, diamonds, friend points, energy, tickets or trophies.
	/// </summary>
	public static void Reward(MB_SHOP_TYPE_ITEM itemType, string detail, int amount)
	{
		if (itemType == MB_SHOP_TYPE_ITEM.ENERGY)
		{
			MBUserInfo.Instance.EnergyAdd(amount);
			return;
		}
		MBUserInfo.Instance.SetAmount(itemType, amount);
	}

	/// <summary>
	/// Gives each reward of an array of {item_type (or reward_type), item_amount (or
	/// reward_amount), detail}.
	/// </summary>
	public static void RewardArray(JSONArray array)
	{
		if (array == null)
		{
			return;
		}
		for (int i = 0; i < array.Count; i++)
		{
			JSONNode node = array[i];
			MB_SHOP_TYPE_ITEM type = (MB_SHOP_TYPE_ITEM)((node["item_type"] != null) ? node["item_type"].AsInt : node["reward_type"].AsInt);
			int value = (node["item_amount"] != null) ? node["item_amount"].AsInt : node["reward_amount"].AsInt;
			Reward(type, node["detail"].Value, value);
		}
	}

	/// <summary>
	/// Rewards that "receive all" takes: money, diamonds, friend points, energy and tickets (cards
	/// and packs are opened one by one).
	/// </summary>
	public static bool CanRecieveAll(MB_SHOP_TYPE_ITEM itemType)
	{
		switch (itemType)
		{
		case MB_SHOP_TYPE_ITEM.GOLD:
		case MB_SHOP_TYPE_ITEM.DIAMOND:
		case MB_SHOP_TYPE_ITEM.FRIENDPOINT:
		case MB_SHOP_TYPE_ITEM.TICKET:
		case MB_SHOP_TYPE_ITEM.ENERGY:
		case MB_SHOP_TYPE_ITEM.INGAME_MONEY:
		case MB_SHOP_TYPE_ITEM.EVENT_MONEY:
		case MB_SHOP_TYPE_ITEM.CHALLENGE_TICKET:
		case MB_SHOP_TYPE_ITEM.TROPHY:
			return true;
		}
		return false;
	}

	/// <summary>
	/// The reward's name for logs and texts.
	/// </summary>
	public string RewardName()
	{
		switch (itemType)
		{
		case MB_SHOP_TYPE_ITEM.GOLD:
			return MBText.reward_gold_name;
		case MB_SHOP_TYPE_ITEM.DIAMOND:
			return MBText.reward_diamond_name;
		case MB_SHOP_TYPE_ITEM.ENERGY:
			return MBText.reward_energy_name;
		}
		return itemType.ToString();
	}

	/// <summary>
	/// Keeps the building card object of a building-card reward.
	/// </summary>
	public void SetBuildingData(JSONNode node)
	{
		if (node == null || node.Count == 0)
		{
			m_buildingCard = null;
			return;
		}
		m_buildingCard = new MBInfoCard(node);
	}
}

using System.Collections.Generic;

/// <summary>
/// The money-restore offers for a player who went broke: the item ids on offer, their store items
/// and the channel where the player last went broke.
/// </summary>
public class AllInCareItem
{
	public List<int> available_item_list = new List<int>();

	public List<MBShopItem> list_shop_item = new List<MBShopItem>();

	public int lasted_bankrup_channel;
}

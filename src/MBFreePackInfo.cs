/// <summary>
/// A free card pack of the store: how many the player has of the most he can hold, when the next
/// one comes (unix seconds), its pack kind and the price of buying one more.
/// </summary>
public class MBFreePackInfo
{
	public int id;

	public int userCount;

	public int maxCount;

	public long nextAddtime;

	public MB_SHOP_TYPE_ITEM shopType;

	public MB_SHOP_TYPE_PRICE eTypePrice;

	public int nPrice;
}

/// <summary>
/// A store product of the shop lists (MBGlobal.mDicInAppProductInfo, keyed by product id): the
/// shop item it sells, the shop it is in, and its price as the game server gives it.
/// </summary>
public class FMInAppProductInfo
{
	public int					nItemID;
	public MB_SHOP_POSITION		eShopPosition;
	public string				strProductID;
	public string				strCurrency;
	public double				dPrice;

	public FMInAppProductInfo(int itemId, MB_SHOP_POSITION shopPosition, string productId, string currency, double price)
	{
		nItemID = itemId;
		eShopPosition = shopPosition;
		strProductID = productId;
		strCurrency = currency;
		dPrice = price;
	}
}

using SimpleJSON;

/// <summary>
/// A special package offer of the player (user info "package_info"): id, whether bought, image,
/// repeat and open kind, expiry (unix seconds) and price.
/// </summary>
public class MBPackageInfo
{
	public int id;

	public bool available;

	public JSONNode img;

	public int is_repeat;

	public int open_type;

	public long expire_time;

	public MB_SHOP_TYPE_PRICE price_type;

	public int price;
}

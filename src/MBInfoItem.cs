/// <summary>
/// One item in the player's inventory (user info "inven_item_list").
/// </summary>
public class MBInfoItem
{
	public int nID;
}

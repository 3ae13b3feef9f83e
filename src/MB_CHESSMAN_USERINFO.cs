/// <summary>
/// The user-info panel seats, as MB_CHESSMAN orders 0-3.
/// </summary>
public enum MB_CHESSMAN_USERINFO
{
	NULL = -1,
	ORDER_0 = 0,
	ORDER_1,
	ORDER_2,
	ORDER_3,
}

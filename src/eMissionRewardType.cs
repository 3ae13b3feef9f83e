/// <summary>
/// The in-game mission reward kinds as the server sends them (nRewardType).
/// </summary>
public enum eMissionRewardType
{
	CASH = 1,
	LAND,
	NOTOLL,
	RESET_CARD,
}

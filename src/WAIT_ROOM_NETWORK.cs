/// <summary>
/// Kinds of network update for the waiting room, numbered 0 through 10.
/// </summary>
public enum WAIT_ROOM_NETWORK
{
	eNone = 0,
	ePurchaseItem = 1,
	eUserInfo = 2,
	eStatChange = 3,
	eSeatState = 4,
	eMaxPlayer = 5,
	eChangeTeam = 6,
	eCheckStart = 7,
	eInviteFriend = 8,
	eCancelInvite = 9,
	eRepurchase = 10,
}

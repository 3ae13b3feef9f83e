/// <summary>
/// Waiting-character UI: an action enum (none or loading) and a seat state enum.
/// </summary>
public enum WAIT_CHAR_UI_ACTION
{
	eNone = 0,
	eLoading = 1,
}

public enum WAIT_CHAR_UI_STATE
{
	eNone = 0,
	eClose = 1,
	eNotUse = 2,
	eOpen = 3,
	eSeatDown = 4,
	eMatching = 5,
	eInviteSelecting = 6,
	eInviteWaiting = 7,
}

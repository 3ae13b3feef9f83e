/// <summary>
/// Item button states: closed, open, already owned, or not enough money.
/// </summary>
public enum WAIT_ROOM_ITEM_BTN_STATE
{
	eClose = 0,
	eOpen = 1,
	eGotit = 2,
	eNoMoney = 3,
}

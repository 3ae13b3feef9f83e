/// <summary>
/// Room levels 0 through 7, each member equal to the number in its name.
/// </summary>
public enum eROOM_LEVEL
{
	ROOM_LEVEL_0 = 0,
	ROOM_LEVEL_1 = 1,
	ROOM_LEVEL_2 = 2,
	ROOM_LEVEL_3 = 3,
	ROOM_LEVEL_4 = 4,
	ROOM_LEVEL_5 = 5,
	ROOM_LEVEL_6 = 6,
	ROOM_LEVEL_7 = 7,
}

/// <summary>
/// The room server's tcp_type: 1 the user's last game is still running, 3 no room.
/// </summary>
public enum MB_SERVER_INFO_RESULT
{
	FAIL = 0,
	EXISTLASTROOM = 1,
	ROOM_NO = 3,
}

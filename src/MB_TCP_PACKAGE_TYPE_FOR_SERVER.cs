/// <summary>
/// The package kind byte (byte 2) of a package message to the server.
/// </summary>
public enum MB_TCP_PACKAGE_TYPE_FOR_SERVER
{
	PACKAGE_GAME_STATE_CHANGE = 1,
	PACKAGE_CHATTING_ONOFF = 2,
}

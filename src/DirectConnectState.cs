/// <summary>
/// 0 (the unset value) is not connected.
/// </summary>
public enum DirectConnectState
{
	COMPLETE_CONNECT = 1,
	WAITING_JOIN_ROOM,
	COMPLETE_JOIN_ROOM,
}

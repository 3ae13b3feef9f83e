/// <summary>
/// The room-server status of a join answer; reconnect means the user's game is still in progress.
/// </summary>
public enum rs_status
{
	rs_status_reconnect = 1,
}

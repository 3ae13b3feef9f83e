/// <summary>
/// Request kinds whose send time is checked: Null is 0, then connect, join and exit.
/// </summary>
public enum SendTimeCheckType
{
	Null,
	Comm_Connect,
	Join_Room,
	Exit_Room,
}

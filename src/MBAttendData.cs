/// <summary>
/// The attendance reward kinds: the normal one and the VIP one.
/// </summary>
public class MBAttendData
{
	public enum DataType
	{
		Default = 0,
		VIP = 1,
	}
}

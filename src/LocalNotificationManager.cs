/// <summary>
/// The game's local notifications (e.g. "the fortune cookie is ready"): each kind is scheduled for a
/// time or cancelled, and the options clear them all or schedule them again. The phone shows nothing
/// here and nothing reads a schedule back, so the calls keep nothing.
/// </summary>
public static class LocalNotificationManager
{
	public enum eType
	{
		kCookie,
	}

	public enum eTimeType
	{
		kMinutes,
	}

	public class Notification
	{
		public bool			m_active = true;	// this kind may be scheduled
	}

	public static Notification m_cookieNoti = new Notification();

	public static void AddLocalNotification(eType type, eTimeType timeType, int nTime)
	{
	}

	public static void CancelLocalNotification(eType type)
	{
	}

	public static void ClearLocalNotification()
	{
	}

	public static void RevivalLocalNotification()
	{
	}
}

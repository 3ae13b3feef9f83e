/// <summary>
/// The game's local notifications (e.g. "the fortune cookie is ready"): each kind is scheduled on the
/// phone for a time (through the native plug-in, by the kind's number) or cancelled; the options clear
/// them all from the phone and schedule again those whose time has not come yet.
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
		public NativePluginManager.LocalPushInfo m_info;	// what is scheduled (null: nothing)
	}

	public static Notification m_cookieNoti = new Notification();

	/// <summary>
	/// Schedules the kind's notification nTime minutes from now (in place of one scheduled before).
	/// </summary>
	public static void AddLocalNotification(eType type, eTimeType timeType, int nTime)
	{
		NativePluginManager.LocalPushInfo info = new NativePluginManager.LocalPushInfo();
		info.msg = MBText.popup_cookie_info_text;
		info.when = MBUtil.UnixTimeNow() + nTime * 60L;
		m_cookieNoti.m_info = info;
		NativePluginManager.Instance.AddLocalNotification((int)type, info);
	}

	public static void CancelLocalNotification(eType type)
	{
		m_cookieNoti.m_info = null;
		NativePluginManager.Instance.CancelLocalNotification((int)type);
	}

	/// <summary>
	/// Takes every notification off the phone; what was scheduled is kept for RevivalLocalNotification.
	/// </summary>
	public static void ClearLocalNotification()
	{
		NativePluginManager.Instance.CancelLocalNotification((int)eType.kCookie);
	}

	/// <summary>
	/// Schedules again the kept notifications whose time has not come yet.
	/// </summary>
	public static void RevivalLocalNotification()
	{
		NativePluginManager.LocalPushInfo info = m_cookieNoti.m_info;
		if (m_cookieNoti.m_active && info != null && info.when > MBUtil.UnixTimeNow())
			NativePluginManager.Instance.AddLocalNotification((int)eType.kCookie, info);
	}
}

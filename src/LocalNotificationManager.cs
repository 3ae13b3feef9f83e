using System;
using System.Collections.Generic;

/// <summary>
/// The game's local notifications (e.g. "the fortune cookie is ready"): each kind is scheduled for a
/// time, cancelled, or all are cleared; RevivalLocalNotification schedules again the ones still in
/// the future after notifications were switched back on. The phone shows nothing here; the
/// schedule is kept (Scheduled) for whoever reads it.
/// </summary>
public static class LocalNotificationManager
{
	public enum eType
	{
		kCookie,
	}

	public enum eTimeType
	{
		kSeconds,
		kMinutes,
		kHours,
	}

	public class Notification
	{
		public eType		type;
		public bool			m_active = true;	// this kind may be scheduled
		public bool			m_bScheduled;
		public DateTime		m_fireTime;
	}

	public static Notification m_cookieNoti = new Notification { type = eType.kCookie };

	private static Notification Get(eType type)
	{
		switch (type)
		{
			case eType.kCookie:
			default:
				return m_cookieNoti;
		}
	}

	private static IEnumerable<Notification> All()
	{
		yield return m_cookieNoti;
	}

	public static List<Notification> Scheduled
	{
		get
		{
			List<Notification> list = new List<Notification>();
			foreach (Notification noti in All())
			{
				if (noti.m_bScheduled)
					list.Add(noti);
			}
			return list;
		}
	}

	public static void AddLocalNotification(eType type, eTimeType timeType, int nTime)
	{
		Notification noti = Get(type);
		if (!noti.m_active)
			return;

		TimeSpan delay;
		switch (timeType)
		{
			case eTimeType.kSeconds:	delay = TimeSpan.FromSeconds(nTime); break;
			case eTimeType.kHours:		delay = TimeSpan.FromHours(nTime); break;
			default:					delay = TimeSpan.FromMinutes(nTime); break;
		}

		noti.m_fireTime = DateTime.UtcNow + delay;
		noti.m_bScheduled = true;
	}

	public static void CancelLocalNotification(eType type)
	{
		Get(type).m_bScheduled = false;
	}

	// Unschedules every notification; the fire times are kept for RevivalLocalNotification.
	public static void ClearLocalNotification()
	{
		foreach (Notification noti in All())
			noti.m_bScheduled = false;
	}

	// Schedules again every notification whose time has not come yet.
	public static void RevivalLocalNotification()
	{
		DateTime now = DateTime.UtcNow;
		foreach (Notification noti in All())
		{
			if (noti.m_active && noti.m_fireTime > now)
				noti.m_bScheduled = true;
		}
	}
}

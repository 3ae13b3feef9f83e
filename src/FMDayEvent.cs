using System.Collections.Generic;

/// <summary>
/// A day event of the server (FuncDayEvent): its kind (the event id), unit type, value (a
/// multiplier or a percent), whether it is on and its start and end time (unix seconds). The
/// events received are kept by kind.
/// </summary>
public class FMDayEvent
{
	/// <summary>
	/// The event kinds, numbered as the server's event ids. The Event_FM_* names are the channel
	/// screen's names for the play-mode events.
	/// </summary>
	public enum DAY_EVENT_TYPE
	{
		EVENT_KON = 1,
		EVENT_EXP = 2,
		EVENT_FRI = 3,
		EVENT_TICKET = 4,
		EVENT_KON_SOLOPLAY_2 = 5,
		EVENT_KON_SOLOPLAY_3 = 6,
		EVENT_KON_TEAMPLAY_4 = 7,
		EVENT_KON_TEAMPLAY_COUPLE = 8,
		EVENT_EXP_SOLOPLAY_2 = 9,
		EVENT_EXP_SOLOPLAY_3 = 10,
		EVENT_EXP_TEAMPLAY_4 = 11,
		EVENT_EXP_TEAMPLAY_COUPLE = 12,
		EVENT_KON_SPEED_SOLOPLAY_2 = 13,
		EVENT_KON_SPEED_SOLOPLAY_3 = 14,
		EVENT_KON_SPEED_TEAMPLAY_4 = 15,
		EVENT_KON_SPEED_TEAMPLAY_COUPLE = 16,
		EVENT_EXP_SPEED_SOLOPLAY_2 = 17,
		EVENT_EXP_SPEED_SOLOPLAY_3 = 18,
		EVENT_EXP_SPEED_TEAMPLAY_4 = 19,
		EVENT_EXP_SPEED_TEAMPLAY_COUPLE = 20,
		EVENT_SHOP_NORMAL_BUILDING = 21,
		EVENT_SHOP_PREMIUM_BUILDING = 22,
		EVENT_SHOP_NORMAL_CHAR = 23,
		EVENT_SHOP_PREMIUM_CHAR = 24,
		EVENT_FRIENDS_LVUP = 25,
		EVENT_BD_SKILL_RESET = 26,
		Event_FM_NOR_KON_2 = EVENT_KON_SOLOPLAY_2,
		Event_FM_NOR_KON_3 = EVENT_KON_SOLOPLAY_3,
		Event_FM_NOR_KON_4 = EVENT_KON_TEAMPLAY_4,
		Event_FM_NOR_KON_4C = EVENT_KON_TEAMPLAY_COUPLE,
		Event_FM_NOR_EXP_2 = EVENT_EXP_SOLOPLAY_2,
		Event_FM_NOR_EXP_3 = EVENT_EXP_SOLOPLAY_3,
		Event_FM_NOR_EXP_4 = EVENT_EXP_TEAMPLAY_4,
		Event_FM_NOR_EXP_4C = EVENT_EXP_TEAMPLAY_COUPLE,
		Event_FM_SPEED_KON_2 = EVENT_KON_SPEED_SOLOPLAY_2,
		Event_FM_SPEED_KON_3 = EVENT_KON_SPEED_SOLOPLAY_3,
		Event_FM_SPEED_KON_4 = EVENT_KON_SPEED_TEAMPLAY_4,
		Event_FM_SPEED_KON_4C = EVENT_KON_SPEED_TEAMPLAY_COUPLE,
		Event_FM_SPEED_EXP_2 = EVENT_EXP_SPEED_SOLOPLAY_2,
		Event_FM_SPEED_EXP_3 = EVENT_EXP_SPEED_SOLOPLAY_3,
		Event_FM_SPEED_EXP_4 = EVENT_EXP_SPEED_TEAMPLAY_4,
		Event_FM_SPEED_EXP_4C = EVENT_EXP_SPEED_TEAMPLAY_COUPLE,
	}

	/// <summary>
	/// Which store sale is on: the gold ("con") one, the diamond ("ruby") one, or both.
	/// </summary>
	public enum FM_ShopEventType
	{
		None = 0,
		Con = 1,
		Ruby = 2,
		Both = 3,
	}

	private static Dictionary<DAY_EVENT_TYPE, FMDayEvent> s_dicDayEvent = new Dictionary<DAY_EVENT_TYPE, FMDayEvent>();

	public DAY_EVENT_TYPE m_eType;

	public int m_nUnitType;

	public int Value;

	public bool m_isAvaible;

	public double m_dStartDate;

	public double m_dEndDate;

	public FMDayEvent(int nId, int nUnitType, int nValue, bool isAvaible, double dStartDate, double dEndDate)
	{
		m_eType = (DAY_EVENT_TYPE)nId;
		m_nUnitType = nUnitType;
		Value = nValue;
		m_isAvaible = isAvaible;
		m_dStartDate = dStartDate;
		m_dEndDate = dEndDate;
	}

	/// <summary>
	/// Keeps the event, replacing one of the same kind.
	/// </summary>
	public static void AddDayEvent(FMDayEvent dayEvent)
	{
		s_dicDayEvent[dayEvent.m_eType] = dayEvent;
	}

	/// <summary>
	/// The event of that kind, or null when the server sent none.
	/// </summary>
	public static FMDayEvent GetDayEvent(DAY_EVENT_TYPE type)
	{
		FMDayEvent dayEvent;
		s_dicDayEvent.TryGetValue(type, out dayEvent);
		return dayEvent;
	}

	/// <summary>
	/// On, and now between its start and end.
	/// </summary>
	public bool IsAvaible()
	{
		double now = MBUtil.UnixTimeNow();
		return m_isAvaible && now >= m_dStartDate && now < m_dEndDate;
	}

	private static bool IsAvaible(DAY_EVENT_TYPE type)
	{
		FMDayEvent dayEvent = GetDayEvent(type);
		return dayEvent != null && dayEvent.IsAvaible();
	}

	public static bool IsAvalibleFriendsLvUpEvent()
	{
		return IsAvaible(DAY_EVENT_TYPE.EVENT_FRIENDS_LVUP);
	}

	public static bool isAvalibleNormalBuildingShop()
	{
		return IsAvaible(DAY_EVENT_TYPE.EVENT_SHOP_NORMAL_BUILDING);
	}

	public static bool isAvaliblePrimiumBuildingShop()
	{
		return IsAvaible(DAY_EVENT_TYPE.EVENT_SHOP_PREMIUM_BUILDING);
	}

	public static bool isAvalibleNormalCharShop()
	{
		return IsAvaible(DAY_EVENT_TYPE.EVENT_SHOP_NORMAL_CHAR);
	}

	public static bool isAvaliblePrimiumCharShop()
	{
		return IsAvaible(DAY_EVENT_TYPE.EVENT_SHOP_PREMIUM_CHAR);
	}

	/// <summary>
	/// The store sales on now: the normal (gold) packs, the premium (diamond) packs, or both.
	/// </summary>
	public static FM_ShopEventType IsAvaibleShopEvent()
	{
		bool con = isAvalibleNormalBuildingShop() || isAvalibleNormalCharShop();
		bool ruby = isAvaliblePrimiumBuildingShop() || isAvaliblePrimiumCharShop();
		if (con && ruby)
		{
			return FM_ShopEventType.Both;
		}
		if (con)
		{
			return FM_ShopEventType.Con;
		}
		if (ruby)
		{
			return FM_ShopEventType.Ruby;
		}
		return FM_ShopEventType.None;
	}
}

/// <summary>
/// Shows a menu's day-event marker while its day event is on.
/// </summary>
public static class MBDayEvent
{
	private static FMDayEvent.DAY_EVENT_TYPE GetEventType(MB_DAY_EVENT_ID eId)
	{
		switch (eId)
		{
		case MB_DAY_EVENT_ID.MENU_BD_SKILL_RESET:
			return FMDayEvent.DAY_EVENT_TYPE.EVENT_BD_SKILL_RESET;
		}
		return (FMDayEvent.DAY_EVENT_TYPE)0;
	}

	/// <summary>
	/// Shows the binder when the event is on and hides it otherwise.
	/// </summary>
	public static void UpdateBinder(MB_DAY_EVENT_ID eId, MBUIBinder binder)
	{
		if (binder == null)
		{
			return;
		}
		FMDayEvent dayEvent = FMDayEvent.GetDayEvent(GetEventType(eId));
		binder.gameObject.SetActive(dayEvent != null && dayEvent.IsAvaible());
	}
}

/// <summary>
/// Cast from the event-land byte of the land info.
/// </summary>
public enum FM_EVENTLAND_TYPE
{
	MainEventPlace = 0,
	SubEventPlace,
	MultyEventPlace,
}

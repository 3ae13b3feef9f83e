/// <summary>
/// Day event ids; MENU_BD_SKILL_RESET is 1, so 0 has no name.
/// </summary>
public enum MB_DAY_EVENT_ID
{
	MENU_BD_SKILL_RESET = 1,
}

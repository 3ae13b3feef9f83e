/// <summary>
/// MB_TAB_STYLE lists tab behaviours, and MB_SlotType picks normal or mini slots.
/// </summary>
public enum MB_TAB_STYLE
{
	MOVE = 0,
	BUTTON = 1,
	FIXED_BUTTON = 2,
}

public enum MB_SlotType
{
	NORMAL = 0,
	MINI = 1,
}

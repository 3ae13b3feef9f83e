/// <summary>
/// 0 (the unset value) is the normal dice button.
/// </summary>
public enum DICE_BUTTON_TYPE
{
	NUMBER_SELECT = 1,
}

/// <summary>
/// Common popup kinds; Null means none.
/// </summary>
public enum FM_COMMON_POPUPTYPE
{
	Null = 0,
	IngameResultLevelUp,
}

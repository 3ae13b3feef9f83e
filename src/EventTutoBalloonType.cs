/// <summary>
/// RightUp is 0, the default of an unset value; RightDown follows as 1.
/// </summary>
public enum EventTutoBalloonType
{
	RightUp = 0,
	RightDown,
}

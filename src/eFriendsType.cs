/// <summary>
/// Character kinds numbered 1 to 7, and MAX is 8, one past the last.
/// </summary>
public enum eFriendsType
{
	MUZI = 1,
	FRODO = 2,
	NEO = 3,
	TUBE = 4,
	APEACH = 5,
	JAYG = 6,
	RYAN = 7,
	MAX = 8,
}

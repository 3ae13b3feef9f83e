/// <summary>
/// Gender filter; ALL is zero.
/// </summary>
public enum GENDER_TYPE
{
	ALL = 0,
	MALE,
	FEMALE,
}

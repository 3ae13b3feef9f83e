/// <summary>
/// Layout directions: HORIZON is 0 and VERTICAL follows as 1.
/// </summary>
public enum MB_DIRECTION
{
	HORIZON = 0,
	VERTICAL,
}

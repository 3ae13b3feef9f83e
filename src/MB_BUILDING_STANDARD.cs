/// <summary>
/// Declares no members; any value, 0 by default, comes from a cast.
/// </summary>
public enum MB_BUILDING_STANDARD
{
}

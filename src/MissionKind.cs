/// <summary>
/// Mission categories: Null is 0, Daily 1, Week 2 and AchiveMent 3, set implicitly.
/// </summary>
public enum MissionKind
{
    Null = 0,
    Daily = 1,
    Week,
    AchiveMent,
}

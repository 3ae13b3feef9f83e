/// <summary>
/// There are no explicit values, so inserting a member shifts every later number.
/// </summary>
public enum MissionType
{
    Achivement,
    dailyMission,
    weeklyMission,
    friendMission,  //친구 미션
    diceMission,    //주사위 
}

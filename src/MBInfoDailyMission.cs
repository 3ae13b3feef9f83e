using SimpleJSON;

/// <summary>
/// A daily mission of the player (FuncDailyMissionList).
/// </summary>
public class MBInfoDailyMission : MBInfoMission
{
	public MBInfoDailyMission(JSONNode node) : base(node)
	{
	}
}

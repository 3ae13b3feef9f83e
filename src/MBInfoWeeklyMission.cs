using SimpleJSON;

/// <summary>
/// A weekly mission of the player (FuncWeekMissionList).
/// </summary>
public class MBInfoWeeklyMission : MBInfoMission
{
	public MBInfoWeeklyMission(JSONNode node) : base(node)
	{
	}
}

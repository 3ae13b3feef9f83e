using SimpleJSON;

/// <summary>
/// An achievement of the player (FuncAchieveList).
/// </summary>
public class MBInfoAchievement : MBInfoMission
{
	public MBInfoAchievement(JSONNode node) : base(node)
	{
	}
}

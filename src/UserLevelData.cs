using System.Collections.Generic;

/// <summary>
/// One row of the user level table: the total exp at which the level starts, the rewards given on
/// reaching it (item type, amount) and its money bonus in percent.
/// </summary>
public class UserLevelData
{
	public int exp;

	public List<KeyValuePair<int, int>> rewardDic = new List<KeyValuePair<int, int>>();

	public int bg;
}

using SimpleJSON;

/// <summary>
/// A monthly store item the player bought (the monthly shop's "user_history"); nothing reads its
/// values yet.
/// </summary>
public class FMMonthlyItemHistory
{
	public FMMonthlyItemHistory(JSONNode node)
	{
	}
}

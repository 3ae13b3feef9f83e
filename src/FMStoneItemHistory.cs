using SimpleJSON;

/// <summary>
/// A nation-skill store item the player bought (the nation item shop's "user_history"); nothing
/// reads its values yet.
/// </summary>
public class FMStoneItemHistory
{
	public FMStoneItemHistory(JSONNode node)
	{
	}
}

using SimpleJSON;

/// <summary>
/// One nation skill (nation item) of the player: inventory idx, skill id, level, exp and grade,
/// the nation deck and place it is set in, its activation percent and the "new" mark.
/// </summary>
public class FMNationSkillServerData
{
	public int my_nation_item_idx;

	public int id;

	public int level;

	public int exp;

	public int grade;

	public int deck_nation_code;

	public int deck_order_seq;

	public int skill_active_pct;

	public bool isNew;

	public FMNationSkillServerData()
	{
	}

	/// <summary>
	/// Reads {my_nation_item_idx, id, level, exp, grade, deck_nation_code, skill_active_pct,
	/// deck_order_seq}.
	/// </summary>
	public FMNationSkillServerData(JSONNode node)
	{
		my_nation_item_idx = node["my_nation_item_idx"].AsInt;
		id = node["id"].AsInt;
		level = node["level"].AsInt;
		exp = node["exp"].AsInt;
		grade = node["grade"].AsInt;
		deck_nation_code = node["deck_nation_code"].AsInt;
		skill_active_pct = node["skill_active_pct"].AsInt;
		deck_order_seq = node["deck_order_seq"].AsInt;
	}
}

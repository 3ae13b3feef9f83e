using SimpleJSON;

/// <summary>
/// The design data of one nation skill (FuncNationItemDesignData "nation_item"): id, names and
/// descriptions, type, the variety that picks its activation table, icon, top level, grades and
/// deck limit.
/// </summary>
public class FMNationSkillDesignData
{
	public int id;

	public string name;

	public string description;

	public string description_2;

	public string description_6;

	public int skill_type;

	public string skill_type_name;

	public int skill_variety;

	public int img_num;

	public int max_level;

	public int start_grade;

	public int max_grade;

	public int deck_limit;

	public int is_open;

	/// <summary>
	/// Reads {id, name, description, description_2, description_6, skill_type, skill_type_name,
	/// skill_variety, img_num, max_level, start_grade, max_grade, deck_limit, is_open}.
	/// </summary>
	public FMNationSkillDesignData(JSONNode node)
	{
		id = node["id"].AsInt;
		name = node["name"].Value;
		description = node["description"].Value;
		description_2 = node["description_2"].Value;
		description_6 = (node["description_6"] != null) ? node["description_6"].Value : "0";
		skill_type = node["skill_type"].AsInt;
		skill_type_name = node["skill_type_name"].Value;
		skill_variety = node["skill_variety"].AsInt;
		img_num = node["img_num"].AsInt;
		max_level = node["max_level"].AsInt;
		start_grade = node["start_grade"].AsInt;
		max_grade = node["max_grade"].AsInt;
		deck_limit = node["deck_limit"].AsInt;
		is_open = (node["is_open"] != null) ? node["is_open"].AsInt : 1;
	}
}

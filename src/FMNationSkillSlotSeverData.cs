using SimpleJSON;

/// <summary>
/// One nation-skill slot of a nation deck: nation, place, whether it is open and active, the
/// mission that opens it, its name and counts, and the skill set in it.
/// </summary>
public class FMNationSkillSlotSeverData
{
	public int nation_code;

	public int mission_id;

	public int is_open;

	public JSONNode name;

	public int max_count;

	public int user_cnt;

	public int my_nation_item_idx;

	public int order_seq;

	public int is_active;
}

using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A building card skill: name, description and icon, from the data table "skilllist" (bundle
/// Data): {"skill":[{id, name, info, img}]}.
/// </summary>
public class MBSkillData
{
	private static Dictionary<int, MBSkillData> s_dicSkill;

	public int nID;

	public string strName = string.Empty;

	public string strInfo = string.Empty;

	public string strImg = string.Empty;

	/// <summary>
	/// The skill of that id; one missing from the table gets its id as name and "skill_{id}" as
	/// icon.
	/// </summary>
	public static MBSkillData GetBuildingSkillByID(int nId)
	{
		if (s_dicSkill == null)
		{
			s_dicSkill = new Dictionary<int, MBSkillData>();
			JSONNode table = MBCommonData.JsonParseBundle(MBResConst.data, "skilllist");
			JSONArray array = (table != null) ? table["skill"].AsArray : null;
			for (int i = 0; array != null && i < array.Count; i++)
			{
				MBSkillData data = new MBSkillData();
				data.nID = array[i]["id"].AsInt;
				data.strName = array[i]["name"].Value;
				data.strInfo = array[i]["info"].Value;
				data.strImg = array[i]["img"].Value;
				s_dicSkill[data.nID] = data;
			}
		}
		MBSkillData skill;
		if (!s_dicSkill.TryGetValue(nId, out skill))
		{
			skill = new MBSkillData();
			skill.nID = nId;
			skill.strName = nId.ToString();
			skill.strImg = "skill_" + nId;
			s_dicSkill[nId] = skill;
		}
		return skill;
	}
}

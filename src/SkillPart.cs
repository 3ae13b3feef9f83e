/// <summary>
/// Skill parts numbered from 1, and Max is 3, one past the last part.
/// </summary>
public enum SkillPart
{
	SkillBase = 1,
	SkillNoneFree = 2,
	Max = 3,
}

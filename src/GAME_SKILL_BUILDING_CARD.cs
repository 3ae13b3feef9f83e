/// <summary>
/// Building-card skills as sent in the room echo (0 is no skill).
/// </summary>
public enum GAME_SKILL_BUILDING_CARD
{
	BDSKILL_BUILDCHANGE = 1,
	BDSKILL_BLACKOUT,
	BDSKILL_DEFENCE,
	BDSKILL_WALL,
	BDSKILL_TEAM_PLUS_ROLL_DICE,
}

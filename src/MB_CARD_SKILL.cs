/// <summary>
/// Building-card skill ids 1-15 (sprites skill_1..skill_15); 0 is no skill.
/// </summary>
public enum MB_CARD_SKILL
{
	DICE_CONTROL = 1,
}

/// <summary>
/// Situations that trigger in-game AI chat lines.
/// </summary>
public enum FM_INGAME_AICHAT_STATE
{
	NoOwnerBuy = 0,
	OtherLandArrival,
	BonusCard,
	LandAndMulty,
}

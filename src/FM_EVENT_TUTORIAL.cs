/// <summary>
/// Event tutorial steps, in order; Max equals the step count, three.
/// </summary>
public enum FM_EVENT_TUTORIAL
{
	BonusCard = 0,
	Mission,
	ResultPopup,
	Max,
}

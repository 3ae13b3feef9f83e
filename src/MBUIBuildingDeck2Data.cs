/// <summary>
/// What the building deck tab keeps per nation deck (by nation code); nothing is stored in it yet.
/// </summary>
public class MBUIBuildingDeck2Data
{
}

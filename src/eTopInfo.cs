/// <summary>
/// Top info items numbered 0 to 5, and kMax is 6, the item count.
/// </summary>
public enum eTopInfo
{
	kLevel = 0,
	kGold = 1,
	kDiamond = 2,
	kBuild = 3,
	kMoney = 4,
	kClose = 5,
	kMax = 6,
}

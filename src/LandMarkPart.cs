/// <summary>
/// Landmark screen sections; LandMarkBase is zero.
/// </summary>
public enum LandMarkPart
{
	LandMarkBase = 0,
	LandMarkHave,
	LandMarkNoHave,
	LandMarkMore,
	LandMarkShop,
}

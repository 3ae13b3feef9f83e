/// <summary>
/// Sprite names of the item and package icons by icon id.
/// </summary>
public static class FMPackageIconData
{
	public static string GetIconSpriteNameById(int nIconId)
	{
		return "icon_item_" + nIconId;
	}

	public static string GetEffectSpriteNameById(int nIconId)
	{
		return "effect_item_" + nIconId;
	}
}

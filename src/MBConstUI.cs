/*
 * Shared read-only colours for UI labels. Color32 values are converted to Color when assigned. The
 * max-level gradient is the same pair of colours for character, building and dice labels, so
 * changing the look of one kind means changing its own two fields.
 */
using UnityEngine;

/// <summary>
/// Colours of shared UI labels: level labels (normal and max level gradient) and red gold prices.
/// </summary>
public static class MBConstUI
{
	public static readonly Color GoldRedTextColor							= new Color32(0xFF, 0x4A, 0x3D, 0xFF);
	public static readonly Color GoldRedTextColor_Outline					= new Color32(0x5A, 0x0E, 0x08, 0xFF);

	public static readonly Color characterLevelLabel_color					= Color.white;
	public static readonly Color characterMaxLevelLabel_gradientTop			= new Color32(0xFF, 0xF6, 0x9E, 0xFF);
	public static readonly Color characterMaxLevelLabel_gradientBottom		= new Color32(0xFF, 0xB4, 0x1E, 0xFF);

	public static readonly Color buildingLevelLabel_color					= Color.white;
	public static readonly Color buildingMaxLevelLabel_gradientTop			= new Color32(0xFF, 0xF6, 0x9E, 0xFF);
	public static readonly Color buildingMaxLevelLabel_gradientBottom		= new Color32(0xFF, 0xB4, 0x1E, 0xFF);

	public static readonly Color diceLevelLabel_color						= Color.white;
	public static readonly Color diceMaxLevelLabel_gradientTop				= new Color32(0xFF, 0xF6, 0x9E, 0xFF);
	public static readonly Color diceMaxLevelLabel_gradientBottom			= new Color32(0xFF, 0xB4, 0x1E, 0xFF);
}

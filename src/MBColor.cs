using UnityEngine;

/// <summary>
/// Colours shared by the board.
/// </summary>
public static class MBColor
{
	private static readonly Color s_landNameDim = new Color(0.6f, 0.6f, 0.6f, 1f);

	/// <summary>
	/// Colour of a land's name label: white, or dimmed while the opened land has not been landed
	/// on yet.
	/// </summary>
	public static Color LandName(MBLand land, bool bDim)
	{
		return bDim ? s_landNameDim : Color.white;
	}
}

/*
 * Picks a card frame's sprite names and colours for a card grade from arrays set in the inspector.
 * Every public getter passes its own array to the shared Pick helper. Pick turns the grade into an
 * index counted from LV_1 and clamps it to that array, so arrays of any length work.
 */
using UnityEngine;

/// <summary>
/// Per-grade look of a card frame (sprite names and colours), set on the card prefab. Grades run
/// LV_1 .. LV_10; a grade outside that range uses the nearest end.
/// </summary>
public class CardColor : MonoBehaviour
{
	public string[]		m_mainFrameNames		= { "card_frame_01", "card_frame_02", "card_frame_03", "card_frame_04", "card_frame_05",
												    "card_frame_06", "card_frame_07", "card_frame_08", "card_frame_09", "card_frame_10" };
	public string[]		m_medalNames			= { "card_medal_01", "card_medal_02", "card_medal_03", "card_medal_04", "card_medal_05",
												    "card_medal_06", "card_medal_07", "card_medal_08", "card_medal_09", "card_medal_10" };
	/// <summary>
	/// These colour arrays hold one entry each by default, so the clamp in Pick gives every grade
	/// that same colour until more entries are added in the inspector.
	/// </summary>
	public Color[]		m_pattenColors			= { Color.white };
	public Color32[]	m_frameCornerColors		= { new Color32(0xFF, 0xFF, 0xFF, 0xFF) };
	public Color32[]	m_priceBGColors			= { new Color32(0x33, 0x33, 0x33, 0xFF) };
	public Color[]		m_gradeShadowColors		= { Color.black };

	public string GetMainFrameNameByGrade(MB_CARD_GRADE grade)			{ return Pick(m_mainFrameNames, grade); }
	public string GetMedalNameByGrade(MB_CARD_GRADE grade)				{ return Pick(m_medalNames, grade); }
	public Color GetPattenColor(MB_CARD_GRADE grade)					{ return Pick(m_pattenColors, grade); }
	public Color32 GetFrameCornerColorByGrade(MB_CARD_GRADE grade)		{ return Pick(m_frameCornerColors, grade); }
	public Color32 GetPriceBGColorByGrade(MB_CARD_GRADE grade)			{ return Pick(m_priceBGColors, grade); }
	public Color GetGradeShadowColorByGrade(MB_CARD_GRADE grade)		{ return Pick(m_gradeShadowColors, grade); }

	/// <summary>
	/// Subtracting LV_1 makes the index zero-based. LV_3 gives index 2, which is "card_frame_03" in
	/// the default names. With a one-element array, every grade clamps to index 0.
	/// </summary>
	private static T Pick<T>(T[] values, MB_CARD_GRADE grade)
	{
		// A null or empty array returns default(T): null for strings, and all-zero for colours.
		if (values == null || values.Length == 0)
			return default(T);

		int idx = (int)grade - (int)MB_CARD_GRADE.LV_1;
		return values[Mathf.Clamp(idx, 0, values.Length - 1)];
	}
}

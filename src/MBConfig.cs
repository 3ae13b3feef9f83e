using System;
using UnityEngine;

/// <summary>
/// Tuning values set on the "Config" object of the main frame (the main frame reaches it as
/// MBMainFrame.Config, and the game through MBGlobal.config).
/// </summary>
public class MBConfig : MonoBehaviour
{
	public ConfigBuilding configBuilding = new ConfigBuilding();

	/// <summary>
	/// Building-card level-up effect and grade label colours.
	/// </summary>
	[Serializable]
	public class ConfigBuilding
	{
		public float levelUpEffect_durationLevelupScroll	= 0.5f;
		public float levelUpEffect_delayTweenScalePrice		= 0.1f;
		public float levelUpEffect_durationTweenScalePrice	= 0.2f;
		public float levelUpEffect_toScaleTweenScalePrice	= 1.3f;
		public float levelUpEffect_delayFinished			= 0.3f;

		public AnimationCurve animationCurveLevelUp						= AnimationCurve.Linear(0f, 0f, 1f, 1f);
		public AnimationCurve animationCurveScalePriceLevelUpComplete	= AnimationCurve.Linear(0f, 0f, 1f, 1f);

		// Shaders for the nation image of a building card whose nation matches the deck or not.
		public Shader shaderNationMatched;
		public Shader shaderNationUnmatched;

		// Grade label colours, indexed by MB_CARD_GRADE; a grade past the end uses the last one.
		public Color[] colorGradeText					= new Color[] { Color.white };
		public Color[] colorGradeTextShadow				= new Color[] { Color.black };
		public Color[] colorGradeTextUnmatched			= new Color[] { Color.gray };
		public Color[] colorGradeTextShadowUnmatched	= new Color[] { Color.black };

		public Color GetColorGradeText(MB_CARD_GRADE grade)					{ return Pick(colorGradeText, grade); }
		public Color GetColorGradeTextShadow(MB_CARD_GRADE grade)			{ return Pick(colorGradeTextShadow, grade); }
		public Color GetColorGradeTextUnmatched(MB_CARD_GRADE grade)		{ return Pick(colorGradeTextUnmatched, grade); }
		public Color GetColorGradeTextShadowUnmatched(MB_CARD_GRADE grade)	{ return Pick(colorGradeTextShadowUnmatched, grade); }

		private static Color Pick(Color[] colors, MB_CARD_GRADE grade)
		{
			if (colors == null || colors.Length == 0)
				return Color.white;

			int idx = Mathf.Clamp((int)grade, 0, colors.Length - 1);
			return colors[idx];
		}
	}
}

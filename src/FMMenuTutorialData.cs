using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu tutorial's step (the server's "tutorial" value, kept in PlayerPrefs too) and the
/// land-mark, character and skill tutorial flags (shown once; kept in PlayerPrefs).
/// </summary>
public class FMMenuTutorialData
{
	const string STEP_KEY = "MenuTutorialStep";
	const string LANDMARK_KEY = "LandMarkTuto_";
	const string CHARACTER_KEY = "CharacterTuto_";
	const string SKILL_KEY = "SkillTuto_";

	static FMMenuTutorialData _instance;
	public static FMMenuTutorialData Instance()
	{
		if (_instance == null) _instance = new FMMenuTutorialData();
		return _instance;
	}

	FM_Main_Tuto_Step m_eStep = (FM_Main_Tuto_Step)PlayerPrefs.GetInt(STEP_KEY, (int)FM_Main_Tuto_Step.None);

	public FM_Main_Tuto_Step GetTutorialStep() { return m_eStep; }

	/// <summary>Keeps the step (bSend: the player reached it here; otherwise the server sent it).</summary>
	public void SaveToTuto(FM_Main_Tuto_Step eStep, bool bSend)
	{
		m_eStep = eStep;
		PlayerPrefs.SetInt(STEP_KEY, (int)eStep);
		PlayerPrefs.Save();
	}

	public bool GetLandMarkTutoState(LandMarkPart ePart) { return PlayerPrefs.GetInt(LANDMARK_KEY + (int)ePart, 0) == 1; }
	public bool GetLandMarkTutoState(CharacterPart ePart) { return PlayerPrefs.GetInt(CHARACTER_KEY + (int)ePart, 0) == 1; }
	public bool GetSkillTutoState(SkillPart ePart) { return PlayerPrefs.GetInt(SKILL_KEY + (int)ePart, 0) == 1; }

	/// <summary>Records a land-mark, character or skill tutorial part as shown.</summary>
	public void SetTutoState(Enum ePart)
	{
		string key = ePart is CharacterPart ? CHARACTER_KEY : ePart is SkillPart ? SKILL_KEY : LANDMARK_KEY;
		PlayerPrefs.SetInt(key + Convert.ToInt32(ePart), 1);
		PlayerPrefs.Save();
	}
}

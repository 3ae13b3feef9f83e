using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu tutorials' saved progress: one "finished" flag a tutorial, kept in PlayerPrefs.
/// </summary>
public static class MBMenuTutorialManager
{
	const string KEY = "MenuTutorialEnd_";
	const int COUNT = 32;

	public static bool[] tutorialEndList = new bool[COUNT];

	public static void LoadTutorialData()
	{
		for (int i = 0; i < COUNT; i++) tutorialEndList[i] = PlayerPrefs.GetInt(KEY + i, 0) == 1;
	}

	public static void ResetTutorialData()
	{
		for (int i = 0; i < COUNT; i++)
		{
			tutorialEndList[i] = false;
			PlayerPrefs.DeleteKey(KEY + i);
		}
		PlayerPrefs.Save();
	}

	/// <summary>The building skill-up tutorial on the skill list (nothing to show on this host).</summary>
	public static IEnumerator PlayBuildingSkillUp(MBUIBuildingCardSkillList from, MBUIBuildingCardSkillList to)
	{
		yield break;
	}
}

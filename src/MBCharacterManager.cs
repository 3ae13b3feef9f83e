using System.Collections.Generic;

/// <summary>
/// Picks the material characters for a character's level-up: free characters (not the one being
/// raised, not in the deck, not locked) of the chosen grades, fed until the top level is reached.
/// </summary>
public static class MBCharacterManager
{
	// The most materials one level-up takes.
	private const int LEVEL_UP_SLOT_MAX = 100;

	private static bool IsFreeMaterial(MBInfoCharacterData main, MBInfoCharacterData character)
	{
		return character != null
			&& character.m_i64InvenId != main.m_i64InvenId
			&& character.m_nDeck == 0
			&& character.m_isLockMaterial == 0
			&& !MBUserInfo.Instance.isUsingCharacter(character)
			&& character.GetCharacterData() != null;
	}

	/// <summary>
	/// How many characters could be fed to the main one.
	/// </summary>
	public static int GetLevelUpSubCount(MBInfoCharacterData main)
	{
		if (main == null || main.IsLevelMax)
		{
			return 0;
		}
		int count = 0;
		foreach (MBInfoCharacterData character in MBUserInfo.Instance.listCharacter)
		{
			if (IsFreeMaterial(main, character))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Whether one more material may be added: the main one is below its top level, the slots are
	/// not full and the materials so far do not already reach the top level.
	/// </summary>
	public static bool CanPickLevelUpSlot(MBInfoCharacterData main, List<MBInfoCharacterData> listSub, MBInfoCharacterData material, int maxSlotCount)
	{
		if (main == null || listSub == null || material == null)
		{
			return false;
		}
		if (main.IsLevelMax || listSub.Count >= maxSlotCount || !IsFreeMaterial(main, material))
		{
			return false;
		}
		MBInfoCharacterData expect = main.CreateExpectCharacter(MBInfoCharacterData.GetExpectAddExp(listSub));
		return !expect.IsLevelMax;
	}

	/// <summary>
	/// Free characters of the grades, lowest grade and level first, until they bring the main one
	/// to its top level. Null when the main one is at its top level.
	/// </summary>
	public static List<MBInfoCharacterData> GetAutoPickList(MBInfoCharacterData main, List<MB_CARD_GRADE> listGrade)
	{
		if (main == null || main.IsLevelMax || listGrade == null)
		{
			return null;
		}
		List<MBInfoCharacterData> candidates = new List<MBInfoCharacterData>();
		foreach (MBInfoCharacterData character in MBUserInfo.Instance.listCharacter)
		{
			if (IsFreeMaterial(main, character) && listGrade.Contains(character.GetCharacterData().m_eGrade))
			{
				candidates.Add(character);
			}
		}
		candidates.Sort((MBInfoCharacterData a, MBInfoCharacterData b) =>
		{
			int result = a.GetCharacterData().m_eGrade.CompareTo(b.GetCharacterData().m_eGrade);
			return (result != 0) ? result : a.m_nLevel.CompareTo(b.m_nLevel);
		});
		List<MBInfoCharacterData> picks = new List<MBInfoCharacterData>();
		foreach (MBInfoCharacterData character in candidates)
		{
			if (picks.Count >= LEVEL_UP_SLOT_MAX)
			{
				break;
			}
			picks.Add(character);
			if (main.CreateExpectCharacter(MBInfoCharacterData.GetExpectAddExp(picks)).IsLevelMax)
			{
				break;
			}
		}
		return picks;
	}
}

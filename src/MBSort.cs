/*
 * Comparison methods for List.Sort over character data, nation skill data and building cards, plus
 * SortCard, which sorts a card list in place by a sort type. Each comparer chains keys: a main
 * key, a second key, then the inventory id or item index as the last tie-break. The Descending
 * variants swap the arguments of the Ascending ones, so they reverse the tie-break too. The
 * character SortByGrade, SortByLevel and SortByStat multiply their result by a per-slot sign read
 * from the setting data.
 */
using System.Collections.Generic;

/// <summary>
/// Comparers for List.Sort. "Descending" puts the highest first; the "IgnoreReverse" ones do not
/// read the user's reverse setting. Ties fall back to the inventory id (order of getting), so the
/// order is stable between sorts.
/// </summary>
public static class MBSort
{
	// -------------------------------------------------
	// Characters
	// -------------------------------------------------
	private static int CharGrade(MBInfoCharacterData data)
	{
		// Characters without character data get -1, so they rank as if their grade were -1.
		MBCharacterData charData = data.GetCharacterData();
		return charData != null ? (int)charData.m_eGrade : -1;
	}

	private static int CharStat(MBInfoCharacterData data)
	{
		// The stat key is the sum of every entry of m_listStat, or 0 when the list is null.
		int sum = 0;
		if (data.m_listStat != null)
		{
			for (int i = 0; i < data.m_listStat.Count; ++i)
				sum += data.m_listStat[i];
		}
		return sum;
	}

	// Sort direction set by the character screen, per MB_DECK_SORT_TYPE (1: highest first).
	private static int CharReverse(int index)
	{
		MBSettingData setting = MBGlobal.Instance().SettingData;
		// Falls back to 1, which keeps the order, when the settings, the array or the slot is
		// missing. Any negative stored value flips the order; any other value keeps it.
		if (setting == null || setting.m_nCharacterDeckSortingReverse == null || index >= setting.m_nCharacterDeckSortingReverse.Length)
			return 1;
		return setting.m_nCharacterDeckSortingReverse[index] < 0 ? -1 : 1;
	}

	public static int SortByGradeAscending(MBInfoCharacterData a, MBInfoCharacterData b)
	{
		int result = CharGrade(a).CompareTo(CharGrade(b));
		if (result == 0) result = a.m_nLevel.CompareTo(b.m_nLevel);
		if (result == 0) result = a.m_i64InvenId.CompareTo(b.m_i64InvenId);
		return result;
	}

	public static int SortByGradeDescending(MBInfoCharacterData a, MBInfoCharacterData b)
	{
		// Swapping the arguments reverses every key, the inventory id included, so on equal grade
		// and level the larger inventory id comes first.
		return SortByGradeAscending(b, a);
	}

	public static int SortByGetTimeAscending(MBInfoCharacterData a, MBInfoCharacterData b)
	{
		return a.m_i64InvenId.CompareTo(b.m_i64InvenId);
	}

	public static int SortByGetTimeDescending(MBInfoCharacterData a, MBInfoCharacterData b)
	{
		return b.m_i64InvenId.CompareTo(a.m_i64InvenId);
	}

	public static int SortByGrade(MBInfoCharacterData a, MBInfoCharacterData b)
	{
		// Highest grade, then highest level, then larger inventory id first; a negative setting in
		// slot 0 turns the whole order around.
		return SortByGradeDescending(a, b) * CharReverse(0);
	}

	public static int SortByLevel(MBInfoCharacterData a, MBInfoCharacterData b)
	{
		// Level and grade are descending, but ties on both keep the smaller inventory id first;
		// slot 1 of the setting may flip all of it.
		int result = b.m_nLevel.CompareTo(a.m_nLevel);
		if (result == 0) result = CharGrade(b).CompareTo(CharGrade(a));
		if (result == 0) result = a.m_i64InvenId.CompareTo(b.m_i64InvenId);
		return result * CharReverse(1);
	}

	public static int SortByStat(MBInfoCharacterData a, MBInfoCharacterData b)
	{
		// Example: stats {3,4} (sum 7) sort before {5,1} (sum 6); slot 2 of the setting may flip
		// the order.
		int result = CharStat(b).CompareTo(CharStat(a));
		if (result == 0) result = CharGrade(b).CompareTo(CharGrade(a));
		if (result == 0) result = a.m_i64InvenId.CompareTo(b.m_i64InvenId);
		return result * CharReverse(2);
	}

	// -------------------------------------------------
	// Nation skills
	// -------------------------------------------------
	public static int SortByGradeAscending(FMNationSkillServerData a, FMNationSkillServerData b)
	{
		int result = a.grade.CompareTo(b.grade);
		if (result == 0) result = a.level.CompareTo(b.level);
		// my_nation_item_idx is the last key, so skills with equal grade and level sort by it.
		if (result == 0) result = a.my_nation_item_idx.CompareTo(b.my_nation_item_idx);
		return result;
	}

	public static int SortByGradeDescending(FMNationSkillServerData a, FMNationSkillServerData b)
	{
		return SortByGradeAscending(b, a);
	}

	public static int SortByLevelAscending(FMNationSkillServerData a, FMNationSkillServerData b)
	{
		int result = a.level.CompareTo(b.level);
		if (result == 0) result = a.grade.CompareTo(b.grade);
		if (result == 0) result = a.my_nation_item_idx.CompareTo(b.my_nation_item_idx);
		return result;
	}

	public static int SortByLevelDescending(FMNationSkillServerData a, FMNationSkillServerData b)
	{
		return SortByLevelAscending(b, a);
	}

	public static int SortByGetTimeAscending(FMNationSkillServerData a, FMNationSkillServerData b)
	{
		return a.my_nation_item_idx.CompareTo(b.my_nation_item_idx);
	}

	// -------------------------------------------------
	// Building cards
	// -------------------------------------------------
	public static int BuildingSortByGradeAsc(MBInfoCard a, MBInfoCard b)
	{
		int result = ((int)a.grade).CompareTo((int)b.grade);
		if (result == 0) result = a.m_nLevel.CompareTo(b.m_nLevel);
		if (result == 0) result = a.m_i64InvenId.CompareTo(b.m_i64InvenId);
		return result;
	}

	public static int BuildingSortByGradeDesc(MBInfoCard a, MBInfoCard b)
	{
		return BuildingSortByGradeAsc(b, a);
	}

	// Highest grade first, then highest level.
	public static int CardSortByGradeIngoreReverse(MBInfoCard a, MBInfoCard b)
	{
		// Same order as BuildingSortByGradeDesc: grade, level, then inventory id, all highest
		// first.
		return BuildingSortByGradeAsc(b, a);
	}

	// Highest price first.
	public static int CardSortByPriceIgnoreReverse(MBInfoCard a, MBInfoCard b)
	{
		int result = b.GetPriceValue().CompareTo(a.GetPriceValue());
		// On equal prices the smaller inventory id comes first.
		if (result == 0) result = a.m_i64InvenId.CompareTo(b.m_i64InvenId);
		return result;
	}

	// Highest price first; equal prices by grade, then level.
	public static int CardSortByPriceIgnoreReverseV2(MBInfoCard a, MBInfoCard b)
	{
		int result = b.GetPriceValue().CompareTo(a.GetPriceValue());
		// On equal prices the order is grade, then level, then inventory id, all highest first.
		if (result == 0) result = BuildingSortByGradeAsc(b, a);
		return result;
	}

	/// <summary>
	/// Sorts the building cards by the given kind, highest first when bDescending.
	/// </summary>
	public static void SortCard(MB_DECK_SORT_TYPE eType, ref List<MBInfoCard> list, bool bDescending)
	{
		if (list == null)
			return;

		// Every comparator below is already highest-first, so a sign of -1 reverses it wholly,
		// tie-breaks included.
		int sign = bDescending ? 1 : -1;

		switch (eType)
		{
			case MB_DECK_SORT_TYPE.LEVEL:
				list.Sort((a, b) =>
				{
					// Level is descending, then grade, level and inventory id are descending
					// through the swapped BuildingSortByGradeAsc.
					int result = b.m_nLevel.CompareTo(a.m_nLevel);
					if (result == 0) result = BuildingSortByGradeAsc(b, a);
					return result * sign;
				});
				break;

			case MB_DECK_SORT_TYPE.PASSAGE_PRICE:
				list.Sort((a, b) => CardSortByPriceIgnoreReverseV2(a, b) * sign);
				break;

			case MB_DECK_SORT_TYPE.GET_TIME:
				list.Sort((a, b) => b.m_i64InvenId.CompareTo(a.m_i64InvenId) * sign);
				break;

			default:
				// Any other type, grade included, sorts by grade, then level, then inventory id.
				list.Sort((a, b) => BuildingSortByGradeAsc(b, a) * sign);
				break;
		}
	}
}

/// <summary>
/// Stored as SettingData.m_nCharacterDeckSortingIdx; GRADE..GET_TIME index m_nCharacterDeckSortingReverse
/// 0..3.
/// </summary>
public enum MB_DECK_SORT_TYPE
{
	NULL = -1,
	GRADE = 0,
	LEVEL,
	PASSAGE_PRICE,
	GET_TIME,
}

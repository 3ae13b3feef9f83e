/*
 * Scene IDs whose values skip 1, 4, 9 and 13, so the numbers in the names aren't the values.
 */
using UnityEngine;

public enum MB_SCENE
{
	NULL = -1,
	_000_COMMON = 0,
	_002_TITLE = 2,
	_010_MAIN_MENU,
	_012_WAIT_ROOM = 5,
	_013_GAME,
	_014_CARD_VIEW,
	_016_CARD_INFO,
	_021_CARD_DECK = 10,
	_100_CHARACTER_MANAGE,
    _200_DICE_MANAGE,
	_401_STORE_CHARACTER = 14,
	_402_STORE_BUILDING,
	_403_STORE_ENERGY,
	_404_STORE_GOLD,
	_405_STORE_GEM,
	_500_MAILBOX,
	_510_INVITE_FRIENDS,
	_520_MISSION_TODAY,
	_530_SYSTEM_SETTING,
	_540_MISSION_FRIEND,
	_LOADING,							//로딩화면 할라고 한다
	_010_MAIN_MENU_RANKING,

	_017_RESULT,
    _300_NATION_SKILL_MANAGE,
    _030_COMPETITION,

    /// <summary>
    /// MAX is 29, above the 25 named scenes because of the gaps; MAX_COUNT equals it.
    /// </summary>
    MAX,
    MAX_COUNT = MAX,
}

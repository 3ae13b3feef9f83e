/*
 * Codes 1 to 17 after NULL 0; _010_MAIN_MENU is 2 here but 3 in MB_SCENE, so a cast between them
 * changes scene.
 */
using UnityEngine;

public enum MB_SCENE_SERVER
{
	NULL = 0,
	_002_TITLE,
	_010_MAIN_MENU,
	_021_CARD_DECK,
	_100_CHARACTER_MANAGE,
	_200_DICE_MANAGE,
	_400_STORE,
	_401_STORE_CHARACTER,
	_402_STORE_BUILDING,
	_403_STORE_ENERGY,
	_404_STORE_GOLD,
	_405_STORE_GEM,
	_500_MAILBOX,
	_510_INVITE_FRIENDS,
	_520_MISSION_TODAY,
	_010_MAIN_MENU_RANKING,
	_300_NATION_SKILL_MANAGE,
    _030_COMPETITION,


    //별도 서버 코드 없음
}

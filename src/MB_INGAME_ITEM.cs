using UnityEngine;
/// <summary>
/// These values are implicit from 0, so adding an item anywhere but just before MAX shifts every
/// later index.
/// </summary>
public enum MB_INGAME_ITEM : int
{
	INGAME_ITEM_DICE_HALF,		// 주사위 반으로

	INGAME_ITEM_SALARY_BONUS,	// 월급 보너스 만큼 추가

	INGAME_ITEM_DICE_DOUBLE,	// 주사위 2배

	INGAME_ITEM_DICE_HIGHLOW,	// 주사위 높게 보기

	/// <summary>
	/// The random buff picks a dice multiplier of 1.5x or 2x.
	/// </summary>
	INGAME_ITEM_RANDOM_BUFF,	// 주사위 랜덤 버프 (1.5배/2배)

	INGAME_ITEM_BDCARD_REFILL,	// 건물 공급률 증가 만큼 추가

	INGAME_ITEM_LOAN,			// 대출 면제

	INGAME_ITEM_BONUS_REWARD,	// 인게임 보상
    ITEM_RANDOM_BUFF_REPEAT,    // 주사위 배수 반복 버프

    MAX,
}

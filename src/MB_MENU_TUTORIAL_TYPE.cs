using UnityEngine;

public enum MB_MENU_TUTORIAL_TYPE
{
	/// <summary>
	/// NONE is -1, so the first tutorial step, BUILDING_DEFAULT, is 0.
	/// </summary>
	NONE = -1,
	BUILDING_DEFAULT,		//일반 건물 터치
	BUILDING_LEVELUP,		//건물레벨업 스탭
	BUILDING_SKILLUP,		//건물스킬 스탭
	BUILDING_SELL,			//건물 판매 스탭

	CHARACTER_LEVELUP,		//캐릭터레벨업 스탭
	CHARACTER_LEVELUP_BONUS,//캐릭터레벨업 보너스 스탭
	CHARACTER_GRADEUP,		//캐릭터 승급 스탭

	DICE_LEVELUP_BONUS,		//주사위 레벨업 보너스 스탭

	/// <summary>
	/// The grade-up steps come after DICE_LEVELUP_BONUS, so their numbers follow declaration order
	/// and not flow order.
	/// </summary>
	BUILDING_GRADEUP,		//건물승급
	BUILDINGPARTS_SELL,		//건물부품 판매
	BUILDING_GRADEUP_FIRST,	//첫 건물승급

	MAX,
}

/// <summary>
/// 초대 구매 타입
/// </summary>
public enum PURCHASE_INVITE_TYPE
{
	/// <summary>
	/// Numbering starts at 0 and the values are implicit, so the order fixes them.
	/// </summary>
	BUILDING_MIX = 0,		// 건물 조합
	BUILDING_UPGRADE,		// 건물 승격
	CHARACTER_LEVELUP,		// 캐릭터 레벨업
	CHARACTER_MIX,			// 캐릭터 조합
	INGAME_ITEM,			// 인게임 아이템
}

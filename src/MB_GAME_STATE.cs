using UnityEngine;

public enum MB_GAME_STATE
{
    /// <summary>
    /// NULL is -1, so SCENE_LOAD is 0 and MAX equals the number of real states; inserting a state
    /// in the middle shifts every later value.
    /// </summary>
    NULL = -1,
    SCENE_LOAD,
    DIRECT_SCENE_READY,
    DIRECT_SCENE_LOAD,
    DIRECT_SCENE_FINISHED,
    SCENE_LOAD_FINISHED,
    RECONNECT_READY,
    RECONNECT_LOAD,
    RECONNECT_FINISHED,
    READY,
    GAME_START,
    NETWORK_WAIT,

    SHOW_OPEN_LAND,

    TURN_OVER,
    COMEBACK_CAMERA,
    NOTICE_GOLDCARD,

    DICE_START,
    DICE,
    DICE_PRESSED,
    DICE_ROLL,
    BUY_CARD_BUILDING_SELECT,
    BUY_CARD_BUILDING_SELECTING,
    TRANSFERING,
    TRANSFER_SELECT,
    TRANSFER_SELECTING,
    SELL_OR_FINISH,
    SELL_OR_FINISH_SELECTING,
    PRICE_RISE_EFFECT,
    PRICE_RISE_EFFECT_FINISHED,
    OLYMPIC_SELECT,
    OLYMPIC_SELECTING,
    START_SELECT,
    START_SELECTING,
    TRAVEL_SELECT,
    TRAVEL_SELECTING,
    PRISON_SELECT,
    PRISON_SELECTING,
    SHOW_ROULETTE,
    SHOW_ROULETTE_CARD,
    SHOW_BONDCARD,
    CARD_RESULT,
    CARD_RESULT_FINISHED,
    PLAY_TRAVEL,
    GET_BUILDING_PARTS,
    GOLDKEY,
    MOVING,
    MOVE_FINISHED,
    THROW_SELECT,
    THROW_SELECTING,
    CARD_REFILL_SELECT,
    CARD_REFILL_SELECTING,
    RESULT,
    SKILL,
    SKILL_TUTO,
    /// <summary>
    /// The state is already passed for a player who went bankrupt before the skill move.
    /// </summary>
    SKILL_MOVE,                 //빌드 스킬 이동 상태..(이미 파산으로 인해 플레이어의 이 상태는 넘어감.)
    BD_SKILL_MOVE_GOOD,         //강력한 랜드마크 사용 - 이동중 믿신 슈팅스타
    BD_SKILL_MOVE_BAD,          //불운의 저주 사용 - 이동중 밑신슈팅 스타
    LAND_OCCUPY,
    LAND_OCCUPY_FINISH,
    STOP,                       //플레이어의 움직임이 끝났을 때(옮김, 프라이싱 레터 완료 이뿐..)
    USER_SKILL,                 //유저스킬 사용 연출

    CHARACTER_BONUS,            //주사위 굴림전 캐릭터 국가 보정으로 인한 돈 지급 연출..

    BD_SKILL_MAGNET_ACTIVE,		//강력한 자석 사용

    GOLD_KEY_TRANSFER_SELECTING,

    LAND_ARRIVAL_NO_OWNER_SELECTING,
    LAND_ARRIVAL_NO_OWNER_SELECT,

    BD_SKILL_INFO_UPDATE,
    BD_SKILL_USER_LAND_SELECTING,

    /// <summary>
    /// FIRST_TURN and the states after it come after MAX's earlier neighbours, so stored or sent
    /// numbers for these states change if anything is inserted above them.
    /// </summary>
    FIRST_TURN,
   
    COMBO_DELAY,

    LAND_INFO_EFFECT,				//랜드 정보 이펙트

    FINISH,

    DOUBLE_DICE,		//더블 주사위

    CHANGEOWNER,
    LANDSELL,

    SPEED_SELECT,
    SPEED_SELECTING,
    MISSION_MOVE,
    SPECIAL_MISSION_SELECT,     //스페셜 미션 연출
    SPECIAL_MISSION_SELECTING,

    LANDITEM_START,
    LANDITEM_SELECT,
    REVERSE_MOVE,
    LINK_LAND_START,
    MAX,

    // Names the code compares states with (<, >): the loading states end at READY and play is
    // under way once past GAME_START.
    IN_GAME_BALOON_2 = READY,
    STARTING = GAME_START,
    FREEZING = GAME_START,
    LAND_BUY = GAME_START,
    ACTION_ROULETTE = GAME_START,
}

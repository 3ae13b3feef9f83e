/// <summary>
/// Game constants: screen size, network field widths, timings (seconds unless named otherwise),
/// board and deck sizes, feature switches.
/// </summary>
public static class MBConst
{
	// -------------------------------------------------
	// Screen (landscape, NGUI root height 720)
	// -------------------------------------------------
	public const float	GAME_WIDTH							= 1280f;
	public const int	GAME_HEIGHT							= 720;
	public const bool	IS_DRAW_FPS							= false;

	// -------------------------------------------------
	// Network: widths of the fixed, NUL-padded UTF-8 string fields of the TCP bodies (bytes)
	// -------------------------------------------------
	public const int	NETWORK_UERNAME_LENGTH				= 50;
	public const int	NETWORK_UID_LENGTH					= 32;
	public const int	NETWORK_VISION_LENGTH				= 16;
	public const int	NETWORK_PICURL_LENGTH				= 100;
	public const int	NETWORK_CHAT_lENGTH					= 100;
	public const int	NETWORK_CHEAT_LENGTH				= 32;

	// Waits before a request counts as lost (seconds).
	public const long	HTTP_PACKEY_DELAY					= 15;
	public const int	JOINROOM_PACKEY_DELAY				= 15;
	public const float	TCP_INGAME_RECONNECT_TIME			= 10f;

	// -------------------------------------------------
	// Board and players
	// -------------------------------------------------
	// Lands per board side (7, 8 or 9); the server's last-play message sets it.
	public static int	BOARD_SIZE							= 9;
	public const int	CHESSMAN_NUMBER						= 4;
	public const int	PRISON_STAY_NUM_MAX					= 3;
	public const int	LAND_BUILDING_NUMBER_MAX			= 3;
	public const int	INGAME_MISSON_TOTALCNT				= 3;
	public const int	AUTO_CHANGE_COUNT					= 3;
	public const int	POS_GAP_Z_CHARACTER					= 5;
	public const int	nNormalChangeSoundTurn				= 5;
	public const int	nCompetitionChangeSoundTurn			= 3;

	// -------------------------------------------------
	// In-game timings
	// -------------------------------------------------
	public const float	DICE_ROLL_TIME						= 1.5f;
	public const float	DICE_ROLL_SHOW_UI_TIME				= 0.5f;
	public const float	DICE_ROLL_SELECT_TIME				= 10f;
	public const float	LASTPANG_SELECT_TIME				= 10f;
	public const float	POPUP_MY_TURN_WAIT_TIME				= 1.5f;
	public const float	POPUP_INFO_SHOW_TIME				= 1.5f;
	public const float	SELECTING_ZOOMIN_TIME				= 0.5f;
	public const float	SHOW_OPEN_LAND_TIME					= 2f;
	public const float	CARD_SHOW							= 1f;
	public const float	SELECT_ANOTHER_CARD_SHOW			= 1f;
	public const float	RESULT_SELECT_TIME					= 10f;
	public const float	WIN_POPUP_TIME						= 4f;
	public const float	CONLANDEFFECT						= 2f;
	public const float	CHATTINGVIEWTIME					= 3f;
	public const float	PAUSE_SUSPENDTIME					= 30f;
	public const float	PAUSE_MAX_SPEED						= 3f;
	public const float	MINIMUM_SCENE_LOADING_TIME			= 1f;
	public const int	EVENT_TUTORIAL_WAIT_TIME			= 1;

	// Set by the money-bundle flow to the length of the running payment animation.
	public static float	MoneyUpDownAniTime					= 1f;

	// -------------------------------------------------
	// Money bundles (piles of notes and gold flying between players)
	// -------------------------------------------------
	public const float	MONEYBUNDLE_SPEED					= 0.8f;
	public const int	MONEYBUNDLE_UNIT_SMALL				= 10;
	public const int	MONEYBUNDLE_UNIT_LARGE				= 100;
	public const int	MONEYBUNDLE_SIZE_WIDTH				= 20;
	public const int	MONEYBUNDLE_SIZE_WIDTH_Y			= 4;

	// -------------------------------------------------
	// Card and popup layout
	// -------------------------------------------------
	public const float	CARD_DISTANCE						= 300f;
	public const float	FRIEND_CARD_HEIGHT					= 60f;
	public const float	POPUP_MAXHEIGHT						= 300f;
	public const int	DEFAULT_DEEP_LINK_PANEL_DEPTH		= 1000;
	public const int	DEFAULT_DEEP_LINK_SORTINGORDER		= 20;

	// -------------------------------------------------
	// Decks and inventories
	// -------------------------------------------------
	public const int	CARD_DECK_INVEN_COUNT_OF_LAND		= 5;
	public const int	CARD_DECK_INVEN_USING_MAX			= 5;
	public const int	CARD_DECK_INVEN_USING_MAX_V2		= 20;
	public const int	CHARACTER_DECK_COUNT				= 1;
	public const int	USER_MAX_LEVEL						= 100;
	public const int	MAX_DAYINVITECOUNT					= 30;

	// -------------------------------------------------
	// Tutorials, tooltips and features
	// -------------------------------------------------
	// The game scene switches the event tutorials off for a game and on again.
	public static bool	EVENT_TUTORIAL_ENABLE				= true;
	public const bool	EVENT_TOOLTIP_ENABLE				= true;
	public const int	EVENT_TUTO_LIMIT_LV					= 10;
	public const bool	AI_CHATTING_ONOFF					= true;
	public const bool	CBT_SETTING							= false;

	// -------------------------------------------------
	// Patch and bundle files
	// -------------------------------------------------
	public const string	ASSETBUNDLE_EXTENSION				= ".unity3d";
	public const string	PATCH_FILE_NAME						= "patch";
	public const string	PATCH_FILE_EXTENSION				= ".zip";
}

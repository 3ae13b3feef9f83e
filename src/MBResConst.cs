/// <summary>
/// Resource paths and asset-bundle names. A prefab path under LOCAL_ASSET_BUNDLE_PATH names its
/// bundle by its folder(s) (two folders under "Prefab/" and "effects/") and its asset by the file
/// name (MBUtil.GetPrefabBundleOrPath); the same path is the Resources fallback.
/// </summary>
public static class MBResConst
{
	public const string LOCAL_ASSET_BUNDLE_PATH		= "AssetBundles/";

	// Prefab folders
	public const string IN_GAME_PREFAB_PATH			= LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/";
	public const string UI_POPUP_PATH				= LOCAL_ASSET_BUNDLE_PATH + "Prefab/UI_Popup/";
	public const string UI_COMMON_PATH				= LOCAL_ASSET_BUNDLE_PATH + "Prefab/UI_Common/";
	public const string UI_PREFAB_PATH				= LOCAL_ASSET_BUNDLE_PATH + "Prefab/UI/";
	public const string UI_ELEMENT_PATH				= LOCAL_ASSET_BUNDLE_PATH + "Prefab/UI_Element/";
	public const string OPEN_PACK_PATH				= LOCAL_ASSET_BUNDLE_PATH + "Prefab/OpenPack/";
	public const string BUNDLE_PREFAB_PATH			= LOCAL_ASSET_BUNDLE_PATH + "Prefab/Common/";
	public const string SKILL_OBJ_PATH				= LOCAL_ASSET_BUNDLE_PATH + "Prefab/Skill/";
	public const string BUNDLE_INGAME_PATH			= LOCAL_ASSET_BUNDLE_PATH + "ingame/";
	public const string BUNDLE_INGAME_CONST_PATH	= LOCAL_ASSET_BUNDLE_PATH + "ingame_const/";
	public const string BACK_IMG_PATH				= LOCAL_ASSET_BUNDLE_PATH + "textures/back/";

	// Chessman prefab folder by model name (lower case); the loader appends "f/" and the model.
	public const string chessman					= LOCAL_ASSET_BUNDLE_PATH + "Prefab/ch_{0}";
	public const string dice_idle					= LOCAL_ASSET_BUNDLE_PATH + "Prefab/dice_idle";
	public const string effects_common				= LOCAL_ASSET_BUNDLE_PATH + "effects/common";

	// In-game effect prefabs kept in the game scene's memory pool.
	public const string CONLANDEFFECT				= effects_common + "/ConLandEffect";
	public const string LIGHTWALL					= effects_common + "/LightWall";
	public const string RENTAL						= effects_common + "/Rental";
	public const string RENTAL_COMPETITION			= effects_common + "/Rental_Competition";
	public const string DOWNPRICE					= effects_common + "/DownPrice";
	public const string DOWNPRICE_COMPETITION		= effects_common + "/DownPrice_Competition";

	// Bundle names
	public const string textassets					= "TextAssets";
	public const string data						= "Data";
	public const string sprites_building			= "sprites_building";
	public const string sprites_player				= "sprites_player_{0}";
	public const string sprites_card				= "sprites_card";
	public const string sound						= "sound";
	public const string soundEffect					= "sound_effect";
	public const string soundVoice					= "sound_voice";
	public const string soundBg						= "sound_bg";
}

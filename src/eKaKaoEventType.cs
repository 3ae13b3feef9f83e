/// <summary>
/// Null is 0 and the keys run 1–30 with no gaps, so a new key takes 31 and the existing numbers
/// stay as they are.
/// </summary>
public enum eKaKaoEventType
{
	Null = 0,
	open_bead_event = 1,
	open_Limited = 2,
	open_Limited_txt1 = 3,
	open_Limited_txt2 = 4,
	open_badge_event = 5,
	open_InviteFriend = 6,
	open_Shop_Landmark_Normal_EventUI = 7,
	open_Shop_Landmark_Primium_EventUI = 8,
	open_Shop_Friends_Normal_EventUI = 9,
	open_Shop_Friends_Primium_EventUI = 10,
	open_Shop_Skill_Primium_EventUI = 11,
	main_Event_Btn = 12,
	gamePlay_Event_Icon = 13,
	social_Event_Icon = 14,
	server_change_info = 15,
	review_link = 16,
	open_Limited2 = 17,
	force_buy_land = 18,
	optionKey_ver_1_1_3 = 19,
	gamePlay_Event_Icon_speed = 20,
	main_slot_Btn = 21,
	buy_in_recommend = 22,
	main_skill_btn_update = 23,
	random_item_info_skill = 24,
	main_building_btn_update = 25,
	main_sns_event_btn = 26,
	gameplay_event_icon_competition = 27,
	delete_main_competition_btn = 28,
	mode_competition_btn_event = 29,
	skill_tooltip = 30,
}

/*
 * Coroutines that run around a scene change. PreprocessScene first cleans up state for the scene
 * being left (exScene), then loads server data for the scene being entered (nextScene), awaiting
 * each request in turn through the main frame's StartCoroutine. midprocessScene loads or unloads
 * the common UI. Flags on MBUserInfo, MBGlobal and MBEventQueue link the two switches: flags set
 * on exit are read and cleared on entry. Both coroutines report through onComplete when they
 * finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class MBSceneProcess
{
	/// <summary>
	/// Loads the common UI when heading to the main menu and unloads it when heading to the game.
	/// isSucceed stays true here, so onComplete always receives true.
	/// </summary>
	public static IEnumerator midprocessScene(MB_SCENE nextScene, MB_SCENE exScene, System.Action<bool> onComplete)
	{
		Debug.Log5 ("### midprocessScene");

		bool isSucceed = true;

		if (nextScene == MB_SCENE._010_MAIN_MENU) {
			yield return MBGlobal.Instance().m_MainFrame.StartCoroutine (MBCommonUIManager.LoadUI (null));
		} else if (nextScene == MB_SCENE._013_GAME) {
			MBCommonUIManager.UnloadUI ();
		}

		if (onComplete != null) {
			onComplete (isSucceed);
		}
	}

	public static IEnumerator PreprocessScene(MB_SCENE nextScene, MB_SCENE exScene, System.Action<bool> onComplete)
	{
		Debug.Log( string.Format( "### NextScene:{0} ExitScene:{1}", nextScene.ToString (), exScene.ToString () ) );

		// Waits one frame before any teardown or request starts.
		yield return null;

		bool isSucceed = true;
		// The delegate captures isSucceed and clears it when it gets a response whose isSuccess()
		// is false. Only requests handed this result object can do that; requests given null never
		// change the value passed to onComplete.
		NetResponse result = new NetResponse(delegate(NetResponse ret)
			{
				if (ret.isSuccess() == false)
					isSucceed = false;
			});


		// This exit switch finishes completely, including any awaited deck sync, before the entry
		// switch below runs. That order lets flags set here be read there.
		switch (exScene) {
		case MB_SCENE._002_TITLE:
			if (nextScene == MB_SCENE._010_MAIN_MENU)
			{
				MBEventQueue.enableEventQueue_mainMenuFirst = true;
				MBMainFrame.s_bSyncMissions = true;
			}
			break;

		case MB_SCENE._010_MAIN_MENU:	// 메인메뉴
			break;

		case MB_SCENE._012_WAIT_ROOM:	// 대기방
		case MB_SCENE._030_COMPETITION:
			if (MBCommonUIManager.m_curPopUp != null && MBCommonUIManager.m_curPopUp.isActiveAndEnabled)
				MBCommonUIManager.m_curPopUp.CloseStart ();
			break;

		// Leaving the game marks user data as stale. For example, with exScene as game and
		// nextScene as main menu, m_needToSync is true, so the main-menu case requests user info,
		// character inventory, day event and building inventory.
		case MB_SCENE._013_GAME:	// 게임씬 이탈
			MBGlobal.Instance().IsCompetition = false;
			if (MBGlobal.Instance ().m_MainFrame.CameraUI != null)
				MBGlobal.Instance().m_MainFrame.CameraUI.enabled = true;

			MBEventQueue.applyMailIssue = true;
			MBUserInfo.Instance.m_needToSync = true;
			MBUserInfo.Instance.m_needToSyncUserInfo = true;
			MBFriendMissionManager.needToSync = true;
			MBUserInfo.Instance.m_detailInfo = null;

			MBEventQueue.ResetInGameEventQueue();
			break;

		case MB_SCENE._021_CARD_DECK:
		{
			// The cast gives null when the current scene state is not a Scene021CardDeck; in that
			// case the deck sync is skipped.
			Scene021CardDeck scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene021CardDeck;
			if (scene != null) {
				yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(scene.SyncBuldingDeck());
			}
		}
			break;

		case MB_SCENE._100_CHARACTER_MANAGE:	// 캐릭터 컨트롤
			// 캐릭터 실험실(캐릭터 보기) 데이터 정리
			MBInfoCharacterData.RecordClear();
			if (MBGlobal.Instance().m_objCharacterUi != null && MBUserInfo.Instance.usingCharacter != null && MBUserInfo.Instance.usingCharacter.GetCharacterData() != null)
			{
				MBGlobal.Instance().m_objCharacterUi.SetCharacter(MBUserInfo.Instance.usingCharacter.GetCharacterData());
			}
			break;

		case MB_SCENE._200_DICE_MANAGE:	// 주사위 컨트롤
			if (nextScene == MB_SCENE._010_MAIN_MENU) {
				// Runs only when returning to the main menu, and sets the dice from the ready
				// animation of the dice in use.
				MBGlobal.Instance().m_objCharacterUi.SetDice(MBUserInfo.Instance.usingDice.GetDiceData().m_strAniFileReady);
			}
			break;
		case MB_SCENE._510_INVITE_FRIENDS :
		case MB_SCENE._530_SYSTEM_SETTING :
			break;
		}


		switch (nextScene) {

		case MB_SCENE._010_MAIN_MENU:  // 메인메뉴
			if (MBUserInfo.Instance.m_needToSync)
			{
				// Both flags are cleared before the requests run, so a failed request does not
				// make the next entry fetch again.
				MBUserInfo.Instance.m_needToSync = false;
				MBUserInfo.Instance.m_needToSyncUserInfo = false;

				// Coming from the title, only the building inventory request below runs out of
				// this group.
				if (exScene != MB_SCENE._002_TITLE)
				{
					yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(result));
					yield return MBGlobal.Instance ().m_MainFrame.StartCoroutine (MBNetworkHTTP.Instance ().RequestFuncCharacterInven(result, 1));
					yield return MBGlobal.Instance ().m_MainFrame.StartCoroutine (MBNetworkHTTP.Instance ().RequestFuncDayEvent(result));
				}

				yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuildingInvenV2(result, true));
			}

			if (MBGlobal.Instance().m_isCharAniCached == false)
			{
				MBGlobal.Instance().m_MainFrame.PushWaiting();
				MBGlobal.Instance().m_isCharAniCached = true;
				MBGlobal.Instance().m_MainFrame.PopWaiting();
			}

			// The friend mission and fortune cookie requests run on every main-menu entry, whether
			// or not a sync was flagged.
			yield return MBGlobal.Instance().m_MainFrame.StartCoroutine (MBFriendMissionManager.CoSyncFriendMission (MBGlobal.Instance ().m_MainFrame, null));
			yield return MBGlobal.Instance ().m_MainFrame.StartCoroutine (PopupFortuneCookie.RequestFuncFortuneCookie ());
			break;

		case MB_SCENE._012_WAIT_ROOM:	// 대기방
		case MB_SCENE._030_COMPETITION:
		{

			if (nextScene == MB_SCENE._012_WAIT_ROOM) {
				MBGlobal.Instance ().IsCompetition = false;
			}

			// Entering competition always refetches user info; entering the wait room refetches
			// only when the flag is set.
			if (MBUserInfo.Instance.m_needToSyncUserInfo || nextScene == MB_SCENE._030_COMPETITION) {
				MBUserInfo.Instance.m_needToSyncUserInfo = false;
				yield return MBGlobal.Instance ().m_MainFrame.StartCoroutine (MBNetworkHTTP.Instance ().RequestFuncUserInfo (result));
			}

			// In-game shop info is requested only while its loaded flag is false. The flag is not
			// set in this method.
			if (!MBGlobal.Instance ().m_isShopDataOnInGameItem)
				yield return MBGlobal.Instance ().m_MainFrame.StartCoroutine (MBNetworkHTTP.Instance ().RequestFuncShopInfo(MB_SHOP_POSITION.IN_GAME,result,false));

			if (nextScene == MB_SCENE._030_COMPETITION) {
				yield return MBGlobal.Instance ().m_MainFrame.StartCoroutine (MBNetworkHTTP.Instance ().RequestFuncCompetitionDesign (result));
				yield return MBGlobal.Instance ().m_MainFrame.StartCoroutine (MBNetworkHTTP.Instance ().RequestFuncShopInfo (MB_SHOP_POSITION.CHALLENGE_TICKET_SHOP, result, false));
				yield return MBGlobal.Instance ().m_MainFrame.StartCoroutine (MBNetworkHTTP.Instance ().RequestFuncShopInfo (MB_SHOP_POSITION.TROPHY_SHOP, result, false));
			}
		}
			break;

		case MB_SCENE._401_STORE_CHARACTER:	// 캐릭터 상점
			if( MBGlobal.Instance().m_isShopDataOnCharacterPack == false )
				yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncShopInfo(MB_SHOP_POSITION.CHARACTER_SHOP, result, false));

			if( MBGlobal.Instance().m_isShopDataOnFreeCharacterPack == false )
				yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncShopInfo(MB_SHOP_POSITION.FREE_CHARACTER_SHOP, result, false));

			// The inventory is fetched only when the list is empty, so a list that already has
			// entries is not refreshed here.
			if( MBUserInfo.Instance.listCharacter.Count == 0 )
				yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterInven(result, 0));
			break;

		case MB_SCENE._500_MAILBOX:		// 우편함
			if( MBUserInfo.Instance.listCharacter.Count == 0 )
				yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterInven(result, 0));
			break;

		case MB_SCENE._402_STORE_BUILDING:	// 건물 상점
			if( MBGlobal.Instance().m_isShopDataOnBuildingPack == false )
				yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncShopInfo(MB_SHOP_POSITION.BUILDING_SHOP, result, false));

			if( MBGlobal.Instance().m_isShopDataOnFreeBuildingPack == false )
				yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncShopInfo(MB_SHOP_POSITION.FREE_BUILDING_SHOP, result, false));

			if( MBUserInfo.Instance.listCard.Count == 0 )
				yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuildingInven(result));
			break;

		case MB_SCENE._540_MISSION_FRIEND:	// 친구미션
			if (MBUserInfo.Instance.isGetFriendMission == false)
			{
				// The flag is set before the request, so later entries skip it. The request gets
				// null, so its outcome does not affect isSucceed.
				MBUserInfo.Instance.isGetFriendMission = true;
				yield return MBGlobal.Instance ().m_MainFrame.StartCoroutine (MBNetworkHTTP.Instance ().RequestFuncFriendMission (null));	// 친구 미션 받아오기
			}
			break;

		case MB_SCENE._510_INVITE_FRIENDS :
			yield return MBGlobal.Instance ().m_MainFrame.StartCoroutine (MBNetworkHTTP.Instance ().RequestFuncFriendRequestList (1, 100, null));
			yield return MBGlobal.Instance ().m_MainFrame.StartCoroutine (MBNetworkHTTP.Instance ().RequestFuncSNSFriendInviteInfo (null));
			break;

		case MB_SCENE._100_CHARACTER_MANAGE:	// 캐릭터 상태 조사
			if( MBUserInfo.Instance.listCharacter.Count == 0 )
				yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterInven(result, 0));
			break;

		case MB_SCENE._200_DICE_MANAGE:		// 주사위 상태 조사
			if( MBUserInfo.Instance.listDice.Count == 0 )
				yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncDiceInven(false, null, result));
			break;

		case MB_SCENE._520_MISSION_TODAY:	// 일일미션
			break;

		case MB_SCENE._530_SYSTEM_SETTING:	// 환경설정
			break;

		case MB_SCENE._021_CARD_DECK:
			break;
		// Both requests pass null, so their outcome never changes isSucceed.
		case MB_SCENE._300_NATION_SKILL_MANAGE:	// 국왕 스킬 컨트롤
			// 보유 아이템 정보
			yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncNationItemList(null));
			// 슬롯 장착 정보
			yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncNationItemSlotInfo(null));
			break;
		}

		// Runs only after every awaited request has finished. A null callback is allowed, and the
		// results are then simply not reported.
		if (onComplete != null)
		{
			onComplete(isSucceed);
		}
	}

	/// <summary>
	/// Returns true only for the mailbox, invite friends and system setting scenes, and false for
	/// every other scene.
	/// </summary>
	private static bool IsToSceneMenuInSideMenu(MB_SCENE scene)
	{
		if (scene == MB_SCENE._500_MAILBOX ||
			scene == MB_SCENE._510_INVITE_FRIENDS ||
			scene == MB_SCENE._530_SYSTEM_SETTING)
		{
			return true;
		}
		return false;
	}
}

/*
 * Manages every in-game popup of the board game scene through one shared instance that is created
 * on first use. It loads popup prefabs under the scene's popup root and keeps them in
 * m_listPopupUi. The most recently shown popup sits at index 0, and an existing instance is reused
 * whenever the same MB_POPUP_TYPE is requested again. AddGamePopupUi is the single show routine;
 * the many AddPopup_ helpers call it and then fill labels, sprites, buttons and animations for one
 * game event. Queries such as IsLandClickAvailable and IsPopupOpenByMe read the same list to
 * decide whether board input may go ahead. Update, called from outside, turns queued network
 * errors into a disconnect and reconnect sequence and advances the front speech balloon while the
 * game scene is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain serializable class rather than a MonoBehaviour, so it has no Unity lifecycle of its own.
/// Its state lives in the lists and cached popup components declared near the bottom, and callers
/// normally reach it through Instance() rather than constructing it.
/// </summary>
[Serializable]
public class MBPopupManager
{
	/// <summary>
	/// Each list is only created while still null, so contents that Unity's serializer already
	/// restored are kept. The background color is a near-black gray of 13/255 per channel with
	/// alpha 217/255, which is about 0.85.
	/// </summary>
	public MBPopupManager()
	{
		if (m_listPopupBalloon == null) {
			m_listPopupBalloon = new List<MBPopupBalloon>();
		}
		if (m_listPopupUi == null) {
			m_listPopupUi = new List<MBInGamePopupUi>();
		}
		if (m_listNetworkError == null) {
			m_listNetworkError = new List<MBNetworkError>();
		}
		m_ColorPopupBG = new Color(13f / 255f, 13f / 255f, 13f / 255f, 217f / 255f);
	}

	/// <summary>
	/// Reads the Popup_UserInfo cached by AddPopup_UserInfo. Before any user info popup has been
	/// opened it reports false. After that it follows activeInHierarchy, so a popup under an
	/// inactive parent also counts as closed.
	/// </summary>
	public bool IsOpenPopupUserInfo {
		get {
			if (m_popupUserInfo == null)
			{
				return false;
			}
			return m_popupUserInfo.gameObject.activeInHierarchy;
		}
	}

	#region Getter & Setter

	/// <summary>
	/// Plain flag exposed for other classes; within this class it is only read and written through
	/// this property.
	/// </summary>
	public bool DisconnectPopup {
		get { return m_bDisConnectPopupView; }
		set { m_bDisConnectPopupView = value; }
	}

	/// <summary>
	/// Switches the reward selection phase and restarts its timer at zero. The reward card flow in
	/// this class passes NULL when a card is picked, ONE_MORE after the tutorial prompt and
	/// CARD_SELECT_END when no further pick is offered.
	/// </summary>
	public void SetRewardSelectType(REWARD_SELECT_TYPE emType)
	{
		m_emRewardSelectEnable = emType;
		m_fRewardSelectTime = 0;
	}

	/// <summary>
	/// Returns the flag kept by SetPacketDelay. Whether the PACKET_DELAY popup is actually on
	/// screen is handled separately by PacketDelayPopup.
	/// </summary>
	public bool IsPacketDelay()
	{
		return m_bShowPacketDelay;
	}

	/// <summary>
	/// Opens or closes the PACKET_DELAY popup only and leaves m_bShowPacketDelay untouched, so
	/// callers that need both must also call SetPacketDelay.
	/// </summary>
	public void PacketDelayPopup(bool bValue)
	{
		if (bValue)
			AddGamePopupUi(MB_POPUP_TYPE.PACKET_DELAY);
		else
			RemoveGamePopupUi(MB_POPUP_TYPE.PACKET_DELAY);
	}

	/// <summary>
	/// Writes the flag only when the value changes; no popup is opened or closed here.
	/// </summary>
	public void SetPacketDelay(bool bValue)
	{
		if (m_bShowPacketDelay == bValue)
			return;
		m_bShowPacketDelay = bValue;

	}

	#endregion Getter & Setter

	/// <summary>
	/// Creates the shared instance on the first call and returns that same object on every later
	/// call. The instance is never replaced, so InitPopupManager is how its state gets cleared
	/// between games.
	/// </summary>
	public static MBPopupManager Instance()
	{
		if (_instance == null)
		{
			_instance = new MBPopupManager();
		}
		return _instance;
	}

	/// <summary>
	/// Clears the three lists, the win popup flag and the reward selection phase. Only the list
	/// entries are dropped: popup GameObjects already loaded are not destroyed here, and cached
	/// components such as m_popupLandInfo or m_popupBuyLand keep their references.
	/// </summary>
	public void InitPopupManager()
	{
		m_bShowWinPopup = false;
		m_listPopupBalloon.Clear();
		m_listPopupUi.Clear();
		m_listNetworkError.Clear();
		m_emRewardSelectEnable = REWARD_SELECT_TYPE.NULL;
	}

	~MBPopupManager()
	{
	}

	/// <summary>
	/// Balloons behave as a queue. Only the element at index 0 is updated on each call, so later
	/// balloons wait until the front one leaves the list.
	/// </summary>
	public void UpdateBalloon()
	{
		if (m_listPopupBalloon.Count > 0)
		{
			MBPopupBalloon objBalloon = m_listPopupBalloon[0];
			objBalloon.Update();
		}
	}

	/// <summary>
	/// Iterates over an array copy because Remove on a balloon can take it out of
	/// m_listPopupBalloon while the loop runs. Every balloon whose order matches eOrder is removed,
	/// not just the first; null entries are skipped.
	/// </summary>
	public void HideOrderBallloon(MB_CHESSMAN eOrder)
	{
		MBPopupBalloon[] ary = m_listPopupBalloon.ToArray();
		for (int i = 0; i < ary.Length; i++)
		{
			if (ary[i] == null)
				continue;
			if (ary[i].m_eOrder == eOrder)
			{
				ary[i].Remove();
			}
		}
	}

	/// <summary>
	/// Returns false for land info, event land info, bank and block. For those, AddGamePopupUi
	/// skips its per-button enable and color reset. Every other type, including ones not otherwise
	/// handled, gets true.
	/// </summary>
	public bool IsPopupUiBtnSetting(MB_POPUP_TYPE eType)
	{
		bool bRet = false;
		switch (eType)
		{
			case MB_POPUP_TYPE.LAND_INFO: case MB_POPUP_TYPE.EVENT_LAND_INFO: case MB_POPUP_TYPE.BANK_POPUP: case MB_POPUP_TYPE.BLOCK:
				bRet = false;
				break;
			default:
				bRet = true;
				break;
		}
		return bRet;
	}

	/// <summary>
	/// Sets the UIButton component of every registered button in every tracked popup to one state;
	/// the default false locks all of them. Each m_listButton entry is expected to carry a UIButton
	/// on its GameObject.
	/// </summary>
	public void BtnActivation(bool bActive = false)
	{
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			GameObject objPopup = m_listPopupUi[i].gameObject;
			if (objPopup != null)
			{
				MBInGamePopupUi objPopupUI = objPopup.GetComponent<MBInGamePopupUi>();
				for (int j = 0; j < objPopupUI.m_listButton.Count; j++)
				{
					objPopupUI.m_listButton[j].m_GameObj.GetComponent<UIButton>().enabled = bActive;

				}

			}

		}

	}

	/// <summary>
	/// Synchronous loader. It resolves the prefab path for eType, instantiates the prefab under the
	/// game scene's popup parent and returns its MBInGamePopupUi. When either the object or the
	/// component is missing it logs and returns null; AddGamePopupUi then logs an error and returns
	/// null to its caller.
	/// </summary>
	private MBInGamePopupUi _LoadGamePopupUi(MB_POPUP_TYPE eType)
	{
		string strPath = _GetGamePopupUiPath(eType);
		GameObject objParent = MBGamePlayManager.Instance().m_SceneGame.m_objGameUIPopup;
		GameObject objRes = MBUtil.LoadPrefabOrigTransform(strPath, objParent, true);
		if (null == objRes)
		{
			Debug.Log("MBPopupManager::LoadGamePopupUi(), null == goRes, eType: " + eType);
			return null;
		}
		MBInGamePopupUi InGamePopupUi = objRes.GetComponent<MBInGamePopupUi>();
		if (null == InGamePopupUi)
		{
			Debug.Log("MBPopupManager::LoadGamePopupUi(), null == InGamePopupUi, eType: " + eType);
			return null;
		}
		return InGamePopupUi;
	}

	/// <summary>
	/// Coroutine version of _LoadGamePopupUi. It waits for the asynchronous prefab load, yields one
	/// more frame, then hands the popup or null to complet. The callback runs on failure too, so it
	/// must handle null, and the result is not added to m_listPopupUi here.
	/// </summary>
	private IEnumerator LoadGamePopupUi_Async(MB_POPUP_TYPE eType, Action<MBInGamePopupUi> complet, MonoBehaviour coroutineRoot = null)
	{
		MBInGamePopupUi popup = null;
		string strPath = _GetGamePopupUiPath(eType);
		GameObject goParent = MBGamePlayManager.Instance().m_SceneGame.m_objGameUIPopup;
		GameObject goRes = null;
		// The lambda only captures the loaded object; the checks run after the load has been
		// awaited.
		yield return MBUtil.LoadPrefabAsync(strPath, goParent, true, 1, (go) =>
		{
			goRes = go;
		}, coroutineRoot);
		yield return null;
		if (null == goRes)
		{
			Debug.Log("MBPopupManager::LoadGamePopupUi(), null == goRes, eType: " + eType);
		}
		else
		{
			MBInGamePopupUi InGamePopupUi = goRes.GetComponent<MBInGamePopupUi>();
			if (null == InGamePopupUi)
			{
				Debug.Log("MBPopupManager::LoadGamePopupUi(), null == InGamePopupUi, eType: " + eType);
			}
			popup = InGamePopupUi;
		}

		if (null != complet)
		{
			complet(popup);
		}
	}

	/// <summary>
	/// Maps each popup type to its prefab path under the local asset bundle root. Most prefabs live
	/// in Prefab/InGame and some in Prefab/UIPopup. Types without a case fall through to
	/// string.Empty, for example WARNING_PRICE_RISE and the RESULT_WIN and RESULT_LOSE types
	/// requested elsewhere in this class.
	/// </summary>
	private string _GetGamePopupUiPath(MB_POPUP_TYPE eType)
	{
		switch (eType)
		{
			case MB_POPUP_TYPE.PRISON_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_PrisonSelect";
			case MB_POPUP_TYPE.SELL_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_SellLand";
			case MB_POPUP_TYPE.SELL_SELECT_LACK:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_SellLandLack";
			case MB_POPUP_TYPE.TRAVEL_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_TravelSelect";
			case MB_POPUP_TYPE.REMAIN_TURN:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_BurstMode";
			case MB_POPUP_TYPE.GOLDKEY_INFO:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_GoldKeyInfo";
			case MB_POPUP_TYPE.TRAVEL_ENTER:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_WorldTour";
			case MB_POPUP_TYPE.BAD_INFO:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_TripleDouble";
			case MB_POPUP_TYPE.INFO:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_DDisland";
			case MB_POPUP_TYPE.LOAN_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_LoanSelect";
			case MB_POPUP_TYPE.NETWORK_DELAY:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_NetworkDelay";
			case MB_POPUP_TYPE.OK:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_Ok";
			case MB_POPUP_TYPE.CON_HOUSE_ENTER:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_EventCon";
			case MB_POPUP_TYPE.START_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_StartSelect_new";
			case MB_POPUP_TYPE.PACKET_DELAY:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_PacketDelay";
			case MB_POPUP_TYPE.TARGETUSER_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_TargetUserSelect";
			case MB_POPUP_TYPE.BUILD_SKILL:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_skill";
			case MB_POPUP_TYPE.NATION_SKILL_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_NationSkillSelect";
			case MB_POPUP_TYPE.MONOPOLY_CHANCE:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_MonopolyChance";
			case MB_POPUP_TYPE.WARNING_MONOPOLY:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_WarningMonopoly";
			case MB_POPUP_TYPE.GOLD_REWARD:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_GoldReward";
			case MB_POPUP_TYPE.BANK_ENTER:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_Bank";
			case MB_POPUP_TYPE.NOTICE_LACK_YOURS:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_LackCash";
			case MB_POPUP_TYPE.GOLDKEY_TRANSFER_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_GoldKeyTransferSelect_new";
			case MB_POPUP_TYPE.NOTICE_NO_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_No_Select_Land";
			case MB_POPUP_TYPE.BUILD_SKILL_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_BuildSkill";
			case MB_POPUP_TYPE.NOTICE_GOLD_CARD:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_GoldCard";
			case MB_POPUP_TYPE.START_LOGO:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_Start";
			case MB_POPUP_TYPE.MY_TURN_LOGO:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_MyTurn";
			case MB_POPUP_TYPE.YES_OR_NO:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_MyLand_Build";
			// Buy land, takeover and land info each have three layouts. Competition mode takes the
			// _com prefab whatever the speed flag says; otherwise speed mode picks _skill_speed
			// and normal mode picks _skill.
			case MB_POPUP_TYPE.BUY_LAND:
				if (!MBGlobal.Instance().IsCompetition)
				{
					if (MBGlobal.Instance().IsSpeed)
					{
						return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_Buy_Land_skill_speed";
					}
					return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_Buy_Land_skill";
				}
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_Buy_Land_com";
			case MB_POPUP_TYPE.TRANSFER_SELECT:
				if (!MBGlobal.Instance().IsCompetition)
				{
					if (MBGlobal.Instance().IsSpeed)
					{
						return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_Takeover_skill_speed";
					}
					return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_Takeover_skill";
				}
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_Takeover_com";
			case MB_POPUP_TYPE.LAND_INFO:
				if (!MBGlobal.Instance().IsCompetition)
				{
					if (MBGlobal.Instance().IsSpeed)
					{
						return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_LandInfo_skill_speed";
					}
					return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_LandInfo_skill";
				}
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_LandInfo_com";
			case MB_POPUP_TYPE.EVENT_LAND_INFO:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_Event_LandInfo_new";
			case MB_POPUP_TYPE.BANK_POPUP:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_Event_Bank";
			case MB_POPUP_TYPE.GAME_REWARD_RESULT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_GameReward";
			case MB_POPUP_TYPE.MONOPOLY_LOSE:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_Lose";
			case MB_POPUP_TYPE.MONOPOLY_WIN:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_Win";
			case MB_POPUP_TYPE.LADDER_GAME:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_LadderGame_new";
			case MB_POPUP_TYPE.PREVIEW_LANDMARK:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_Landmark";
			case MB_POPUP_TYPE.DICE_NUM_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_DiceNumSelect";
			case MB_POPUP_TYPE.PRISON_SUCCESS:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/Popup_PrisonEscape";
			case MB_POPUP_TYPE.TAX_PAYMENT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/Popup_Donation";
			case MB_POPUP_TYPE.CON_HOUSE_BAD:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/popup_Notice_EventCon";
			case MB_POPUP_TYPE.BANKRUPT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/Popup_Bankruptcy";
			case MB_POPUP_TYPE.TAXREFUND:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/popup_Lucky";
			case MB_POPUP_TYPE.BUSTMODE:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/Popup_WorldEconomy";
			case MB_POPUP_TYPE.USER_INFO:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/Popup_UserInfo_0516";
			case MB_POPUP_TYPE.LAST_PANG:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_LastPang";
			case MB_POPUP_TYPE.LAST_PANG_END:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_LastPang_End";
			case MB_POPUP_TYPE.GOLDKEY_MOVE_FESTIVAL_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_GoldkeyMoveFestivalSelect";
			case MB_POPUP_TYPE.MY_TURN_LOGO_LAST:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_MyTurn_Last";
			case MB_POPUP_TYPE.ALREADY_BURST:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_Already_Burst";
			case MB_POPUP_TYPE.MISSON_CON:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_EventCon_Limit";
			case MB_POPUP_TYPE.MISSION_NO_OWNER:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_NoHave";
			case MB_POPUP_TYPE.PRISON_FAILED:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_DDisland_fail";
			case MB_POPUP_TYPE.ANGEL_SELECTING_OTHER:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/popup_Angel_Toast";
			case MB_POPUP_TYPE.ANGEL_SELECTING_HELPER:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/Popup_Angel";
			case MB_POPUP_TYPE.ANGEL_SELECTING_HELPMAN:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/popup_Notice_danger";
			case MB_POPUP_TYPE.ANGEL_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/popup_Notice_Angel";
			case MB_POPUP_TYPE.ANGEL_NOT_USE:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/popup_Notice_Angel_not";
			case MB_POPUP_TYPE.ANGEL_GIVEUP:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/popup_Notice_Angel_giveup";
			case MB_POPUP_TYPE.BLOCK:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/Popup_Block";
			case MB_POPUP_TYPE.SPEED_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_SpeedSelect";
			case MB_POPUP_TYPE.SPMISSION_SELECT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_SPMissionSelect";
			case MB_POPUP_TYPE.OLYMPIC_MAX:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_EventCon_max";
			case MB_POPUP_TYPE.REASON_OF_END:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_Notice_result_competition";
			case MB_POPUP_TYPE.LINKMAKE:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_Link";
			case MB_POPUP_TYPE.TRAVEL_LIMIT:
				return MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/popup_Notice_Travel_limit";
		}

		// Reached by every type not listed in the switch.
		return string.Empty;
	}

	/// <summary>
	/// Opening one of these eight types first closes the other open info-style popups through
	/// CloseSelectPopup. Opening any other type leaves them open.
	/// </summary>
	public void CheckClosePopup(MB_POPUP_TYPE eType)
	{
		bool isClosePopup = false;
		if (eType == MB_POPUP_TYPE.LAND_INFO || 
		    eType == MB_POPUP_TYPE.EVENT_LAND_INFO || 
		    eType == MB_POPUP_TYPE.BANK_POPUP || 
		    eType == MB_POPUP_TYPE.USER_INFO || 
		    eType == MB_POPUP_TYPE.BUY_LAND || 
		    eType == MB_POPUP_TYPE.TRANSFER_SELECT || 
		    eType == MB_POPUP_TYPE.PRISON_SELECT || 
		    eType == MB_POPUP_TYPE.TRAVEL_ENTER)
			isClosePopup = true;

		if (isClosePopup)
	        CloseSelectPopup(eType);
	}

	/// <summary>
	/// Starts the close animation on every unfinished info-style popup (land info, event land info,
	/// bank, user info, block) whose type differs from eType, so a popup being reopened stays up.
	/// With the default NULL, all of them close. Afterwards the mission panel for the current mode,
	/// normal or competition, is switched off when it exists.
	/// </summary>
	public void CloseSelectPopup(MB_POPUP_TYPE eType = MB_POPUP_TYPE.NULL)
	{
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].m_eType == MB_POPUP_TYPE.LAND_INFO || 
			    m_listPopupUi[i].m_eType == MB_POPUP_TYPE.EVENT_LAND_INFO || 
			    m_listPopupUi[i].m_eType == MB_POPUP_TYPE.BANK_POPUP || 
			    m_listPopupUi[i].m_eType == MB_POPUP_TYPE.USER_INFO || 
			    m_listPopupUi[i].m_eType == MB_POPUP_TYPE.BLOCK) {
				if (!m_listPopupUi[i].m_bFinished && eType != m_listPopupUi[i].m_eType) {
					m_listPopupUi[i].CloseStart();
				}
			}
		}

		if (!MBGlobal.Instance().IsCompetition)
		{
			if (MBGamePlayManager.Instance().m_MissionClass != null)
				MBGamePlayManager.Instance().m_MissionClass.OnclickedMissionOff();
		}
		else
		{
			if (MBGamePlayManager.Instance().m_competitionMissionClass != null)
				MBGamePlayManager.Instance().m_competitionMissionClass.OnclickedMissionOff();
		}
	}

	/// <summary>
	/// True when any info-style popup is active. activeSelf is checked, so a popup under an
	/// inactive parent still counts as open. A null or empty list gives false.
	/// </summary>
	public bool IsPopupOpenByMe()
	{
		if (m_listPopupUi == null)
		{
			return false;
		}

		if (m_listPopupUi.Count <= 0)
		{
			return false;
		}
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].m_eType == MB_POPUP_TYPE.LAND_INFO || m_listPopupUi[i].m_eType == MB_POPUP_TYPE.EVENT_LAND_INFO || m_listPopupUi[i].m_eType == MB_POPUP_TYPE.BANK_POPUP || m_listPopupUi[i].m_eType == MB_POPUP_TYPE.USER_INFO || m_listPopupUi[i].m_eType == MB_POPUP_TYPE.BLOCK)
			{
				if (m_listPopupUi[i].gameObject.activeSelf)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Sets the UIPanel alpha of every tracked popup except USER_INFO, which keeps its own
	/// visibility. Popups without a UIPanel are skipped, and the default 1 restores full opacity.
	/// </summary>
	public void AlphaInGamePopup(float alpha = 1)
	{
		if (m_listPopupUi == null)
		{
			return;
		}
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].m_eType == MB_POPUP_TYPE.USER_INFO)
				continue;
			UIPanel popupPanel = m_listPopupUi[i].GetComponent<UIPanel>();
			if( popupPanel != null)
				popupPanel.alpha = alpha;
		}
	}

	/// <summary>
	/// Central show routine. It first closes conflicting info popups. It loads the prefab only when
	/// no popup of this type is tracked yet and inserts the new popup at the front, then resets and
	/// shows the tracked instance. For types with custom button setup, _bBtnUse becomes a flag of 0
	/// when true and 2 when false. bInitSkip loads without showing and returns null. Otherwise the
	/// shown popup is returned, or null when loading failed.
	/// </summary>
	public MBInGamePopupUi AddGamePopupUi(MB_POPUP_TYPE eType, bool _bBtnUse = true, bool bClock = true, bool bInitSkip = false)
	{
		CheckClosePopup(eType);

		bool bExist = false;

		// The duplicate check looks at type only, so at most one popup per type is kept. A second
		// request reuses and re-shows the same object, and the caller then overwrites its previous
		// content.
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (eType == m_listPopupUi[i].m_eType)
			{
				bExist = true;
			}
		}

		if (!bExist)
		{
			MBInGamePopupUi InGamePopupUi = _LoadGamePopupUi(eType);
			if (null == InGamePopupUi)
			{
				Debug.LogError("MBPopupManager::AddGamePopuiUi(), null == InGamePopupUi, eType: " + eType);
				return null;
			}

			// Init runs before m_eType is assigned on the next line. The new popup goes to index
			// 0, which IsLandClickAvailable treats as the front popup.
			InGamePopupUi.Init();
			InGamePopupUi.m_eType = eType; // the type a blank (placeholder) prefab does not carry

			m_listPopupUi.Insert(0, InGamePopupUi);
		}

		// 이펙트 없이 기본 처리만 수행
		if (bInitSkip)
		{
			// With bInitSkip the popup is only guaranteed to exist in the list, in whatever state
			// loading left it. Callers get null and must look the popup up with GetGamePopupUi.
			return null;
		}

		// Finds the first tracked popup of this type and prepares it. The loop returns at its
		// first match, so later entries are never reached.
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{

			if (m_listPopupUi[i].m_eType != eType)
			{
				continue;
			}

			GameObject objPopup = m_listPopupUi[i].gameObject;
			if (objPopup == null)
			{
				Debug.Log4(string.Format("PopupUI GameObject is Null."));
				break;
			}
			MBInGamePopupUi objPopupUI = objPopup.GetComponent<MBInGamePopupUi>();
			if (objPopupUI == null)
			{
				Debug.Log4(string.Format("PopupUI MBInGamePopupUi is Null."));
				break;
			}

			bool bConvert = false;

			// The child at index 0 is treated as the animated body. Scaling it to zero hides it
			// until PopupStart, or the skip branch below, brings it back.
			objPopup.transform.localPosition = Vector3.zero;
			objPopup.transform.GetChild(0).localScale = Vector3.zero;

			// Marks the instance as a non-copied prefab popup and clears any sub type a previous
			// caller set. Helpers that rely on m_eSubType, such as the OK and YES_OR_NO helpers,
			// must therefore set it after this call.
			objPopupUI.m_eMakeType = MB_POPUP_MAKE_TYPE.NON_COPY;
			objPopupUI.m_eSubType = MB_POPUP_SUB_TYPE.NULL;
			objPopupUI.m_blnFromPrefab = true;

			if (IsPopupUiBtnSetting(objPopupUI.m_eType)) {
				for (int j = 0; j < objPopupUI.m_listButton.Count; j++)
				{
					// While the local user is on auto play, buttons are disabled so the popup is
					// driven automatically. The listed types, which include the result, reward and
					// most selection popups, keep their buttons usable. Every button is reset to
					// the Normal color state either way.
					if (MBChessManManager.Instance().GetLocalUser().IsAutoPlay
						&& objPopupUI.m_eType != MB_POPUP_TYPE.USER_INFO
						&& objPopupUI.m_eType != MB_POPUP_TYPE.GAME_REWARD_RESULT
						&& objPopupUI.m_eType != MB_POPUP_TYPE.RESULT_WIN_2
						&& objPopupUI.m_eType != MB_POPUP_TYPE.RESULT_WIN_3
						&& objPopupUI.m_eType != MB_POPUP_TYPE.RESULT_WIN_4
						&& objPopupUI.m_eType != MB_POPUP_TYPE.TRAVEL_SELECT
						&& objPopupUI.m_eType != MB_POPUP_TYPE.SELL_SELECT
						&& objPopupUI.m_eType != MB_POPUP_TYPE.RESULT_LOSE_2
						&& objPopupUI.m_eType != MB_POPUP_TYPE.RESULT_LOSE_3
						&& objPopupUI.m_eType != MB_POPUP_TYPE.RESULT_LOSE_4
						&& objPopupUI.m_eType != MB_POPUP_TYPE.GOLDKEY_INFO
						&& objPopupUI.m_eType != MB_POPUP_TYPE.LOAN_SELECT
						&& objPopupUI.m_eType != MB_POPUP_TYPE.START_SELECT
						&& objPopupUI.m_eType != MB_POPUP_TYPE.DICE_NUM_SELECT
						&& objPopupUI.m_eType != MB_POPUP_TYPE.LAST_PANG
						&& objPopupUI.m_eType != MB_POPUP_TYPE.GOLDKEY_MOVE_FESTIVAL_SELECT
						 && objPopupUI.m_eType != MB_POPUP_TYPE.SPEED_SELECT
						 && objPopupUI.m_eType != MB_POPUP_TYPE.SPMISSION_SELECT )
					{
						objPopupUI.m_listButton[j].m_GameObj.GetComponent<UIButton>().enabled = false;
					}
					else
					{
						objPopupUI.m_listButton[j].m_GameObj.GetComponent<UIButton>().enabled = true;
					}

					objPopupUI.m_listButton[j].m_GameObj.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
				}
			}

			// Gold key popups get flag 0 when _bBtnUse is true and 2 otherwise. The braced block
			// below is not part of the if, so SetGoldKeyPopupBtn is called in both cases.
			if (objPopupUI.m_eType == MB_POPUP_TYPE.GOLDKEY_INFO || objPopupUI.m_eType == MB_POPUP_TYPE.GOLDKEY_MOVE_FESTIVAL_SELECT)
			{
				int iFlag = 2;
				if (_bBtnUse) iFlag = 0;
				{
					objPopupUI.SetGoldKeyPopupBtn(iFlag);
				}
			}
			else if (objPopupUI.m_eType == MB_POPUP_TYPE.GOLDKEY_TRANSFER_SELECT)
			{
			}
			else if (objPopupUI.m_eType == MB_POPUP_TYPE.BUY_LAND || objPopupUI.m_eType == MB_POPUP_TYPE.TRANSFER_SELECT || objPopupUI.m_eType == MB_POPUP_TYPE.PRISON_SELECT)
			{
			}
			else if (objPopupUI.m_eType == MB_POPUP_TYPE.TRAVEL_SELECT)
			{
				// Travel, start, speed and special mission selection follow the same rule of 0 for
				// usable and 2 otherwise, each through its own setter on the popup.
				int iFlag = 2;
				if (_bBtnUse)
					iFlag = 0;
				objPopupUI.TravelBtnSetting(iFlag);
			}
			else if (objPopupUI.m_eType == MB_POPUP_TYPE.START_SELECT)
			{
				int iFlag = 2;
				if (_bBtnUse)
					iFlag = 0;
				objPopupUI.StartBtnSetting(iFlag);
			}
			else if (objPopupUI.m_eType == MB_POPUP_TYPE.SPEED_SELECT)
			{
				int iFlag = 2;
				if (_bBtnUse)
					iFlag = 0;
				objPopupUI.SpeedBtnSetting(iFlag);
			}
			else if (objPopupUI.m_eType == MB_POPUP_TYPE.SPMISSION_SELECT)
			{
				int iFlag = 2;
				if (_bBtnUse)
					iFlag = 0;
				objPopupUI.SPMissionBtnSetting(iFlag);
			}

			// Looks for the first tracked entry of this type. Because the outer loop stopped at
			// the first match, this is normally the same entry, and it carries NON_COPY when the
			// component fetched above is that entry.
			for (int j = 0; j < m_listPopupUi.Count; j++)
			{
				if (m_listPopupUi[j].m_eType != objPopupUI.m_eType)
				{
					continue;
				}
				if (m_listPopupUi[j].m_eMakeType == MB_POPUP_MAKE_TYPE.NON_COPY)
				{
					bConvert = true;
					break;
				}
			}

			// Both branches enable and animate the popup the same way. Only a NON_COPY hit moves
			// it to index 0, making it the front popup for IsLandClickAvailable.
			if (bConvert)
			{
				m_listPopupUi.Remove(objPopupUI);
				m_listPopupUi.Insert(0, objPopupUI);
				objPopupUI.Enable(true);
				// Types flagged by isStartAniSkipType appear at full scale at once; all other
				// types play the opening animation.
				if (objPopupUI.isStartAniSkipType(eType))
					objPopupUI.m_objRoot.transform.localScale = Vector3.one;
				else
					objPopupUI.PopupStart();
			}
			else
			{
				objPopupUI.Enable(true);
				if (objPopupUI.isStartAniSkipType(eType))
					objPopupUI.m_objRoot.transform.localScale = Vector3.one;
				else
					objPopupUI.PopupStart();
			}

			// Cleared so that CloseSelectPopup and AddPopup_UserInfo treat the popup as open
			// again.
			objPopupUI.m_bFinished = false;

			return objPopupUI;
		}
		return null;
	}

	/// <summary>
	/// Starts closing every event land, user info, land info and bank popup, whether or not it is
	/// currently shown. BLOCK is not part of this set.
	/// </summary>
	public void RemoveBuildInfo()
	{
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			MB_POPUP_TYPE popType = m_listPopupUi[i].m_eType;
			if (popType == MB_POPUP_TYPE.EVENT_LAND_INFO || popType == MB_POPUP_TYPE.USER_INFO || popType == MB_POPUP_TYPE.LAND_INFO || popType == MB_POPUP_TYPE.BANK_POPUP)
				m_listPopupUi[i].CloseStart();
		}
	}

	/// <summary>
	/// Inverse of RemoveBuildInfo. It closes every tracked popup except the info-style ones and the
	/// ladder game.
	/// </summary>
	public void RemainBuildInfo()
	{
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			MB_POPUP_TYPE popType = m_listPopupUi[i].m_eType;
			if (popType == MB_POPUP_TYPE.BANK_POPUP ||
			    popType == MB_POPUP_TYPE.EVENT_LAND_INFO ||
			    popType == MB_POPUP_TYPE.USER_INFO ||
			    popType == MB_POPUP_TYPE.LAND_INFO ||
			    popType == MB_POPUP_TYPE.LADDER_GAME)
				continue;

			m_listPopupUi[i].CloseStart();
		}
	}

	/// <summary>
	/// True if any tracked popup has its own active flag set; parent objects are not checked.
	/// </summary>
	public bool IsOpenPopupUi()
	{
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].gameObject.activeSelf)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Closes only the popups that are active, using their animated CloseStart. With the default
	/// _bGameEnd true it also hides the Game_Card object found by name under the game UI.
	/// </summary>
	public void AllRemoveGamePopupUI(bool _bGameEnd = true)
	{
		// 팝업창 끄기
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].gameObject.activeSelf)
			{
				m_listPopupUi[i].CloseStart();
			}
		}

		if (_bGameEnd)
		{
			// 카드 끄기
			GameObject objGameCard = MBGamePlayManager.Instance().m_SceneGame.m_objGameUI.transform.Find("Game_Card").gameObject;
			if (objGameCard != null)
			{
				objGameCard.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Closes every popup whose type differs from popupType. A user info popup first skips its
	/// closing animation and re-enables touch under popups, and then also receives CloseStart.
	/// </summary>
	public void AllRemoveGamePoupUIWithOut(MB_POPUP_TYPE popupType)
	{
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if(popupType == m_listPopupUi[i].m_eType)
				continue;

            // 특별 처리
			if (m_listPopupUi[i].m_eType == MB_POPUP_TYPE.USER_INFO)
			{
				m_listPopupUi[i].CloseAniSkip();
				MBGlobal.Instance().m_MainFrame.EnableTouchUnderPopup(true);
			}

			m_listPopupUi[i].CloseStart();
		}
	}

	/// <summary>
	/// Types that RemoveGamePopupUi removes at once instead of animating; every other type closes
	/// through CloseStart.
	/// </summary>
	public bool ISCloseSkipEtype(MB_POPUP_TYPE eType)
	{
		bool bRet = false;
		switch (eType)
		{
			case MB_POPUP_TYPE.LAND_INFO:
			case MB_POPUP_TYPE.EVENT_LAND_INFO:
			case MB_POPUP_TYPE.BANK_POPUP:
				bRet = true;
				break;
			default:
				bRet = false;
				break;
		}
		return bRet;
	}

	/// <summary>
	/// None of the three angel types is in ISCloseSkipEtype, so each matching popup takes the
	/// CloseStart path.
	/// </summary>
	public void RemoveAngelSelectPopup()
	{
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].m_eType == MB_POPUP_TYPE.ANGEL_SELECTING_HELPER ||
			    m_listPopupUi[i].m_eType == MB_POPUP_TYPE.ANGEL_SELECTING_OTHER ||
			    m_listPopupUi[i].m_eType == MB_POPUP_TYPE.ANGEL_SELECTING_HELPMAN) {
				if (ISCloseSkipEtype(m_listPopupUi[i].m_eType)) {
					UIPanel popupPanel = m_listPopupUi[i].GetComponent<UIPanel>();
					if (popupPanel != null) {
						m_listPopupUi[i].Remove();
						popupPanel.alpha = 0f;
                    }
                    else {
						Debug.LogError("popupPanel Null");
                    }
                }
                else {
					m_listPopupUi[i].CloseStart();
					
				}
			}
		}
	}

	/// <summary>
	/// Acts on every tracked popup of eType. Land, event land and bank popups are removed at once
	/// and their panel alpha is set to zero, with an error logged if they have no UIPanel. Other
	/// types play CloseStart.
	/// </summary>
	public void RemoveGamePopupUi(MB_POPUP_TYPE eType, float fDelayTime = 0)
	{
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].m_eType == eType)
			{
				if (ISCloseSkipEtype(eType))
				{
					UIPanel popupPanel = m_listPopupUi[i].GetComponent<UIPanel>();
					if (popupPanel != null)
					{
						m_listPopupUi[i].Remove();
						popupPanel.alpha = 0;
					}
					else
					{
						Debug.LogError("popupPanel Null");
					}
				}
				else
					m_listPopupUi[i].CloseStart();
			}
		}
	}

	/// <summary>
	/// True when a LAND_INFO popup is active in the hierarchy. Unlike IsPopupOpenByMe, this check
	/// respects inactive parents.
	/// </summary>
	public bool IsSkillPopupView()
	{
		bool bIsView = false;

		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].m_eType == MB_POPUP_TYPE.LAND_INFO)
			{
				if (m_listPopupUi[i].gameObject.activeInHierarchy)
				{
					bIsView = true;
				}
			}
		}

		return bIsView;
	}

	/// <summary>
	/// Returns the first land, event land or bank popup in list order, whether or not it is shown,
	/// or null if none has been loaded.
	/// </summary>
	public MBInGamePopupUi GetLandPopup()
	{
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].m_eType == MB_POPUP_TYPE.LAND_INFO || m_listPopupUi[i].m_eType == MB_POPUP_TYPE.EVENT_LAND_INFO || m_listPopupUi[i].m_eType == MB_POPUP_TYPE.BANK_POPUP)
			{
				return m_listPopupUi[i];
			}
		}

		return null;
	}

	/// <summary>
	/// First popup of this type in list order, shown or not. Since AddGamePopupUi keeps one popup
	/// per type, this is the only one.
	/// </summary>
	public MBInGamePopupUi GetGamePopupUi(MB_POPUP_TYPE eType)
	{
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].m_eType == eType)
			{
				return m_listPopupUi[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Writes each tracked popup's index and type to the log, front first.
	/// </summary>
	public void LogGamePopupUi()
	{
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			Debug.Log4(string.Format("\t[{0}]{1}", i, m_listPopupUi[i].m_eType.ToString()));
		}
	}

	/// <summary>
	/// 사용자 정보
	/// </summary>
	public void AddPopup_UserInfo(MB_CHESSMAN eOrder, MBInfoCharacterData usingCharacter, MBInfoDiceData usingDiceData, List<MBInt> listBuffCount )
	{
		// Returns early when a user info popup is already open, unfinished and active for the same
		// eOrder. Opening it for another piece reuses the single USER_INFO instance and refills
		// it.
		bool isSameOpenPopup = false;
		for (int i = 0; i < m_listPopupUi.Count; i++) {
			if (m_listPopupUi [i].m_eType == MB_POPUP_TYPE.USER_INFO && m_listPopupUi[i].m_bFinished == false && m_listPopupUi[i].gameObject.activeSelf && Instance().m_emUserInfoChessMan == eOrder) {
				isSameOpenPopup = true;
				break;
			}
		}

		if (isSameOpenPopup) {
			return;
		}

		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.USER_INFO, true, true);
		// Cached before the null check, so IsOpenPopupUserInfo always follows the latest attempt.
		// A failed load stores null, which that property reports as closed.
		m_popupUserInfo = objPopupUI as Popup_UserInfo;

		if (objPopupUI == null)
		{
			return;
		}

		objPopupUI.transform.localScale = Vector3.one;

		// Stores the order on the shared instance, which is this object when reached through
		// Instance(). The same field is written again at the end of the method.
		Instance().m_emUserInfoChessMan = eOrder;
	

		MBChessMan objChessMan = MBChessManManager.Instance().GetChessManByOrder(eOrder);
		// Fills the popup from the chess piece at eOrder; the second argument is passed as null.
		objPopupUI.GetComponent<Popup_UserInfo>().SetData(objChessMan, null);

		m_emUserInfoChessMan = eOrder;
	}

	public MBInGamePopupUi AddPopup_LadderGame()
	{
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.LADDER_GAME);

		return objPopupUI;
	}

	/// <summary>
	/// The bank popup's FMPopupBank component is cached on the first open and reused afterwards.
	/// This relies on the same bank popup object staying in the list.
	/// </summary>
	public void AddPopup_Bank()
	{
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.BANK_POPUP);

		if (objPopupUI == null)
		{
			return;
		}

		if (m_popupBank == null)
		{
			m_popupBank = objPopupUI.GetComponent<FMPopupBank>();
		}

		m_popupBank.SetInfo();
	}
	/// <summary>
	/// Shows LAST_PANG_END and, when the prefab has a Root/Label child, replaces its text with the
	/// end-of-game message.
	/// </summary>
	public MBInGamePopupUi AddPopup_End()
	{
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.LAST_PANG_END);
		Transform objChild = objPopupUI.transform.Find("Root/Label");
		if (objChild != null)
		{
			objChild.GetComponent<UILabel>().text = MBText.ingame_popup_milgi_impossible;
		}
		return objPopupUI;
	}
	public MBInGamePopupUi AddPopup_TravelLimit()
	{
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.TRAVEL_LIMIT);

		return objPopupUI;
	}

	/// <summary>
	/// Formats the limit from MBGlobal.MaxMultyOlympic into the label at Root/Label, when that
	/// child exists.
	/// </summary>
	public MBInGamePopupUi AddPopup_OlympicMax()
	{
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.OLYMPIC_MAX);
		Transform objChild = objPopupUI.transform.Find("Root/Label");
		if (objChild != null)
		{
			string str = string.Format(MBText.popup_olympic_max_text, MBGlobal.Instance().MaxMultyOlympic);
			objChild.GetComponent<UILabel>().text = str;
		}
		return objPopupUI;
	}

	public MBInGamePopupUi AddPopup_ReasonOfEnd()
	{
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.REASON_OF_END);

		return objPopupUI;
	}

	public MBInGamePopupUi AddPopup_LastPang()
	{
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.LAST_PANG);

		return objPopupUI;
	}

	/// <summary>
	/// Fills the event land popup for a special board square. nGap is the distance GetLandGap
	/// reports from the local player's current land to objLand, and 0 means the player stands on
	/// it. The popup is tagged with the land id, every layout group is hidden, and only the group
	/// for eMapType is turned back on.
	/// </summary>
	public void addPopup_EventLandInfo(MBLand objLand, eMAP_TYPE eMapType)
	{
		if (objLand == null) return;

		MBChessMan objChessMan = MBChessManManager.Instance().GetChessManByOrder(MBChessManManager.Instance().e_LocalUserOrder);
		MBLand objCurrentLand = objChessMan.GetCurrentLand();

		int nGap = MBLandManager.Instance().GetLandGap(objCurrentLand.n_Id, objLand.n_Id);
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.EVENT_LAND_INFO);

		if (objPopupUI == null)
		{
			return;
		}

		// Records which land the popup describes, so other code can read it from the popup.
		objPopupUI.m_nLandId = objLand.n_Id;

		double fLandPrice = 0;

		// Hides type_1, type_2, type_3 and any other root child, so a reused popup keeps no group
		// from the previous square.
		for (int k = 0; k < objPopupUI.m_objRoot.transform.childCount; k++)
		{
			objPopupUI.m_objRoot.transform.GetChild(k).gameObject.SetActive(false);
		}

		switch (eMapType)
		{
			// Start square, type_1 layout. The title, subject and content lines switch between the
			// normal and the competition text sets.
			case eMAP_TYPE.TYPE_START:
				fLandPrice = MBEventLand.Instance().GetPrice(eMAP_TYPE.TYPE_START);
				objPopupUI.m_objRoot.transform.Find("type_1").gameObject.SetActive(true);

				if (MBGlobal.Instance().IsCompetition)
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_1").GetComponent<UILabel>().text = MBText.ingame_popup_start_title;
				else
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_1").GetComponent<UILabel>().text = MBText.ingame_popup_start_title1;

                if (MBGlobal.Instance().IsCompetition)
                    objPopupUI.m_objRoot.transform.Find("type_1/Edit_1/Edit_1_1").GetComponent<UILabel>().text = MBText.ingame_popup_start_title;
                else
                    objPopupUI.m_objRoot.transform.Find("type_1/Edit_1/Edit_1_1").GetComponent<UILabel>().text = MBText.ingame_popup_start_title1;

                UILabel type1NumberText = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2").GetComponent<UILabel>();
				UILabel type1Text = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2/text").GetComponent<UILabel>();
				UILabel type1TextMe = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2/text_me").GetComponent<UILabel>();
				// Distance row: on the player's own square the number is blanked and the
				// my-position text is shown. Otherwise the number is printed with the count text,
				// so nGap 3 shows 3 followed by that text. Every case below repeats this pattern.
				if (nGap == 0)
				{
					type1NumberText.text = string.Empty;
					type1Text.gameObject.SetActive(false);
					type1TextMe.text = MBText.popup_land_my_position;
					type1TextMe.gameObject.SetActive(true);
				}
				else
				{
					type1NumberText.text = nGap.ToString();
					type1Text.gameObject.SetActive(true);
					type1Text.text = MBText.popup_land_count;
					type1TextMe.gameObject.SetActive(false);
				}

				if (!MBGlobal.Instance().IsCompetition)
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_3").GetComponent<UILabel>().text = string.Format(MBText.ingame_popup_start_subject, MBUtil.GetMoneyStringTwoLayer(fLandPrice,false));
				else
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_3").GetComponent<UILabel>().text = string.Format(MBText.ingame_popup_start_subject1, MBUtil.GetMoneyStringTwoLayer(fLandPrice, false));

				if (!MBGlobal.Instance().IsCompetition)
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_4").GetComponent<UILabel>().text = MBText.ingame_popup_start_content;
				else
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_4").GetComponent<UILabel>().text = MBText.ingame_popup_start_content1;

				objPopupUI.m_objRoot.transform.Find("type_1/Pop_Bg_2").gameObject.SetActive(true);
				objPopupUI.m_objRoot.transform.Find("type_1/Pop_Bg_3").GetComponent<UISprite>().spriteName = "PopupLand_down_img";
				break;

			// Prison square uses type_3, which has three extra info rows under Pop_Bg_5, Pop_Bg_6
			// and Pop_Bg_7.
			case eMAP_TYPE.TYPE_PRISON:
				fLandPrice = MBEventLand.Instance().GetPrice(eMAP_TYPE.TYPE_PRISON);
				objPopupUI.m_objRoot.transform.Find("type_3").gameObject.SetActive(true);
				objPopupUI.m_objRoot.transform.Find("type_3/Edit_1").GetComponent<UILabel>().text = MBText.ingame_popup_jail_title;
				objPopupUI.m_objRoot.transform.Find("type_3/Edit_1/Edit_1_1").GetComponent<UILabel>().text = MBText.ingame_popup_jail_title;

				type1NumberText = objPopupUI.m_objRoot.transform.Find("type_3/Edit_2").GetComponent<UILabel>();
				type1Text = objPopupUI.m_objRoot.transform.Find("type_3/Edit_2/text").GetComponent<UILabel>();
				type1TextMe = objPopupUI.m_objRoot.transform.Find("type_3/Edit_2/text_me").GetComponent<UILabel>();
				if (nGap == 0)
				{
					type1NumberText.text = string.Empty;
					type1Text.gameObject.SetActive(false);
					type1TextMe.text = MBText.popup_land_my_position;
					type1TextMe.gameObject.SetActive(true);
				}
				else
				{
					type1NumberText.text = nGap.ToString();
					type1Text.gameObject.SetActive(true);
					type1Text.text = MBText.popup_land_count;
					type1TextMe.gameObject.SetActive(false);
				}
				objPopupUI.m_objRoot.transform.Find("type_3/Edit_3").GetComponent<UILabel>().text = string.Format(MBText.ingame_popup_jail_subject, MBUtil.GetMoneyStringTwoLayer(fLandPrice, false));
				objPopupUI.m_objRoot.transform.Find("type_3/Edit_4").GetComponent<UILabel>().text = MBText.ingame_popup_jail_content;
				objPopupUI.m_objRoot.transform.Find("type_3/Pop_Bg_2").gameObject.SetActive(true);
				objPopupUI.m_objRoot.transform.Find("type_3/Pop_Bg_3").GetComponent<UISprite>().spriteName = "PopupLand_left_img";
				objPopupUI.m_objRoot.transform.Find("type_3/Pop_Bg_5/Edit_5").GetComponent<UILabel>().text = MBText.popup_land_prison_info_3;
				objPopupUI.m_objRoot.transform.Find("type_3/Pop_Bg_6/Edit_5").GetComponent<UILabel>().text = MBText.popup_land_prison_info_2;
				objPopupUI.m_objRoot.transform.Find("type_3/Pop_Bg_7/Edit_5").GetComponent<UILabel>().text = MBText.popup_land_prison_info_4;
				break;

			case eMAP_TYPE.TYPE_OLYMPIC:
				objPopupUI.m_objRoot.transform.Find("type_1").gameObject.SetActive(true);
					
				// For the olympic square fLandPrice holds a count, not money: the next olympic
				// number, m_nOlypicCnt + 1. After 2 olympics the text shows 3, formatted directly
				// rather than as a money string.
				fLandPrice = MBLandManager.Instance().m_nOlypicCnt + 1;
				objPopupUI.m_objRoot.transform.Find("type_1/Edit_1").GetComponent<UILabel>().text = MBText.ingame_popup_bust_title;
				objPopupUI.m_objRoot.transform.Find("type_1/Edit_1/Edit_1_1").GetComponent<UILabel>().text = MBText.ingame_popup_bust_title;

				type1NumberText = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2").GetComponent<UILabel>();
				type1Text = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2/text").GetComponent<UILabel>();
				type1TextMe = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2/text_me").GetComponent<UILabel>();
				if (nGap == 0)
				{
					type1NumberText.text = string.Empty;
					type1Text.gameObject.SetActive(false);
					type1TextMe.text = MBText.popup_land_my_position;
					type1TextMe.gameObject.SetActive(true);
				}
				else
				{
					type1NumberText.text = nGap.ToString();
					type1Text.gameObject.SetActive(true);
					type1Text.text = MBText.popup_land_count;
					type1TextMe.gameObject.SetActive(false);
				}

				objPopupUI.m_objRoot.transform.Find("type_1/Edit_3").GetComponent<UILabel>().text = string.Format(MBText.ingame_popup_bust_subject, fLandPrice);
				objPopupUI.m_objRoot.transform.Find("type_1/Edit_4").GetComponent<UILabel>().text = MBText.ingame_popup_bust_content;
				objPopupUI.m_objRoot.transform.Find("type_1/Pop_Bg_2").gameObject.SetActive(true);
				objPopupUI.m_objRoot.transform.Find("type_1/Pop_Bg_3").GetComponent<UISprite>().spriteName = "PopupLand_up_img";

				break;

			// Travel square: price from MBEventLand, type_1 layout and the right-pointing image.
			case eMAP_TYPE.TYPE_TRAVEL:
				fLandPrice = MBEventLand.Instance().GetPrice(eMAP_TYPE.TYPE_TRAVEL);
				objPopupUI.m_objRoot.transform.Find("type_1").gameObject.SetActive(true);
				objPopupUI.m_objRoot.transform.Find("type_1/Edit_1").GetComponent<UILabel>().text = MBText.ingame_popup_travel_title;
                objPopupUI.m_objRoot.transform.Find("type_1/Edit_1/Edit_1_1").GetComponent<UILabel>().text = MBText.ingame_popup_travel_title;

                type1NumberText = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2").GetComponent<UILabel>();
				type1Text = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2/text").GetComponent<UILabel>();
				type1TextMe = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2/text_me").GetComponent<UILabel>();
				if (nGap == 0)
				{
					type1NumberText.text = string.Empty;
					type1Text.gameObject.SetActive(false);
					type1TextMe.text = MBText.popup_land_my_position;
					type1TextMe.gameObject.SetActive(true);
				}
				else
				{
					type1NumberText.text = nGap.ToString();
					type1Text.gameObject.SetActive(true);
					type1Text.text = MBText.popup_land_count;
					type1TextMe.gameObject.SetActive(false);
				}
				objPopupUI.m_objRoot.transform.Find("type_1/Edit_3").GetComponent<UILabel>().text = string.Format(MBText.ingame_popup_travel_subject, MBUtil.GetMoneyStringTwoLayer(fLandPrice, false));
				objPopupUI.m_objRoot.transform.Find("type_1/Edit_4").GetComponent<UILabel>().text = MBText.ingame_popup_travel_content;
				objPopupUI.m_objRoot.transform.Find("type_1/Pop_Bg_2").gameObject.SetActive(true);
				objPopupUI.m_objRoot.transform.Find("type_1/Pop_Bg_3").GetComponent<UISprite>().spriteName = "PopupLand_right_img";

				break;

			// Donation square uses type_2, which has no Edit_3 or Pop_Bg_2 here, so the price goes
			// into the content line instead.
			case eMAP_TYPE.TYPE_GIVE:
				fLandPrice = MBEventLand.Instance().GetPrice(eMAP_TYPE.TYPE_GIVE);
				objPopupUI.m_objRoot.transform.Find("type_2").gameObject.SetActive(true);
				objPopupUI.m_objRoot.transform.Find("type_2/Edit_1").GetComponent<UILabel>().text = MBText.ingame_popup_donation_title;
                objPopupUI.m_objRoot.transform.Find("type_2/Edit_1/Edit_1_1").GetComponent<UILabel>().text = MBText.ingame_popup_donation_title;

                type1NumberText = objPopupUI.m_objRoot.transform.Find("type_2/Edit_2").GetComponent<UILabel>();
				type1Text = objPopupUI.m_objRoot.transform.Find("type_2/Edit_2/text").GetComponent<UILabel>();
				type1TextMe = objPopupUI.m_objRoot.transform.Find("type_2/Edit_2/text_me").GetComponent<UILabel>();
				if (nGap == 0)
				{
					type1NumberText.text = string.Empty;
					type1Text.gameObject.SetActive(false);
					type1TextMe.text = MBText.popup_land_my_position;
					type1TextMe.gameObject.SetActive(true);
				}
				else
				{
					type1NumberText.text = nGap.ToString();
					type1Text.gameObject.SetActive(true);
					type1Text.text = MBText.popup_land_count;
					type1TextMe.gameObject.SetActive(false);
				}
				objPopupUI.m_objRoot.transform.Find("type_2/Edit_4").GetComponent<UILabel>().text = string.Format(MBText.ingame_popup_donation_content, MBUtil.GetMoneyStringTwoLayer(fLandPrice, false));
				objPopupUI.m_objRoot.transform.Find("type_2/Pop_Bg_3").GetComponent<UISprite>().spriteName = "PopupLand_donation_img";

				break;

			// Lucky square shows the prize kept in m_dTaxInven on the shared instance. Competition
			// mode swaps title, texts and sprite for the salary variants.
			case eMAP_TYPE.TYPE_LUCKY:
				fLandPrice = Instance().m_dTaxInven;
				objPopupUI.m_objRoot.transform.Find("type_1").gameObject.SetActive(true);

				if (MBGlobal.Instance().IsCompetition)
				{
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_1").GetComponent<UILabel>().text = MBText.ingame_popup_lucky_title1;
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_1/Edit_1_1").GetComponent<UILabel>().text = MBText.ingame_popup_lucky_title1;
				}
				else
				{
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_1").GetComponent<UILabel>().text = MBText.ingame_popup_lucky_title;
                    objPopupUI.m_objRoot.transform.Find("type_1/Edit_1/Edit_1_1").GetComponent<UILabel>().text = MBText.ingame_popup_lucky_title;
                }

				type1NumberText = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2").GetComponent<UILabel>();
				type1Text = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2/text").GetComponent<UILabel>();
				type1TextMe = objPopupUI.m_objRoot.transform.Find("type_1/Edit_2/text_me").GetComponent<UILabel>();
				if (nGap == 0)
				{
					type1NumberText.text = string.Empty;
					type1Text.gameObject.SetActive(false);
					type1TextMe.text = MBText.popup_land_my_position;
					type1TextMe.gameObject.SetActive(true);
				}
				else
				{
					type1NumberText.text = nGap.ToString();
					type1Text.gameObject.SetActive(true);
					type1Text.text = MBText.popup_land_count;
					type1TextMe.gameObject.SetActive(false);
				}
				if (MBGlobal.Instance().IsCompetition)
				{
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_3").GetComponent<UILabel>().text = string.Format(MBText.ingame_popup_lucky_subject1, MBUtil.GetMoneyStringTwoLayer(fLandPrice, false));
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_4").GetComponent<UILabel>().text = MBText.ingame_popup_lucky_content1;
				}
				else
				{
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_3").GetComponent<UILabel>().text = string.Format(MBText.ingame_popup_lucky_subject, MBUtil.GetMoneyStringTwoLayer(fLandPrice, false));
					objPopupUI.m_objRoot.transform.Find("type_1/Edit_4").GetComponent<UILabel>().text = MBText.ingame_popup_lucky_content;
				}
				objPopupUI.m_objRoot.transform.Find("type_1/Pop_Bg_2").gameObject.SetActive(true);

				if (MBGlobal.Instance().IsCompetition)
				{
					objPopupUI.m_objRoot.transform.Find("type_1/Pop_Bg_3").GetComponent<UISprite>().spriteName = "PopupLand_salary_img";
				}
				else
				{
					objPopupUI.m_objRoot.transform.Find("type_1/Pop_Bg_3").GetComponent<UISprite>().spriteName = "PopupLand_luck_img";
				}
				break;

			// Gold key square shows no price; only the title, distance and content are set.
			case eMAP_TYPE.TYPE_GOLDKEY:
				objPopupUI.m_objRoot.transform.Find("type_2").gameObject.SetActive(true);
				objPopupUI.m_objRoot.transform.Find("type_2/Edit_1").GetComponent<UILabel>().text = MBText.ingame_popup_goldkey_title;
                objPopupUI.m_objRoot.transform.Find("type_2/Edit_1/Edit_1_1").GetComponent<UILabel>().text = MBText.ingame_popup_goldkey_title;

                type1NumberText = objPopupUI.m_objRoot.transform.Find("type_2/Edit_2").GetComponent<UILabel>();
				type1Text = objPopupUI.m_objRoot.transform.Find("type_2/Edit_2/text").GetComponent<UILabel>();
				type1TextMe = objPopupUI.m_objRoot.transform.Find("type_2/Edit_2/text_me").GetComponent<UILabel>();
				if (nGap == 0)
				{
					type1NumberText.text = string.Empty;
					type1Text.gameObject.SetActive(false);
					type1TextMe.text = MBText.popup_land_my_position;
					type1TextMe.gameObject.SetActive(true);
				}
				else
				{
					type1NumberText.text = nGap.ToString();
					type1Text.gameObject.SetActive(true);
					type1Text.text = MBText.popup_land_count;
					type1TextMe.gameObject.SetActive(false);
				}
				objPopupUI.m_objRoot.transform.Find("type_2/Edit_4").GetComponent<UILabel>().text = MBText.ingame_popup_goldkey_content;
				objPopupUI.m_objRoot.transform.Find("type_2/Pop_Bg_3").GetComponent<UISprite>().spriteName = "PopupLand_goldkey_img";

				break;
		}
	}

	/// <summary>
	/// 랜드 정보
	/// </summary>
	/// <param name="objLand"></param>
	public void AddPopup_LandInfo(MBLand objLand)
	{
		// A null land is ignored; otherwise the work is done by RecvCommGameLandInfoDetail.
		if (objLand == null)
		{
			return;
		}

		RecvCommGameLandInfoDetail(objLand);
	}

	public void RecvCommGameLandInfoDetail(MBLand objLand)
	{
		// Shows LAND_INFO, caches its PopupLandInfo on first use, tags the popup with the land id
		// and lets the component fill itself from objLand. The cache assumes the same land info
		// object stays alive.
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.LAND_INFO);
		if (null == objPopupUI)
		{
			return;
		}

		//  캐스팅
		if (m_popupLandInfo == null)
		{
			m_popupLandInfo = objPopupUI.GetComponent<PopupLandInfo>();
		}

		objPopupUI.m_nLandId = objLand.n_Id;

		m_popupLandInfo.SetInfo(objLand);
	}

	/// <summary>
	/// Recursively adds n_SrcDepth to every UIWidget in the subtree, so relative order inside it is
	/// kept. Depths 10 and 12 with offset 5 become 15 and 17. Objects without a widget are passed
	/// through to their children.
	/// </summary>
	public void SetCardDepth(GameObject obj_Src, int n_SrcDepth)
	{
		if (obj_Src == null)
		{
			return;
		}

		UIWidget objWidget = obj_Src.GetComponent<UIWidget>();
		if (objWidget != null)
		{
			objWidget.depth += n_SrcDepth;
		}

		for (int i = 0; i < obj_Src.transform.childCount; i++)
		{
			SetCardDepth(obj_Src.transform.GetChild(i).gameObject, n_SrcDepth);
		}
	}

	/// <summary>
	/// Shows LINKMAKE with its buttons usable and returns it, or null when loading fails.
	/// </summary>
	public MBInGamePopupUi AddPopupLinkMake()
	{
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.LINKMAKE, true, false);

		if (objPopupUI == null)
			return null;

		return objPopupUI;
	}
	/// <summary>
	/// 액션 카드 [건설권 구매 바로 건설]
	/// </summary>
	public MBInGamePopupUi AddPopup_Buy_Land(MBChessMan objChessMan, MBLand objLand, double dLandPrice, double dBuyPrice, double dSalePrice, int salePercent)
	{
		// A null piece or land returns null before any popup is opened.
		if (objChessMan == null || objLand == null)
		{
			return null;
		}

		// The buy popup's PopupBuyLand is cached on the first open. SetInfo receives the land,
		// cost, purchase and discounted prices, the gold card flag for this land id, and the
		// discount percent.
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.BUY_LAND, true, false);
		objPopupUI.NoOwnerBtn(MB_AUTOPLAYTYPE.BUY_NO_ONWER);

		if (objPopupUI == null)
		{
			return null;
		}

		//  캐스팅
		if (m_popupBuyLand == null)
			m_popupBuyLand = objPopupUI.GetComponent<PopupBuyLand>();
        
		m_popupBuyLand.SetInfo(objLand, dLandPrice, dBuyPrice, dSalePrice, this.IsGoldCardBlock(objLand.n_Id), salePercent);
		
		return objPopupUI;
	}

	/// <summary>
	/// A land counts as gold card land only outside the in-game tutorial. An unknown land id gives
	/// false.
	/// </summary>
	private bool IsGoldCardBlock(int blockNum)
	{
		if (MBTutorialManager.Instance().IsIngameTutorial)
		{
			return false;
		}

		MBLand land = MBLandManager.Instance().GetLandById(blockNum);
		if (land == null)
		{
			return false;
		}

		return land.m_bGoldKeyLand;
	}
	
	/// <summary>
	/// 액션 카드 [황금의 건설증 바로 건설]
	/// </summary>
	public void AddPopup_CardBuildingSelect(MBChessMan objChessMan, MBLand objLand, double dLandPrice, double dBuyPrice, double dSalePrice)
	{
		// Card building prompt built inside the generic YES_OR_NO popup. Nation art and name come
		// from the land's nation. Btn_1 shows the build text and dBuyPrice, Btn_2 the cancel text,
		// and the cost rows show dLandPrice and dSalePrice. Owned cards of that nation are listed
		// below, and the sub type is set last so the YES_OR_NO handler can tell this prompt apart.
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.YES_OR_NO);

		if (objPopupUI == null)
		{
			return;
		}

		// This check runs after the popup is already shown, so null arguments leave it open with
		// its previous content.
		if (objChessMan == null || objLand == null)
			return;

		UISprite objNationSprite = objPopupUI.m_objRoot.transform.Find("NationImg").GetComponent<UISprite>();
		objNationSprite.spriteName = objLand.obj_LandData.m_objNation.m_strSpriteName;

		UILabel objNationText = objPopupUI.m_objRoot.transform.Find("NationText").GetComponent<UILabel>();
		objNationText.text = objLand.obj_LandData.m_objNation.m_strName;

		UILabel objBtn1Edit1 = objPopupUI.m_objRoot.transform.Find("Btn_1").Find("Edit_1").GetComponent<UILabel>();
		objBtn1Edit1.text = MBText.popup_build_text;
		UILabel objBtn1Edit2 = objPopupUI.m_objRoot.transform.Find("Btn_1").Find("Edit_2").GetComponent<UILabel>();
		objBtn1Edit2.text = MBUtil.GetMoneyStringTwoLayer(dBuyPrice,false);

		UILabel objBtnEdit1 = objPopupUI.m_objRoot.transform.Find("Btn_2").Find("Edit_1").GetComponent<UILabel>();
		objBtnEdit1.text = MBText.button_friend_add_cance;

		UILabel objLandCostEdit1 = objPopupUI.m_objRoot.transform.Find("LandCost").Find("Text").GetComponent<UILabel>();
		objLandCostEdit1.text = MBText.popup_build_cost;
		UILabel objLandCostEdit2 = objPopupUI.m_objRoot.transform.Find("LandCost").Find("Cost").GetComponent<UILabel>();
		objLandCostEdit2.text = MBUtil.GetMoneyStringTwoLayer(dLandPrice,false);

		UILabel objLandSaleEdit1 = objPopupUI.m_objRoot.transform.Find("LandSale").Find("Text").GetComponent<UILabel>();
		objLandSaleEdit1.text = MBText.popup_build_cost_sale;
		UILabel objLandSaleEdit2 = objPopupUI.m_objRoot.transform.Find("LandSale").Find("Cost").GetComponent<UILabel>();
		objLandSaleEdit2.text = MBUtil.GetMoneyStringTwoLayer(dSalePrice,false);

		GameObject objCardGrid = objPopupUI.m_objRoot.transform.Find("CardList").Find("CardGrid").gameObject;

		// Removes old cards from the grid back to front. DestroyImmediate lowers childCount at
		// once, so iterating forward would skip children.
		for (int i = objCardGrid.transform.childCount - 1; i >= 0; i--)
		{
			MBUtil.DestroyImmediateObject(objCardGrid.transform.GetChild(i).gameObject);
		}

		// 카드 넣어주기
		List<MBInfoCard> listCard = new List<MBInfoCard>();

		// Keeps only cards of this land's nation that sit in a nation deck, meaning m_deckNation
		// is above zero.
		for (int i = 0; i < MBUserInfo.Instance.listCard.Count; i++)
		{
			if (MBUserInfo.Instance.listCard[i].nationCode == objLand.obj_LandData.m_objNation.m_eNation)
			{
				if (MBUserInfo.Instance.listCard[i].m_deckNation > 0)
				{
					listCard.Add(MBUserInfo.Instance.listCard[i]);
				}
			}
		}

		for (int i = 0; i < listCard.Count; i++)
		{
			MBInfoCard objCardData = listCard[i];

			if (objCardData != null)
			{
				GameObject objCard = MBUtil.LoadCardPrefab<MBRouletteFrame>(objCardGrid);
				MBRouletteFrame objNormalCard = objCard.GetComponent<MBRouletteFrame>();
				// Cards are placed by hand 183 units apart at y -18 and scale 0.35, so the first
				// three land at x 0, 183 and 366. Free cards get no frame image.
				objNormalCard.SetCard(objCardData, 431, false);
				if (MBUtil.IsFreeCard(objCardData))
					objNormalCard.SetFrameImage(MB_CARD_GRADE.NULL); // 프리 카드의 경우 보드판에는 아무것도 이미지를 셋팅하지 않는다.

				objCard.transform.localPosition = new Vector3(183 * i, -18f, 0);
				objCard.transform.localScale = Vector3.one * 0.35f;
			}

		}

		UILabel objCardListText = objPopupUI.m_objRoot.transform.Find("CardList").Find("Text").GetComponent<UILabel>();
		GameObject objCardListCardGridObj = objPopupUI.m_objRoot.transform.Find("CardList").Find("CardGrid").gameObject;
		GameObject objCardListBgGridObj = objPopupUI.m_objRoot.transform.Find("CardList").Find("BgGrid").gameObject;
		// An empty grid shows the fallback text instead of the card and background grids.
		if (objCardGrid.transform.childCount == 0)
		{
			objCardListCardGridObj.SetActive(false);
			objCardListBgGridObj.SetActive(false);
			objCardListText.gameObject.SetActive(true);
		}
		else
		{
			objCardListCardGridObj.SetActive(true);
			objCardListBgGridObj.SetActive(true);
			objCardListText.gameObject.SetActive(false);
		}

		// Turns on the enabled coloring of the first button.
		objPopupUI.m_listButton[0].EnableButtonColor(true);

		objPopupUI.m_eSubType = MB_POPUP_SUB_TYPE.CARD_BUILDING_SELECT;
	}

	/// <summary>
	/// 랜드 점령 [내땅으로 만들기/땅 구매/공짜 통행패스권]
	/// </summary>
	public MBInGamePopupUi AddPopup_Transfer(MBChessMan objChessMan, MBLand objLand)
	{
		// Takeover popup. It returns null for missing arguments or a failed load, caches
		// PopupTakeOverLand on first use, sets the auto-play button mode for this case and lets
		// the component fill in the piece and land.
		if (objChessMan == null || objLand == null)
		{
			return null;
		}

		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.TRANSFER_SELECT, true, false);

		if (objPopupUI == null)
		{
			return null;
		}

		//  캐스팅
		if (m_popupTakeOverLand == null)
		{
			m_popupTakeOverLand = objPopupUI.GetComponent<PopupTakeOverLand>();
		}

		objPopupUI.NoOwnerBtn(MB_AUTOPLAYTYPE.OTHERS_TO_MINE_SELECTING);
		m_popupTakeOverLand.SetInfo(objChessMan, objLand);

		return objPopupUI;
	}

	/// <summary>
	/// 부동산 공공 양도권
	/// 무료 1일 이벤트 2017.09.21 로직으로 변경
	/// </summary>
	public void AddPopup_GoldKey_Transfer_new(MBChessMan objChessMan, MBLand objLand)
	{
		// Free pass variant. FMFreePassPopup fills the popup from the chess piece alone; objLand
		// is only checked for null.
		if (objChessMan == null || objLand == null)
		{
			return;
		}

		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.GOLDKEY_TRANSFER_SELECT, true, false);

		if (objPopupUI == null)
		{
			return;
		}

		FMFreePassPopup objPopup = objPopupUI.transform.GetComponent<FMFreePassPopup>();
		if (objPopup == null)
		{
			return;
		}
		objPopup.SetData(objChessMan);
	}

	/// <summary>
	/// Free pass layout filled by hand. With free passes remaining, Main_3 shows the count and
	/// Main_1 and Main_2 are hidden; without them, the pass card texts show instead. The cost row
	/// and the use button label are set in both cases, and the takeover tutorial text appears when
	/// a tutorial manager exists.
	/// </summary>
	public void AddPopup_GoldKey_Transfer(MBChessMan objChessMan, MBLand objLand)
	{
		if (objChessMan == null || objLand == null)
		{
			return;
		}

		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.GOLDKEY_TRANSFER_SELECT, true, false);

		if (objPopupUI == null)
		{
			return;
		}

		GameObject subTitle = objPopupUI.transform.Find("Root/Title").gameObject;
		GameObject obj_Main1 = objPopupUI.transform.Find("Root/Main_1").gameObject; 
		GameObject obj_Main2 = objPopupUI.transform.Find("Root/Main_2").gameObject;

		// Main_3 is optional in the prefab, so it is looked up once and guarded afterwards.
		Transform tfChild = objPopupUI.transform.Find("Root/Main_3");
		GameObject obj_Main3 = null;
		if (tfChild != null)
		{
			obj_Main3 = objPopupUI.transform.Find("Root/Main_3").gameObject;
		}

		GameObject obj_Main4_1 = objPopupUI.transform.Find("Root/Pop_Bg_2_1/Info_1").gameObject;
		GameObject obj_Main4_2 = objPopupUI.transform.Find("Root/Pop_Bg_2_1/Info_2").gameObject;

		// With 2 remaining passes, for instance, the use text is formatted with 2.
		if (objChessMan.FreePassRemainCnt > 0)
		{
			if (obj_Main3 != null)
			{
				if (subTitle != null)
				{
					MBNGUIUtil.SetLabelText(subTitle, MBText.random_item_pass_tile_text);
				}

				obj_Main3.SetActive(true);
				if (obj_Main1 != null)
					obj_Main1.SetActive(false);
				if (obj_Main2 != null)
					obj_Main2.SetActive(false);

				string txt = string.Format(MBText.random_item_pass_use_text, objChessMan.FreePassRemainCnt);
				MBNGUIUtil.SetLabelText(obj_Main3, txt);
			}
		}
		else
		{
			MBNGUIUtil.SetLabelText(subTitle, MBText.pass_tile_text);
			MBNGUIUtil.SetLabelText(obj_Main1, MBText.pass_card_name_text);

			if (obj_Main3 != null)
				obj_Main3.SetActive(false);
			if (obj_Main1 != null)
				obj_Main1.SetActive(true);
			if (obj_Main2 != null)
				obj_Main2.SetActive(true);
		}

		MBNGUIUtil.SetLabelText(obj_Main2, MBText.pass_use_text);
		MBNGUIUtil.SetLabelText(obj_Main4_1, MBText.passsale_cost_text);
		MBNGUIUtil.SetLabelText(obj_Main4_2, MBUtil.GetMoneyStringTwoLayer(objChessMan.PassSaleMoney,false));

		MBNGUIUtil.SetLabelText(objPopupUI.m_listButton[1].m_listEditElement[0].m_GameObj, MBText.pass_usebtn_text);

		objPopupUI.m_listButton[0].EnableButtonColor(true);

		// 튜토리얼 버튼 처리
		if (null != MBGamePlayManager.Instance().m_objTutorialManager)
		{
			MBGamePlayManager.Instance().m_objTutorialManager.ShowEventTutorialText(EVENT_TUTORIAL_TYPE.TAKEOVER);
		}
	}

	/// <summary>
	/// 감옥 선택
	/// </summary>
	public MBInGamePopupUi AddPopup_PrisonSelect(MBChessMan objChessMan)
	{
		// Prison exit choice. Button 1 pays the exit price in cash, button 2 uses an exit key, and
		// button 3 replaces button 2 when m_nKindTicket is 2.
		if (objChessMan == null)
		{
			return null;
		}

		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.PRISON_SELECT, true, false);

		if (objPopupUI == null)
		{
			return null;
		}

		// The second edit element of button 1 shows the exit price formatted as money.
		MBNGUIUtil.SetLabelText(objPopupUI.m_listButton[1].m_listEditElement[1].m_GameObj, MBUtil.GetMoneyStringTwoLayer(objChessMan.GetPrisonExitPrice(),false));

		// 돈 부족 처리
		GameObject obj_CashLock = null;
		// Both lock overlays are optional in the prefab and start hidden.
		Transform tf = objPopupUI.m_objRoot.transform.Find("lock");
		if (tf != null)
		{
			obj_CashLock = objPopupUI.m_objRoot.transform.Find("lock").gameObject;
		}
		GameObject obj_FreeLock = null;
		tf = objPopupUI.m_objRoot.transform.Find("lock_1");
		if (tf != null)
		{
			obj_FreeLock = objPopupUI.m_objRoot.transform.Find("lock_1").gameObject;
			if (obj_FreeLock != null)
				obj_FreeLock.SetActive(false);
		}

		if (obj_CashLock != null)
		{
			obj_CashLock.SetActive(false);
		}

		// The cash exit is locked when cash is below the exit price or a special mission prison is
		// in effect. The special mission flag is consumed here: it is set back to false after the
		// cash lock is shown, so it affects a single prison prompt.
		if (objChessMan.GetMoneyCash() < objChessMan.GetPrisonExitPrice() || MBGamePlayManager.Instance().IsSPMissionPrison)
		{
			if (MBGamePlayManager.Instance().IsSPMissionPrison)
			{
				if (obj_CashLock != null)
					obj_CashLock.SetActive(true);

				MBGamePlayManager.Instance().IsSPMissionPrison = false;
			}

			objPopupUI.m_listButton[1].EnableButtonColorForce(false);
			objPopupUI.m_listButton[1].ButtonFixed(true);
		}
		else 
		{
			objPopupUI.m_listButton[1].EnableButtonColorForce(true);
			objPopupUI.m_listButton[1].ButtonFixed(false);
		}

		// Without an exit key, button 2 is fixed and the free lock is shown; with one, the button
		// is recolored and unlocked.
		if (!objChessMan.IsHavePrisonExitKey())
		{
			objPopupUI.m_listButton[2].ButtonFixed(true);
			if (obj_FreeLock != null)
				obj_FreeLock.SetActive(true);
		}
		else
		{
			objPopupUI.m_listButton[2].EnableButtonColorForce(true);
			objPopupUI.m_listButton[2].ButtonFixed(false);
			if (obj_FreeLock != null)
            	obj_FreeLock.SetActive(false);
		}

		// Ticket kind 2 swaps the key button for the alternative button 3; any other value shows
		// button 2.
		if (objChessMan.m_nKindTicket == 2)
		{
			objPopupUI.m_listButton[2].m_GameObj.SetActive(false);
			objPopupUI.m_listButton[3].m_GameObj.SetActive(true);
		}
		else
		{
			objPopupUI.m_listButton[2].m_GameObj.SetActive(true);
			objPopupUI.m_listButton[3].m_GameObj.SetActive(false);
		}

		return objPopupUI;
	}

	/// <summary>
	/// 랜드 매각
	/// </summary>
	public void AddPopup_SellSelect(MBChessMan objChessMan)
	{
		// Sell prompt for a money shortfall. Button 1 shows the total sell price, element 0 the
		// amount owed and element 1 what would still be missing after selling.
		// UpdatePopup_SellSelectInfo refreshes the same three values later.
		if (objChessMan == null)
		{
			return;
		}

		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.SELL_SELECT);

		if (objPopupUI == null)
		{
			return;
		}

		double dSellMoney = objChessMan.GetTotalSellPrice();
		MBNGUIUtil.SetLabelText(objPopupUI.m_listButton[1].m_listEditElement[0].m_GameObj, MBUtil.GetMoneyStringTwoLayer(dSellMoney, false));
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, MBUtil.GetMoneyStringTwoLayer(objChessMan.GetMoneyToDeprived(), false));
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, MBUtil.GetMoneyStringTwoLayer(objChessMan.GetLackMoneyAfterCurrentLandSell(), false));

		// Loan button 2 follows IsLoanAvailable.
		if (objChessMan.IsLoanAvailable())
		{
			objPopupUI.m_listButton[2].EnableButtonColorForce(true);
			objPopupUI.m_listButton[2].ButtonFixed(false);
		}
		else
		{
			objPopupUI.m_listButton[2].EnableButtonColorForce(false);
			objPopupUI.m_listButton[2].ButtonFixed(true);
		}

		// Selling is blocked while GetLackMoneyAfterCurrentLandSell is above zero; a remaining 200
		// locks button 1, and 0 or less unlocks it.
		if (objChessMan.GetLackMoneyAfterCurrentLandSell() > 0)
		{
			objPopupUI.m_listButton[1].EnableButtonColorForce(false); 
			objPopupUI.m_listButton[1].ButtonFixed(true);
		}
		else
		{
			objPopupUI.m_listButton[1].EnableButtonColorForce(true);
			objPopupUI.m_listButton[1].ButtonFixed(false);
		}

		// 튜토리얼 버튼 처리
		if (null != MBGamePlayManager.Instance().m_objTutorialManager &&
			MBGamePlayManager.Instance().m_objTutorialManager.CheckEventTutorial(EVENT_TUTORIAL_TYPE.SELL))
		{
			// When the sell tutorial is pending, the loan tutorial is chained to run after it.
			// Otherwise the loan tutorial may show alone.
			MBGamePlayManager.Instance().m_objTutorialManager.ShowEventTutorialText(EVENT_TUTORIAL_TYPE.SELL, () => {
					MBGamePlayManager.Instance().m_objTutorialManager.ShowEventTutorialText(EVENT_TUTORIAL_TYPE.LOAN);
				});
		}
		else if (null != MBGamePlayManager.Instance().m_objTutorialManager &&
			MBGamePlayManager.Instance().m_objTutorialManager.CheckEventTutorial(EVENT_TUTORIAL_TYPE.LOAN))
		{
			MBGamePlayManager.Instance().m_objTutorialManager.ShowEventTutorialText(EVENT_TUTORIAL_TYPE.LOAN);
		}

	}
    /// <summary>
    /// Result popup for an angel help. nReson picks the message family: 0 toll, 1 tax, 2 mission,
    /// and any other value leaves the text empty. Each family then picks helper, payer or
    /// third-party wording, and when more than one help happened, the multiplier is formatted in
    /// for most variants.
    /// </summary>
    public void AddPopup_angelSelect(int nReson, double dAddMoney) {
        MBInGamePopupUi objPopupUI = null;

        MB_POPUP_TYPE popupType = MB_POPUP_TYPE.ANGEL_SELECT;

        objPopupUI = AddGamePopupUi(popupType);

        int nAngelCnt = MBGamePlayManager.Instance().m_angelData.m_nAngleHelpCnt;
        MBChessMan chessMan = MBChessManManager.Instance().GetLocalUser();

        MBChessMan chessMan_angel = MBGamePlayManager.Instance().m_angelData.m_angelHelper;
        MBChessMan chessMan_payer = MBGamePlayManager.Instance().m_angelData.m_angelPayer;

        Transform bonus = null;

        // The bonus block only shows for a local user who is neither helper nor payer, and only
        // when nAngelCnt is above 1. Sprite names are built from values: nReson 1 gives
        // txt_angel_bonus_title_1 and a multiplier of 2 gives txt_angel_bonus_x2.
        if (chessMan.e_Order != chessMan_angel.e_Order &&
            chessMan.e_Order != chessMan_payer.e_Order &&
            nAngelCnt > 1) {
            bonus = objPopupUI.m_objRoot.transform.Find("bonus");
            if (bonus != null) {
                GameObject objBonus = objPopupUI.m_objRoot.transform.Find("bonus").gameObject;
                if (objBonus != null) {
                    objBonus.SetActive(true);
                    UISprite bonusTitle = objBonus.transform.Find("text_title").GetComponent<UISprite>();
                    string bonusTitleName = string.Format("txt_angel_bonus_title_{0}", nReson);
                    bonusTitle.spriteName = bonusTitleName;

                    UISprite bonudXSp = objBonus.transform.Find("text_x").GetComponent<UISprite>();
                    bonusTitleName = string.Format("txt_angel_bonus_x{0}", MBGamePlayManager.Instance().m_angelData.m_fAngleMultyValue);
                    bonudXSp.spriteName = bonusTitleName;
                }
            }
        }
        else {
            bonus = objPopupUI.m_objRoot.transform.Find("bonus");
            if (bonus != null) {
                GameObject objBonus = objPopupUI.m_objRoot.transform.Find("bonus").gameObject;
                if (objBonus != null) {
					objBonus.SetActive(false);
                }
            }
        }
        // The result label at text/Label is optional; when it exists, its text is chosen by the
        // switch below.
        bonus = objPopupUI.m_objRoot.transform.Find("text/Label");
        if (bonus != null) {
            UILabel resultText = objPopupUI.m_objRoot.transform.Find("text/Label").GetComponent<UILabel>();
            if (resultText != null) {
                string resultTxt = string.Empty;
                switch (nReson) {
                    case 0:
                    if (MBGamePlayManager.Instance().m_angelData.m_angelHelper.e_Order == MBChessManManager.Instance().e_LocalUserOrder) {
							if(nAngelCnt == 1)
								resultTxt = MBText.ingame_angel_toll_result;
							else
								resultTxt = string.Format (MBText.ingame_angel_toll_result_multi, MBGamePlayManager.Instance().m_angelData.m_fAngleMultyValue);
						} else if (MBGamePlayManager.Instance().m_angelData.m_angelPayer.e_Order == MBChessManManager.Instance().e_LocalUserOrder) {
							if(nAngelCnt == 1)
								resultTxt = MBText.ingame_angel_toll_result_my_team;
							else
								resultTxt = string.Format (MBText.ingame_angel_toll_result_my_team_multi, MBGamePlayManager.Instance().m_angelData.m_fAngleMultyValue);
						}
                        else {
                            if(nAngelCnt == 1)
								resultTxt = MBText.ingame_angel_toll_result_other_team_once;
							else
								resultTxt = string.Format (MBText.ingame_angel_toll_result_other_team, MBGamePlayManager.Instance().m_angelData.m_fAngleMultyValue);
						}
                        break;
                    case 1:
                        if (MBGamePlayManager.Instance().m_angelData.m_angelHelper.e_Order == MBChessManManager.Instance().e_LocalUserOrder) {
							if(nAngelCnt == 1)
								resultTxt = MBText.ingame_angel_tax_result;
							else
								resultTxt = string.Format (MBText.ingame_angel_tax_result_multi, MBGamePlayManager.Instance().m_angelData.m_fAngleMultyValue);
						} else if (MBGamePlayManager.Instance().m_angelData.m_angelPayer.e_Order == MBChessManManager.Instance().e_LocalUserOrder) {
							if(nAngelCnt == 1)
								resultTxt = MBText.ingame_angel_tax_result_my_team;
							else
								resultTxt = string.Format (MBText.ingame_angel_tax_result_my_team_multi, MBGamePlayManager.Instance().m_angelData.m_fAngleMultyValue);
						}
                        else {
                            if(nAngelCnt == 1)
								resultTxt = MBText.ingame_angel_tax_result_other_team_once;
							else
								resultTxt = MBText.ingame_angel_tax_result_other_team;
						}
                        break;
                    case 2:
                        if (MBGamePlayManager.Instance().m_angelData.m_angelHelper.e_Order == MBChessManManager.Instance().e_LocalUserOrder) {
							if(nAngelCnt == 1)
								resultTxt = MBText.ingame_angel_mission_result;
							else
								resultTxt = string.Format (MBText.ingame_angel_mission_result_multi, MBGamePlayManager.Instance().m_angelData.m_fAngleMultyValue);
						} else if (MBGamePlayManager.Instance().m_angelData.m_angelPayer.e_Order == MBChessManManager.Instance().e_LocalUserOrder) {
							if(nAngelCnt == 1)
								resultTxt = MBText.ingame_angel_mission_result_my_team;
							else
								resultTxt = string.Format (MBText.ingame_angel_mission_result_my_team_multi, MBGamePlayManager.Instance().m_angelData.m_fAngleMultyValue);
						}
                        else {
                            if(nAngelCnt == 1)
								resultTxt = MBText.ingame_angel_mission_result_other_team_once;
							else
								resultTxt = MBText.ingame_angel_mission_result_other_team;
						}
                        break;
                    default:
                        break;
                }

                resultText.text = resultTxt;
            }
        }
    }

    /// <summary>
    /// Warning shown when a player faces bankruptcy while angel help is involved. The team color
    /// and profile picture come from curChessman. Both text groups start hidden; the local helper
    /// then sees text_me and everyone else sees text_all with a name and a message.
    /// </summary>
    public void AddPopupAngelWarring(MBChessMan curChessman) {
		MBInGamePopupUi objPopupUI = null;

        MB_POPUP_TYPE popupType = MB_POPUP_TYPE.ANGEL_SELECTING_HELPMAN;
        objPopupUI = AddGamePopupUi(popupType);

        Transform objTf = objPopupUI.m_objRoot.transform.Find("text/text_all");
        GameObject objTextAll = null;
        GameObject objTextMe = null;

        if (objTf != null) {
            objTextAll = objPopupUI.m_objRoot.transform.Find("text/text_all").gameObject;
        }

        objTf = objPopupUI.m_objRoot.transform.Find("text/text_me");
        if (objTf != null) {
            objTextMe = objPopupUI.m_objRoot.transform.Find("text/text_me").gameObject;
        }

        // Runs only when pic/Texture_bg exists. objTf keeps this result, and it also decides below
        // whether the name label is filled.
        objTf = objPopupUI.m_objRoot.transform.Find("pic/Texture_bg");
        if (objTf != null) {
            {
                UITexture SpOrder = objPopupUI.m_objRoot.transform.Find("pic/Texture_bg").GetComponent<UITexture>();
                SpOrder.color = MBUtil.GetCoupleBgColorTeam(curChessman.e_Team);
            }
            UITexture objCircleTexture = objPopupUI.m_objRoot.transform.Find("pic/Texture_pic").GetComponent<UITexture>();
            objCircleTexture.gameObject.SetActive(true);

			ImageDownloader objImageDownload = objCircleTexture.GetComponent<ImageDownloader>();
            if (objImageDownload != null)
				objImageDownload.RequestProfileFromURLOrCache(objCircleTexture, 128, 128, TextureFormat.RGB565, curChessman.m_strUserPicURL, MBImageDownload.Instance.GetDefaultProfile());

			{
				UISprite SpCircle = objPopupUI.m_objRoot.transform.Find("pic/Sprite_frame").GetComponent<UISprite>();
				SpCircle.spriteName = MBUtil.GetCoupleCircleColorNameTeam(curChessman.e_Team);
            }
        }

        if (objTextAll != null) {
            objTextAll.SetActive(false);
        }

        if (objTextMe != null) {
            objTextMe.gameObject.SetActive(false);
        }

        // Without angel data or a helper, both text groups stay hidden and the method ends.
        if (MBGamePlayManager.Instance().m_angelData == null || MBGamePlayManager.Instance().m_angelData.m_angelHelper == null)
        {
            return;
        }

        // Viewers other than the helper see the name of the payer when they are the payer
        // themselves, otherwise the helper's name.
        if (MBGamePlayManager.Instance().m_angelData.m_angelHelper.e_Order != MBChessManManager.Instance().e_LocalUserOrder) {
            if (objTextAll != null) {
                objTextAll.SetActive(true);
            }
			if (objTf != null) {
				UILabel helpMsgName = objPopupUI.m_objRoot.transform.Find("text/text_all/Label_name").GetComponent<UILabel>();
				if (helpMsgName != null) {
					string helperN = string.Empty;
					if (MBGamePlayManager.Instance().m_angelData.m_angelPayer.e_Order == MBChessManManager.Instance().e_LocalUserOrder) {
						helperN = MBGamePlayManager.Instance().m_angelData.m_angelPayer.str_Name;
					}
					else {
						helperN = MBGamePlayManager.Instance().m_angelData.m_angelHelper.str_Name;
					}

					// Names longer than 6 characters are cut and given a suffix, so ABCDEFGH
					// becomes ABCDEF...
					if (helperN.Length > 6) {
						helperN = helperN.Substring(0, 6);
						helperN = string.Format("{0}...", helperN);
					}

					helpMsgName.text = helperN;
				}

				//팀컬러 지정.
				Color textColor = new Color(1f, 1f, 1f, 1f);
				// The name color follows curChessman's team; teams not listed stay white.
				switch (curChessman.e_Team) {
					case MB_TEAM.TEAM_A_1: //팀 빨강.
						textColor = new Color(233f / 255f, 91f / 255f, 89f / 255f, 1f);
						break;
					case MB_TEAM.TEAM_A_2: //팀 분홍.
						textColor = new Color(251f / 255f, 116f / 255f, 165f / 255f, 1f);
						break;
					case MB_TEAM.TEAM_B_1: //팀 파랑.
						textColor = new Color(78f / 255f, 143f / 255f, 240f / 255f, 1f);
						break;
					case MB_TEAM.TEAM_B_2: //팀 하늘.
						textColor = new Color(42f / 255f, 143f / 255f, 240f / 255f, 1f);
						break;
				}
				helpMsgName.color = textColor;
			}

            objTf = objPopupUI.m_objRoot.transform.Find("text/text_all/Label");
            if (objTf != null) {
                UILabel helpMsgTxt = objPopupUI.m_objRoot.transform.Find("text/text_all/Label").GetComponent<UILabel>();
                if (helpMsgTxt != null) {
                    if (MBGamePlayManager.Instance().m_angelData.m_angelPayer.e_Order == MBChessManManager.Instance().e_LocalUserOrder) {
                        helpMsgTxt.text = MBText.ingame_angel_konkurs_alert_my_team;
                    }
                    else {
                        helpMsgTxt.text = MBText.ingame_angel_konkurs_alert_other_user;
                    }
                }
            }
        }
        else {
            if (objTextMe != null) {
                objTextMe.gameObject.SetActive(true);
                UILabel helpMsgTxt = objTextMe.GetComponent<UILabel>();
                helpMsgTxt.text = MBText.ingame_angel_konkurs_alert_me; 
            }
        }
    }

    /// <summary>
    /// Shows ANGEL_NOT_USE and passes piece, round and multiplier to its FMAngelNotQualified
    /// component when present.
    /// </summary>
    public void AddPopup_angelNotUse(MBChessMan curChessman, int nRound, float fMulty) {
        MBInGamePopupUi objPopupUI = null;

        MB_POPUP_TYPE popupType = MB_POPUP_TYPE.ANGEL_NOT_USE;

        objPopupUI = AddGamePopupUi(popupType);

        if (popupType == MB_POPUP_TYPE.ANGEL_NOT_USE) {
            FMAngelNotQualified fmPopup = objPopupUI.GetComponent<FMAngelNotQualified>();
            if (fmPopup != null) {
                fmPopup.SetPopupData(curChessman, nRound, fMulty);
            }
        }
    }

    /// <summary>
    /// Shows ANGEL_GIVEUP and passes piece, round and multiplier to its FMAngelRefuse component
    /// when present.
    /// </summary>
    public void AddPopup_angelGiveUp(MBChessMan curChessman, int nRound, float fMulty) {
        MBInGamePopupUi objPopupUI = null;

        MB_POPUP_TYPE popupType = MB_POPUP_TYPE.ANGEL_GIVEUP;

        objPopupUI = AddGamePopupUi(popupType);

        if (popupType == MB_POPUP_TYPE.ANGEL_GIVEUP) {
            FMAngelRefuse fmPopup = objPopupUI.GetComponent<FMAngelRefuse>();
            if (fmPopup != null) {
                fmPopup.SetPopupData(curChessman, nRound, fMulty);
            }
        }
    }

	/// <summary>
	/// Shows BLOCK for the target piece through FMPopupBlock; a failed load is only logged.
	/// </summary>
	public void AddBlockPopup(MBChessMan _targetChessman)
	{
		MBInGamePopupUi objPopupUI = null;

		MB_POPUP_TYPE popupType = MB_POPUP_TYPE.BLOCK;

		objPopupUI = AddGamePopupUi(popupType);

		if(objPopupUI != null)
		{
			FMPopupBlock uiBlockPopup = objPopupUI.GetComponent<FMPopupBlock>();
			if(uiBlockPopup != null)
			{
				uiBlockPopup.SetInfo(_targetChessman);
			}
		}
		else
		{
			Debug.LogError("objPopup Null");
		}
	}

	/// <summary>
	/// Picks the angel selecting popup. A computer-controlled curChessman gets the OTHER popup with
	/// my-team wording. A human on the local user's team gets the HELPER popup, filled with price,
	/// round, multiplier and reason. Anyone else, and a null piece, gets the OTHER popup with
	/// other-team wording.
	/// </summary>
	public void AddPopup_angelSelecting(MBChessMan curChessman, double dPrice, int nRound, float fMulty, int nReson)
	{
		MBInGamePopupUi objPopupUI = null;

		MB_POPUP_TYPE popupType = MB_POPUP_TYPE.NULL;

		bool isMyTeam = false;

		if (curChessman != null && curChessman.e_UserType == MB_USER_TYPE.TYPE_COM)
		{
			isMyTeam = true;
			popupType = MB_POPUP_TYPE.ANGEL_SELECTING_OTHER;
		}
		else if (curChessman != null && (MBUtil.IsSameTeam(curChessman.e_Order, MBChessManManager.Instance().GetLocalUser().e_Order))) {
			popupType = MB_POPUP_TYPE.ANGEL_SELECTING_HELPER;
        }
        else {
			popupType = MB_POPUP_TYPE.ANGEL_SELECTING_OTHER;
        }

        objPopupUI = AddGamePopupUi(popupType);

        if (popupType == MB_POPUP_TYPE.ANGEL_SELECTING_HELPER) {
            FMAngelPopup fmPopup = objPopupUI.GetComponent<FMAngelPopup>();
            if (fmPopup != null) {
                fmPopup.SetPopupData(dPrice, nRound, fMulty, nReson);
            }
        }
        else if (popupType == MB_POPUP_TYPE.ANGEL_SELECTING_OTHER) {
            Transform labelTf = objPopupUI.m_objRoot.transform.Find("Label");
            if (labelTf != null) {
                UILabel labelText = objPopupUI.m_objRoot.transform.Find("Label").GetComponent<UILabel>();
                if (labelText != null) {
                    string texts = string.Empty;
                    // nReson 0, 1 and 2 choose the toll, tax and mission texts; other values leave
                    // the label empty.
                    switch (nReson) {
                        case 0:
                            if (!isMyTeam) {
                                texts = MBText.ingame_angel_toll_otherteam_select;
                            }
                            else {
                                texts = MBText.ingame_angel_toll_myteam_select;
							}
                            break;
                        case 1:
                            if (!isMyTeam) {
								texts = MBText.ingame_angel_tax_otherteam_select;
                            }
                            else {
								texts = MBText.ingame_angel_tax_myteam_select;
                            }

                            break;
                        case 2:
                            if (!isMyTeam) {
								texts = MBText.ingame_angel_mission_otherteam_select;
							}
							else {
								texts = MBText.ingame_angel_mission_myteam_select;
                            }
                            break;
                    }
                    labelText.text = texts;
                }
            }
        }
    }

	/// <summary>
	/// 남은 팀 출력 [1,2]
	/// </summary>
	public void AddPopup_RemainTurn(int nRemainTurn, bool bBustMode, int nMultyPer)
	{
		// Burst mode shows the multiplier as 1 + nMultyPer/100, so 50 gives 1.5. Otherwise
		// REMAIN_TURN shows the 5 or 10 turn group, and any other count leaves both groups hidden.
		MBInGamePopupUi objPopupUI = null;

		if (bBustMode)
		{
			objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.BUSTMODE);
			// nMultyPer * 0.01 is a double, so 25 formats as 1.25.
			objPopupUI.m_objRoot.transform.Find("Text1").Find("Edit_2").GetComponent<UILabel>().text = string.Format(MBText.burst_popup_text_1, (nMultyPer * 0.01) + 1);
		}
		else
		{
			objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.REMAIN_TURN);

			if (objPopupUI == null)
			{
				return;
			}

			// Both groups are hidden first, so a reused popup shows at most one.
			objPopupUI.m_objRoot.transform.Find("10turn").gameObject.SetActive(false);
			objPopupUI.m_objRoot.transform.Find("5turn").gameObject.SetActive(false);

			if (nRemainTurn == 5)
			{
				objPopupUI.m_objRoot.transform.Find("5turn").gameObject.SetActive(true);
			}
			else if (nRemainTurn == 10)
			{
				objPopupUI.m_objRoot.transform.Find("10turn").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// 경기 전에 모노폴리 체크!
	/// </summary>
	/// <param name="eType"> 경기 이벤트 타입</param>
	public void AddPopup_MonopolyWarning(MB_MONOPOLY_TYPE eType)
	{
		// Festival and combo warnings play an Animator state, while the line warning sets label
		// text instead. Each case also plays its voice line; other types only show the popup.
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.WARNING_MONOPOLY);

		if (objPopupUI == null)
		{
			return;
		}

        Animator animator = objPopupUI.m_objRoot.GetComponent<Animator>();

		switch (eType)
		{
			case MB_MONOPOLY_TYPE.FESTIVAL:
                animator.Play("popup_Notice_WarningMonopoly_festival");
                    MBSoundManager.Instance().PlayVoiceCommon("monopoly_festival_danger");
				break;
			case MB_MONOPOLY_TYPE.LINE:
				MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, MBText.popup_MonopolyLine);
                    MBSoundManager.Instance().PlayVoiceCommon("monopoly_line_danger");
				break;
			case MB_MONOPOLY_TYPE.COMBO:
                animator.Play("popup_Notice_WarningMonopoly_combo");
                    MBSoundManager.Instance().PlayVoiceCommon("monopoly_triplecombo_danger");
				break;
		}
	}

	/// <summary>
	/// 2017.09.21 로직 변경 - 모노폴리 체크! )image 에셋번들 바뀜
	/// </summary>
	/// <param name="eType">모노폴리 타입</param>
	public void AddPopup_MonopolyChance(MB_MONOPOLY_TYPE eType)
	{
		// Festival or combo chance: it picks the clip name and voice line, then plays the clip
		// through the legacy Animation component, as the existing note prefers over Animator.
		string strPlayName = string.Empty;
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.MONOPOLY_CHANCE);

		if (objPopupUI == null)
		{
			return;
		}

		switch (eType)
		{
			case MB_MONOPOLY_TYPE.FESTIVAL:
				strPlayName = "popup_Notice_MonopolyChance";
                    MBSoundManager.Instance().PlayVoiceCommon("monopoly_festival_chance");
                break;
			case MB_MONOPOLY_TYPE.COMBO:
				strPlayName = "popup_Notice_MonopolyChance_combo";
                    MBSoundManager.Instance().PlayVoiceCommon("monopoly_triplecombo_chance");
				break;
		}

		//	Animator로 처리하면 리얼 단말에서 2배속 되는 현상 발생...
		Animation objMissionBase = objPopupUI.m_objRoot.GetComponent<Animation>();
		// The clip is looked up by state name, assigned as the default clip and played.
		AnimationClip tempClip = objMissionBase[strPlayName].clip;
		objMissionBase.clip = tempClip;
		objMissionBase.Play();
	}

	/// <summary>
	/// 모노폴리 승리
	/// </summary>
	public void AddPopup_MonopolyWin(MB_MONOPOLY_TYPE eType)
	{
		// Win screen. It closes all popups, loads the fireworks once, hides the chess pieces and
		// emoticon UI, and turns off every root child before enabling the background and the one
		// win group that matches eType.
		AllRemoveGamePopupUI();

		if (m_objFirewarks == null)
		{
			m_objFirewarks = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Firewarks_FFFFFF", MBGamePlayManager.Instance().m_SceneGame.gameObject);
		}

		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.MONOPOLY_WIN);

		if (objPopupUI == null)
		{
			return;
		}

		MBGamePlayManager.Instance().m_SceneGame.OnClickEmoCloseBtn();
		MBGamePlayManager.Instance().m_SceneGame.EmoticonBalloon = false;
		MBChessManManager.Instance().SetChessManActiveAllOff(false);

        // Texture is hidden again after the loop and only the LINE case turns it back on.
        for (int i = 0; i < objPopupUI.m_objRoot.transform.childCount; i++){
			objPopupUI.m_objRoot.transform.GetChild(i).gameObject.SetActive(false);
		}

		objPopupUI.m_objRoot.transform.Find("Texture").gameObject.SetActive(false);
        objPopupUI.m_objRoot.transform.Find("ImgBg").gameObject.SetActive(true);

		MBSoundManager.Instance().PlayOneShot("temp_win");

		MBChessMan objLocalUser = MBChessManManager.Instance().GetChessManByOrder(MBChessManManager.Instance().e_LocalUserOrder);

		// Marks a result popup as shown; InitPopupManager clears it.
		m_bShowWinPopup = true;

		string strPlayName = string.Empty;

		switch (eType)
		{
			case MB_MONOPOLY_TYPE.FESTIVAL:
				strPlayName = "popup_Notice_Win_by_Festival";
				objPopupUI.m_objRoot.transform.Find("Win3_Festival").gameObject.SetActive(true);
				break;
			case MB_MONOPOLY_TYPE.LINE:
				strPlayName = "popup_Notice_MonopolyChance";
				objPopupUI.m_objRoot.transform.Find("Texture").gameObject.SetActive(true);
				break;
			case MB_MONOPOLY_TYPE.COMBO:
				strPlayName = "popup_Notice_Win_by_Combo";
				objPopupUI.m_objRoot.transform.Find("Win2_Combo").gameObject.SetActive(true);
				break;
			default:

				// The default case chooses between a bankruptcy win and a turn win. It is a
				// bankruptcy win only if every other player is bankrupt, with teammates ignored in
				// team play. The in-game tutorial always counts as a bankruptcy win.
				bool isLastMan = true;
				for (int i = 0; i < MBChessManManager.Instance().GetChessManCnt(); i++)
				{
					MBChessMan objChessMan = MBChessManManager.Instance().GetChessManByIndex(i);
					if (objChessMan == objLocalUser)
					{
						continue;
					}
					
					if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
					{
						if (MBUtil.IsSameTeam(objLocalUser.e_Team, objChessMan.e_Team))
						{
							continue;
						}
					}

					if (!objChessMan.IsBankrupt)
					{
						isLastMan = false;
						break;
					}
				}

				// 튜토리얼은 무조건 파산 승리.
				if (MBTutorialManager.Instance().IsIngameTutorial)
				{
					isLastMan = true;
				}

				if (isLastMan)
				{
					strPlayName = "popup_Notice_Win_by_Bankruptcy";
					objPopupUI.m_objRoot.transform.Find("Win4_Bankruptcy").gameObject.SetActive(true);
				}
				else
				{
					strPlayName = "popup_Notice_Win_by_Turn";
					objPopupUI.m_objRoot.transform.Find("Win1_Turn").gameObject.SetActive(true);
				}
				break;

		}

		//	Animator로 처리하면 리얼 단말에서 2배속 되는 현상 발생...
		Animation objMissionBase = objPopupUI.m_objRoot.GetComponent<Animation>();
		// The clip named above drives the legacy Animation component rather than Animator, per the
		// existing note.
		AnimationClip tempClip = objMissionBase[strPlayName].clip;
		objMissionBase.clip = tempClip;
		objMissionBase.Play();
	}

	/// <summary>
	/// 모노폴리 패배
	/// </summary>
	public void AddPopup_MonopolyLose(MB_MONOPOLY_TYPE eType)
	{
		// 패자 인트로
		AllRemoveGamePopupUI();

		// The lose screen mirrors the win screen. The LINE case reuses the win bankruptcy group
		// and clip, as the existing note says.
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.MONOPOLY_LOSE);

		if (objPopupUI == null)
		{
			return;
		}

        MBChessManManager.Instance().SetChessManActiveAllOff(false);

        MBGamePlayManager.Instance().m_SceneGame.OnClickEmoCloseBtn();
		MBGamePlayManager.Instance().m_SceneGame.EmoticonBalloon = false;

		MBSoundManager.Instance().PlayOneShot("temp_fail");

		m_bShowWinPopup = true;

		for (int i = 0; i < objPopupUI.m_objRoot.transform.childCount; i++)
		{
			objPopupUI.m_objRoot.transform.GetChild(i).gameObject.SetActive(false);
		}

		objPopupUI.m_objRoot.transform.Find("Texture").gameObject.SetActive(false);
        objPopupUI.m_objRoot.transform.Find("ImgBg").gameObject.SetActive(true);

		string strPlayName = string.Empty;

		switch (eType)
		{
			case MB_MONOPOLY_TYPE.FESTIVAL:
				strPlayName = "popup_Notice_Lose_by_Festival";
				objPopupUI.m_objRoot.transform.Find("Lose3_Festival").gameObject.SetActive(true);
				break;
			case MB_MONOPOLY_TYPE.LINE:
				strPlayName = "popup_Notice_Win_by_Bankruptcy";		// 선콤보가 없어지면서 우승의 파산 모양으로 사용.
				objPopupUI.m_objRoot.transform.Find("Win4_Bankruptcy").gameObject.SetActive(true);
				break;
			case MB_MONOPOLY_TYPE.COMBO:
				strPlayName = "popup_Notice_Lose_by_Combo";
				objPopupUI.m_objRoot.transform.Find("Lose2_Combo").gameObject.SetActive(true);
				break;
			default:

				// 개인전인 경우 Local User 가 same team controll
				MBChessMan objLocalUser = MBChessManManager.Instance().GetChessManByOrder(MBChessManManager.Instance().e_LocalUserOrder);
				// In team play the loss counts as bankruptcy only if every member of the local
				// user's team, the user included, is bankrupt. In solo play only the local user's
				// own state matters.
				if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
				{
					bool isLastMan = true;
					for (int i = 0; i < MBChessManManager.Instance().GetChessManCnt(); i++)
					{
						MBChessMan objChessMan = MBChessManManager.Instance().GetChessManByIndex(i);
						if (!MBUtil.IsSameTeam(objLocalUser.e_Team, objChessMan.e_Team))
						{
							continue;
						}

						if (!objChessMan.IsBankrupt)
						{
							isLastMan = false;
							break;
						}
					}

					if (isLastMan)
					{
						strPlayName = "popup_Notice_Lose_Bankruptcy";
						objPopupUI.m_objRoot.transform.Find("Lose4_Bankruptcy").gameObject.SetActive(true);
					}
					else
					{
						strPlayName = "popup_Notice_Lose_by_Turn";
						objPopupUI.m_objRoot.transform.Find("Lose1_Turn").gameObject.SetActive(true);
					}
				}
				else if (objLocalUser.IsBankrupt)
				{
					strPlayName = "popup_Notice_Lose_Bankruptcy";
					objPopupUI.m_objRoot.transform.Find("Lose4_Bankruptcy").gameObject.SetActive(true);
				}
				else
				{
					strPlayName = "popup_Notice_Lose_by_Turn";
					objPopupUI.m_objRoot.transform.Find("Lose1_Turn").gameObject.SetActive(true);
				}
				break;
		}

		//	Animator로 처리하면 리얼 단말에서 2배속 되는 현상 발생...
		Animation objMissionBase = objPopupUI.m_objRoot.GetComponent<Animation>();
		AnimationClip tempClip = objMissionBase[strPlayName].clip;
		objMissionBase.clip = tempClip;
		objMissionBase.Play();
	}

	/// <summary>
	/// Floating price rise banner. It starts near vPos with x clamped to -830..830 and y raised by
	/// 281 times the board scale but capped at 510, with z fixed at -1900. An x of 1000 becomes
	/// 830. The position is then mapped from board camera space into UI camera space.
	/// </summary>
	public void AddPopup_PriseRiseWarning(int riseValue, Vector3 vPos, bool bStart )
	{
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.WARNING_PRICE_RISE);

		if (objPopupUI == null)
		{
			return;
		}
        // The delay is reset to zero on every call, so every tween below counts from now.
        m_fRiseDelay = 0;

		Vector3 position;
		position = vPos;
		position.x = Mathf.Min(830, Mathf.Max(-830, position.x));
		position.y = Mathf.Min(+510, position.y + 281 * MBGamePlayManager.Instance().GetBoardResizedScale());
		position.z = -1900;
        objPopupUI.transform.localPosition = position;


		// Converts the board world position to screen space and back into the UI camera's world
		// space, keeping the popup's own z.
		Vector3 vEntratePos = new Vector3(objPopupUI.transform.position.x, objPopupUI.transform.position.y, 0);
		Vector3 screenPos = MBGamePlayManager.Instance().GetObjCameraGame().m_BoardCamera.WorldToScreenPoint(vEntratePos);
		Vector3 newPt = MBGamePlayManager.Instance().GetObjCameraGame().m_UICameara.ScreenToWorldPoint(screenPos);
		objPopupUI.transform.position = new Vector3(newPt.x, newPt.y, objPopupUI.transform.position.z);
 
        objPopupUI.transform.localScale = new Vector3(0, 0, 0);

		// Timeline: from 0 to 0.5s it moves to endPos and spins from 0 to 360, while scale grows
		// from 0 to 1 over 1s. At 1s it rises 50 units over 0.4s, and at 1.4s it returns. endPos x
		// is -620 times the main root scale.
		Vector3 endPos = new Vector3(-620 * MBGlobal.Instance().v_MainRootScale.x, 0, -1900);

		iTween.ValueTo(objPopupUI.gameObject, iTween.Hash("from", objPopupUI.transform.localPosition, "to", endPos, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5f, "onupdate", "UpdatePriseRisePos", "delay", m_fRiseDelay));

		iTween.ValueTo(objPopupUI.gameObject, iTween.Hash("from", 0f, "to", 360f, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5f, "onupdate", "UpdatePriseRiseRotate", "delay", m_fRiseDelay));

		iTween.ValueTo(objPopupUI.gameObject, iTween.Hash("from", 0f, "to", 1f, "easetype", iTween.EaseType.easeInOutSine, "time", 1f, "onupdate", "UpdatePriseRiseScale", "delay", m_fRiseDelay));

		//힘차게 강조. 다시 제위치로.
		Vector3 subEndPos = new Vector3(
			endPos.x,
			endPos.y + 50f,
			endPos.z
		);


		iTween.ValueTo(
			objPopupUI.gameObject, 
			iTween.Hash(
				"from", endPos, 
				"to", subEndPos,
				"easetype", iTween.EaseType.easeInOutSine, 
				"time", 0.4f, 
				"onupdate", "UpdatePriseRisePos", 
				"delay", m_fRiseDelay + 1f
			));

		iTween.ValueTo(
			objPopupUI.gameObject, 
			iTween.Hash(
				"from", subEndPos, 
				"to", endPos,
				"easetype", iTween.EaseType.easeInOutSine, 
				"time", 0.4f, 
				"onupdate", "UpdatePriseRisePos", 
				"delay", m_fRiseDelay + 1f + 0.4f
			));


        // Element 0 shows the message, and element 1 shows the value followed by the rise suffix
        // text, such as 30 plus that text.
        MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, MBText.last_boom_msg);
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, riseValue.ToString() + MBText.price_rise_value);
	}

	/// <summary>
	/// Shows the travel info balloon over the current piece after delay seconds; without a current
	/// piece nothing happens.
	/// </summary>
	public void AddPopMissionLock(float delay = 0)
	{
		MBChessMan objChessMan = MBGamePlayManager.Instance().GetCurrentChessMan();
		if (objChessMan != null)
		{
			MBGlobal.Instance().m_MainFrame.StartCoroutine(objChessMan.MoneyBalloon.BalloonPopup(MBText.popup_TravelInfoTitle1, MBText.popup_TravelInfoText1, objChessMan.transform.localPosition, MB_MINIBALLOONTYPE.CASH, objChessMan, delay));
		}
	}

	/// <summary>
	/// 현금 부족 말풍선
	/// </summary>
	/// <param name="delay"></param>
	public void AddPopCashLack(float delay = 0)
	{
		// Same flow as AddPopMissionLock, but with the cash shortage title and text.
		MBChessMan objChessMan = MBGamePlayManager.Instance().GetCurrentChessMan();
		if (objChessMan != null)
		{
			MBGlobal.Instance().m_MainFrame.StartCoroutine(objChessMan.MoneyBalloon.BalloonPopup(MBText.popup_ShortageMoneyTitle, MBText.popup_ShortageMoneyText, objChessMan.transform.localPosition, MB_MINIBALLOONTYPE.CASH, objChessMan, delay));
		}
	}

	/// <summary>
	/// 기타 정보
	/// </summary>
	public void AddPopup_Info(MB_POPUP_INFO eInfo, double dValue = 0)
	{
		// Maps an info event to a popup type, fills the title and text elements, and sets a few
		// type-specific labels.
		MBChessMan objCurrentChessmen = MBGamePlayManager.Instance().GetCurrentChessMan();

		// 안보여주니까..
		if (eInfo == MB_POPUP_INFO.PRISON_EXIT_BY_GOLDKEY)
			eInfo = MB_POPUP_INFO.PRISON_SUCCESS;

		// PRISON_EXIT_BY_GOLDKEY was remapped just above to PRISON_SUCCESS, so the title, text and
		// popup type all come from the success entry.
		string strTitle = GetPopupInfoTitle(eInfo);
		string strText = GetPopupInfoText(eInfo);

		MB_POPUP_TYPE ePopUpType = MB_POPUP_TYPE.INFO;
		switch (eInfo)
		{
			// Travel info uses the plain INFO popup for a human piece, and TRAVEL_ENTER for a
			// computer piece or when there is no current piece.
			case MB_POPUP_INFO.TRAVEL_INFO:
				if (objCurrentChessmen != null && objCurrentChessmen.e_UserType != MB_USER_TYPE.TYPE_COM)
					ePopUpType = MB_POPUP_TYPE.INFO;
				else
					ePopUpType = MB_POPUP_TYPE.TRAVEL_ENTER;
				break;
			case MB_POPUP_INFO.OLYMPIC_SELECTING:
				ePopUpType = MB_POPUP_TYPE.CON_HOUSE_ENTER;
				break;
			case MB_POPUP_INFO.PRISON_INFO:
				ePopUpType = MB_POPUP_TYPE.INFO;
				break;
			case MB_POPUP_INFO.REPEAT_DOUBLE:
				ePopUpType = MB_POPUP_TYPE.BAD_INFO;
				break;

			case MB_POPUP_INFO.BANKRUPT:
				ePopUpType = MB_POPUP_TYPE.BANKRUPT;
				break;

			case MB_POPUP_INFO.TAXPAMENT:
				ePopUpType = MB_POPUP_TYPE.TAX_PAYMENT;
				break;

			case MB_POPUP_INFO.NOTICE_GOLDCARD:
				ePopUpType = MB_POPUP_TYPE.NOTICE_GOLD_CARD;
				break;

			// With direct login the start logo is dropped before prevPopup is updated.
			case MB_POPUP_INFO.START_LOGO:
				if (MBGlobal.Instance().IsDirectLogin)
				{
					return;
				}
				ePopUpType = MB_POPUP_TYPE.START_LOGO;
				break;
			case MB_POPUP_INFO.MY_TURN_LOGO:
				ePopUpType = MB_POPUP_TYPE.MY_TURN_LOGO;
				break;
			case MB_POPUP_INFO.MY_TURN_LOGO_LAST:
				ePopUpType = MB_POPUP_TYPE.MY_TURN_LOGO_LAST;
				break;
			case MB_POPUP_INFO.ALREADY_BURST:
				ePopUpType = MB_POPUP_TYPE.ALREADY_BURST;
				break;
			case MB_POPUP_INFO.CASH_LACK_MINE:
			case MB_POPUP_INFO.CASH_LACK_YOURS:
				ePopUpType = MB_POPUP_TYPE.NOTICE_LACK_YOURS;
				break;
			case MB_POPUP_INFO.BANK_ENTER:
				ePopUpType = MB_POPUP_TYPE.BANK_ENTER;
				break;
			case MB_POPUP_INFO.PRISON_SUCCESS:
				ePopUpType = MB_POPUP_TYPE.PRISON_SUCCESS;
				break;
			case MB_POPUP_INFO.TAXREFUND:
				ePopUpType = MB_POPUP_TYPE.TAXREFUND;
				break;
			case MB_POPUP_INFO.NO_OWNER_SELECTING:
				ePopUpType = MB_POPUP_TYPE.BUY_LAND;
				break;
			case MB_POPUP_INFO.OLYMPIC_IMPOSSIBLE:
			case MB_POPUP_INFO.START_EVENT_IMPOSSIBLE:
			case MB_POPUP_INFO.NO_LAND_TO_EXCHANGE:
			case MB_POPUP_INFO.NO_LAND_TO_BUY:
			case MB_POPUP_INFO.NO_LAND_TO_SELL:
				ePopUpType = MB_POPUP_TYPE.NOTICE_NO_SELECT;
				break;
			case MB_POPUP_INFO.PRISON_FAILED:
				ePopUpType = MB_POPUP_TYPE.PRISON_FAILED;
				break;
			case MB_POPUP_INFO.MISSON_CON:
				ePopUpType = MB_POPUP_TYPE.MISSON_CON;
				break;
			case MB_POPUP_INFO.MISSION_NO_OWNER:
				ePopUpType = MB_POPUP_TYPE.MISSION_NO_OWNER;
				break;
			case MB_POPUP_INFO.OLYMPIC_MAX:
				ePopUpType = MB_POPUP_TYPE.OLYMPIC_MAX;
				break;
			case MB_POPUP_INFO.TRAVEL_LIMIT:
				ePopUpType = MB_POPUP_TYPE.TRAVEL_LIMIT;
				break;
			case MB_POPUP_INFO.LAST_PANG_END:
				ePopUpType = MB_POPUP_TYPE.LAST_PANG_END;
				break;
			default:
				ePopUpType = MB_POPUP_TYPE.INFO;
				break;
		}


		// 중복 표시 막음!
		if (prevPopup == MB_POPUP_INFO.REPEAT_DOUBLE && eInfo == MB_POPUP_INFO.PRISON_INFO)
		{
			// A PRISON_INFO that follows REPEAT_DOUBLE is dropped. prevPopup is not updated on
			// this path, so later PRISON_INFO calls stay dropped until another kind of event comes
			// through.
			return;
		}
		// Remembers the event for the check above.
		prevPopup = eInfo;


		MBInGamePopupUi objPopupUI = AddGamePopupUi(ePopUpType);

		if (objPopupUI == null)
		{
			return;
		}

		// The title and text only go into elements 0 and 1, and only when those are of TEXT type.
		if (objPopupUI.IsElementType(MB_POPUP_ELEMENT_TYPE.TEXT, 0))
			MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, strTitle);

		if (objPopupUI.IsElementType(MB_POPUP_ELEMENT_TYPE.TEXT, 1))
			MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, strText);

		// The next olympic number, for example 3 after two olympics, used by the CON_HOUSE_ENTER
		// text.
		int curOlympicCnt = MBLandManager.Instance().m_nOlypicCnt + 1;

		switch (ePopUpType) {
		case MB_POPUP_TYPE.CON_HOUSE_ENTER:
			objPopupUI.m_objRoot.transform.Find ("text/Label").transform.GetComponent<UILabel> ().text = string.Format (MBText.olympic_popup_text_1, curOlympicCnt);
			break;
		case MB_POPUP_TYPE.INFO:
		case MB_POPUP_TYPE.PRISON_FAILED:
			objPopupUI.m_objRoot.transform.Find ("text/Label").transform.GetComponent<UILabel> ().text = strText;
			break;
		}
	}

	/// <summary>
	/// Salary payout display. It returns when both the bonus and the other salary are zero. The
	/// dice button's cash display is updated to cash + bonus and total + bonus: cash 100, total 500
	/// and bonus 20 give 120 and 520, while in competition mode the total stays 500. It then pops
	/// the salary balloon with the bonus amount.
	/// </summary>
	public void AddPopup_Salary(MBChessMan chessMan)
	{
		if (chessMan.m_dBonusSalary == 0 && chessMan.m_dOtherSalay == 0)
		{
			return;
		}

		if (chessMan != null)
		{
			chessMan.obj_UserInfo.SetGoldEffect(chessMan.m_dBonusSalary);


			double newMoneyCash = chessMan.m_dBonusSalary;
			double currentTotalCash = chessMan.GetMoneyCash();
			double newTotalCash = currentTotalCash + newMoneyCash;

			double currentTotalMoney = chessMan.GetMoneyTotal();
			double newTotalMoney = currentTotalMoney + newMoneyCash;

			if (MBGlobal.Instance().IsCompetition)
			{
				// 경쟁모드에서는 월급도 정기수입까지는 합산하지 않음.
				newTotalMoney -= newMoneyCash;
			}

			// CashLeft 변경
			MBButtonManager.Instance().GetButton(MB_BUTTON_TYPE.GAME_DICE_ROLL).SetSalayMoney(chessMan.e_Order
			                                                                         , newTotalCash
			                                                                          , newTotalMoney);
		}
	
		// 은행 소유자 확인
		MBLand objBank = MBLandManager.Instance().GetBank();
		
		// 출력용 문구 판단.
		string titleKey = MBText.ingame_salary;

		// Competition mode uses the second salary title text.
		if (MBGlobal.Instance().IsCompetition)
		{
			titleKey = MBText.ingame_salary1;
		}

		string moneyValue = MBUtil.GetMoneyStringTwoLayer(chessMan.m_dBonusSalary, false);
		
		if( objBank != null && Instance().m_dSalaryBonus > 0)
		{
			bool isBank = false;

			if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
			{
				if (MBUtil.IsSameTeam(chessMan.e_Order, objBank.e_Owner))
					isBank = true;
			}
			else
			{
				if (chessMan.e_Order == objBank.e_Owner)
					isBank = true;
			}


			if (isBank)
			{
				titleKey = MBText.ingame_salary;

				if (MBGlobal.Instance().IsCompetition)
				{
					titleKey = MBText.ingame_salary1;
				}

				moneyValue = MBUtil.GetMoneyStringTwoLayer(chessMan.m_dBonusSalary, false);
			}
		}

		// The balloon offset works out to (0, -390, 0). The balloon always shows m_dBonusSalary
		// under titleKey.
		chessMan.SalaryBalloon.BalloonPopup(titleKey, chessMan.m_dBonusSalary, new Vector3(0, -350, 0) - new Vector3(0, 40, 0), MB_MINIBALLOONTYPE.SALALY, chessMan);
		// A reserved skill salary bonus is used once. Its skill text is shown when the skill type
		// is positive, then the flag is cleared and the type reset to -1.
		if (chessMan.m_bSkillSalaryBonusReserve)
		{
			if(chessMan.m_nUserSkillType > 0)
			{
			    chessMan.SalaryBalloon.SetUserSkillBalloonText(chessMan.m_nUserSkillType);
			}
			
			chessMan.m_bSkillSalaryBonusReserve = false;

			chessMan.m_nUserSkillType = -1;
		}

		// Clears the game manager's mission salary flag once the balloon has been started.
		MBGamePlayManager.Instance().bMissionSalay = false;
	}

	/// <summary>
	/// Adds the skill id to the BUILD_SKILL popup's MBInGamePopupSkill component.
	/// </summary>
	public void AddPopup_Skill(int nSkillID)
	{
		MBInGamePopupSkill objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.BUILD_SKILL).GetComponent<MBInGamePopupSkill>();
		if (objPopupUI == null)
		{
			return;
		}

		objPopupUI.AddSkillIndex(nSkillID);
	}

	/// <summary>
	/// 카드시 리필패스권을 통한 리필
	/// </summary>
	public void AddPopup_CardRefillSelect()
	{
		// Reuses YES_OR_NO with the refill sub type and a two-line text joined by a newline.
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.YES_OR_NO);
		if (objPopupUI == null)
		{
			return;
		}
		objPopupUI.m_eSubType = MB_POPUP_SUB_TYPE.CARD_REFILL_SELECT;
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, MBText.popup_NoCardTitle);
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, MBText.popup_NoCardText + "\n" + MBText.popup_card_refill_text);
	}

	/// <summary>
	/// 인게임 타격 대상 정보 출력
	/// </summary>
	/// <param name="strAtkName">공격자 텍스트</param>
	/// <param name="strTargetName">타격 대상 텍스트</param>
	public void AddPopup_ThrowTargetInfo(string strAtkName, string strTargetName)
	{
		// INFO popup whose text has two placeholders, filled with the attacker's name and then the
		// target's name.
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.INFO);

		if (objPopupUI == null)
		{
			return;
		}

		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, GetPopupInfoTitle(MB_POPUP_INFO.THROW_TARGETING));
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, string.Format(GetPopupInfoText(MB_POPUP_INFO.THROW_TARGETING), strAtkName, strTargetName));
	}

	/// <summary>
	/// 국가스킬 구매창 출력
	/// </summary>
	public void AddPopup_NationSKillSelect(MBChessMan chessman, int nSKillIdx)
	{
		// Lets FMPopupNationSelect fill itself with the piece and skill index.
		FMPopupNationSelect fmPopup = AddGamePopupUi(MB_POPUP_TYPE.NATION_SKILL_SELECT).GetComponent<FMPopupNationSelect>();

		if (fmPopup == null)
		{
			return;
		}

		fmPopup.SetData(chessman, nSKillIdx);
	}

	/// <summary>
	/// Closes all popups, hands the chess pieces to the result scene, moves the tutorial to its
	/// result step when one is running, and changes scene.
	/// </summary>
	public void AddPopup_GameResultTeam()
	{
		AllRemoveGamePopupUI();

		Scene017Result.SetChessMan();

		if (MBTutorialManager.Instance().IsIngameTutorial)
		{
			MBTutorialManager.Instance().SetTutorialState(TutorialType.RESULT_TUTORIAL);
		}
		MBSceneManager.Instance().ChangeScene(MB_SCENE._017_RESULT);
	}

	public void AddPopup_GameResult()
	{
		// Outside the tutorial it first reports auto play off to the server; the rest matches
		// AddPopup_GameResultTeam.
		if( !MBTutorialManager.Instance().IsIngameTutorial )
			MBNetworkTCP.SendOnlineAutoPlayStatus(false);

		AllRemoveGamePopupUI();

		Scene017Result.SetChessMan();

		if (MBTutorialManager.Instance().IsIngameTutorial)
		{
			MBTutorialManager.Instance().SetTutorialState(TutorialType.RESULT_TUTORIAL);
		}
		MBSceneManager.Instance().ChangeScene(MB_SCENE._017_RESULT);
	}

	/// <summary>
	/// 플레이어 순위 비교
	/// </summary>
	public int ComparePlayer(MBChessMan obj_1, MBChessMan obj_2)
	{
		// Comparison for sorting by rank in ascending order, so first place sorts first. Both
		// pieces must be non-null.
		return obj_1.GetMyRank().CompareTo(obj_2.GetMyRank());
	}


	/// <summary>
	/// Object.Destroy removes the fireworks at the end of the frame. The field is not cleared, but
	/// Unity's equality makes it compare equal to null once the object is destroyed, so a later
	/// load creates a fresh one.
	/// </summary>
	public void fireWarkDestroy()
	{
		if (m_objFirewarks != null)
		{
			UnityEngine.Object.Destroy(m_objFirewarks);
		}
	}


	/// <summary>
	/// Builds the four-player result popup and resizes its background to the actual player count. A
	/// win plays the win sounds and loads the fireworks once; a loss plays the lose sound.
	/// </summary>
	private MBInGamePopupUi GetResultPop(bool isWin)
	{
        MBInGamePopupUi resultPopup;
        
		if (isWin)
		{
			resultPopup = AddGamePopupUi(MB_POPUP_TYPE.RESULT_WIN_4);
			MBSoundManager.Instance().StopBGM();
			MBSoundManager.Instance().PlayOneShot("BGM_result_win");
			MBSoundManager.Instance().PlayOneShot("result_firework");
			if (m_objFirewarks == null)
			{
				m_objFirewarks = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Firewarks_FFFFFF", MBGamePlayManager.Instance().m_SceneGame.gameObject);
			}
		}
		else
		{
			resultPopup = AddGamePopupUi(MB_POPUP_TYPE.RESULT_LOSE_4);
			MBSoundManager.Instance().StopBGM();
			MBSoundManager.Instance().PlayOneShot("BGM_result_lose");
		}

		// 위치 변경
		UISprite objBg = resultPopup.transform.Find("Root/Pop_Bg_1").GetComponent<UISprite>();
		// Each missing player removes 134 units of height and raises the background by 67, which
		// keeps y + height/2 at -17. With 2 players, n_DelCnt is 2, giving y -221 and height 408;
		// the button then sits 90 lower, at -311.
		int n_DelCnt = 4 - MBGamePlayManager.Instance().n_ChessManNumber;
		objBg.transform.localPosition = new Vector3(3, -355 + (67 * n_DelCnt));
		objBg.height = 676 - (134 * n_DelCnt);

		Transform tf = resultPopup.transform.Find("Root/Btn_1");
		tf.localPosition = new Vector3(tf.localPosition.x, objBg.transform.localPosition.y - 90);



        return resultPopup;
	}


		public void AddPopup_ExpandFailed()
	{
		// OK popup tagged as a result reward message about a failed deck expansion.
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.OK);
		objPopupUI.m_eSubType = MB_POPUP_SUB_TYPE.RESULT_REWARD;
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, MBText.reward_lackdeckspace_title);
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, MBText.reward_expand_failed_text);
	}

	public void AddPopup_AddTicket(bool bSuccess)
	{
		// Hides both reward buttons, then shows an OK popup. On success the popup is tagged; after
		// 2 seconds, if that OK popup is still the add-ticket one, the cards are rearranged
		// through ReSelectReward and the popup closes. On failure only button 0 returns, moved to
		// x -50, and the OK popup closes after 2 seconds.
		MBInGamePopupUi rewardPopup = GetGamePopupUi(MB_POPUP_TYPE.GAME_REWARD_RESULT);

		rewardPopup.m_listButton[0].m_GameObj.SetActive(false);
		rewardPopup.m_listButton[1].m_GameObj.SetActive(false);

		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.OK);
		if (bSuccess)
		{
			objPopupUI.m_eSubType = MB_POPUP_SUB_TYPE.RESULT_REWARD_ADD_TICKET;
			MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, MBText.reward_title);
			MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, MBText.reward_add_ticket_success_text);

			MBGlobal.Instance().DelayFunc(2.0f, () =>
			{
				MBInGamePopupUi tempPopupUI = GetGamePopupUi(MB_POPUP_TYPE.OK);
				if (tempPopupUI != null && tempPopupUI.m_eSubType == MB_POPUP_SUB_TYPE.RESULT_REWARD_ADD_TICKET)
				{
					Instance().ReSelectReward();
					tempPopupUI.CloseStart();
				}
			});
		}
		else
		{
			rewardPopup.m_listButton[0].m_GameObj.SetActive(true);
			rewardPopup.m_listButton[1].m_GameObj.SetActive(false);

			Vector3 v3Pos = rewardPopup.m_listButton[0].m_GameObj.transform.localPosition;
			rewardPopup.m_listButton[0].m_GameObj.transform.localPosition = new Vector3(-50, v3Pos.y, v3Pos.z);

			objPopupUI.m_eSubType = MB_POPUP_SUB_TYPE.RESULT_REWARD_ADD_TICKET_FAIL;
			MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, MBText.reward_add_ticket_failed_title);
			MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, MBText.reward_add_ticket_failed_text);
			objPopupUI.CloseStartWithDelay(2f);
		}
	}

	// 결과 리워드 카드 선택 후 다음 리워드 선택을 위한 카드 정렬
	public void ReSelectReward()
	{
		// Rearranges the remaining reward cards after a pick. The selected card flies up to y
		// 1200, and each other card flips and moves to a slot at -300 or +300 (CARD_GAP_2). With
		// cards at -500, 0 and 500 and the left one picked, the card at 500 moves to -300 and the
		// centre card takes +300, the side opposite the picked card.
		MBInGamePopupUi rewardPopup = GetGamePopupUi(MB_POPUP_TYPE.GAME_REWARD_RESULT);
		float posX = -CARD_GAP_2;
		float fGap = CARD_GAP_2 * 2;

		Vector3 pos = Vector3.zero;
		float selectCardPos = 0f;

		// The card sound plays unless the element list has exactly one entry.
		if (rewardPopup.m_listElement.Count > 0 && rewardPopup.m_listElement.Count != 1)
		{
			MBSoundManager.Instance().PlayOneShotDelay("result_card_3", 0.5f);
		}

		// 선택 카드 처리 후 좌우 정렬을 위한 Sorting
		for (int i = 0; i < rewardPopup.m_listElement.Count; i++)
		{
			MBDeckRouletteCard mbSelectCard = rewardPopup.m_listElement[i].m_GameObj.GetComponent<MBDeckRouletteCard>();
			if (mbSelectCard == null)
				continue;
			pos = mbSelectCard.transform.localPosition;

			// Only the first selected card found is moved away; its x is kept in selectCardPos for
			// the centre card decision.
			if (mbSelectCard.m_ResultReward.bSelected)
			{
				// 선택된 카드 위치 저장
				selectCardPos = pos.x;

				// 선택 카드 제거 처리
				pos.y = 1200;
				iTween.MoveTo (mbSelectCard.gameObject, iTween.Hash ("position", pos, "islocal", true, "easetype", iTween.EaseType.easeInCubic, "time", 0.2f));

				break;
			}
		}

		// A card left of centre moves to posX + fGap, which is +300, and a card right of centre
		// moves to posX, which is -300.
		for (int i = 0; i < rewardPopup.m_listElement.Count; i++)
		{
			MBDeckRouletteCard mbSelectCard = rewardPopup.m_listElement[i].m_GameObj.GetComponent<MBDeckRouletteCard>();
			if (mbSelectCard == null)
				continue;

			if (mbSelectCard.m_ResultReward.bSelected)
				continue;

			pos = mbSelectCard.transform.localPosition;

			iTween.ValueTo(
				mbSelectCard.gameObject,
				iTween.Hash(
					"from", 0f,
					"to", 180f,
					"onupdate", "UpdateCardFlipRotate",
					"easetype", iTween.EaseType.easeInOutSine,
					"time", 0.4f));

			// 제거 카드 위치에 따라 처리.
			if (pos.x < 0)
			{
				pos.x = posX + fGap;
				iTween.ValueTo(
					mbSelectCard.gameObject,
					iTween.Hash(
						"from", 180f,
						"to", -180f,
						"easetype", iTween.EaseType.easeInOutSine,
						"onupdate", "UpdateCardRotate",
						"time", 0.7f,
						"delay", 0.5f));
			}
			else if (pos.x > 0)
			{
				pos.x = posX;
				iTween.ValueTo(
					mbSelectCard.gameObject,
					iTween.Hash(
						"from", -180f,
						"to", 180f,
						"easetype", iTween.EaseType.easeInOutSine,
						"onupdate", "UpdateCardRotate",
						"time", 0.7f,
						"delay", 0.5f));
			}
			else
			{
				iTween.ValueTo(
					mbSelectCard.gameObject,
					iTween.Hash(
						"from", -180f,
						"to", 180f,
						"easetype", iTween.EaseType.easeInOutSine,
						"onupdate", "UpdateCardRotate",
						"time", 0.7f,
						"delay", 0.5f));
				
				if (selectCardPos < 0)
				{
					pos.x = posX + fGap;
				}
				else
				{
					pos.x = posX;
				}
			}
			iTween.MoveTo (mbSelectCard.gameObject, iTween.Hash ("position", pos, "islocal", true, "easetype", iTween.EaseType.easeInCubic, "time", 0.7f, "delay", 0.5f, "oncomplete", "ShowCardMoveEnd"));
		}
	}

	/// <summary>
	/// 덱이 넘쳐 덱 확장 가능한지 여부
	/// </summary>
	public void AddPopup_LackDeckSpace(bool bRewardSuccess, bool bExpandPossible)
	{
		// Updates the reward popup after a card was resolved. On success it counts selected cards;
		// after the first pick out of several, button 1 offers another pick, otherwise only button
		// 0 stays, moved to x -50. On failure the deck is full, and an OK or YES_OR_NO popup
		// explains it depending on bExpandPossible.
		MBInGamePopupUi rewardPopup = GetGamePopupUi(MB_POPUP_TYPE.GAME_REWARD_RESULT);

		GameResultReward data = m_curGameResultReward;

		rewardPopup.m_listButton[0].m_GameObj.SetActive(false);
		rewardPopup.m_listButton[1].m_GameObj.SetActive(false);

		MBNGUIUtil.SetLabelText(rewardPopup.m_listElement[0].m_GameObj, MBText.reward_result_text);
		// Without stored reward data the method stops after hiding the buttons and resetting the
		// heading text.
		if (data == null)
		{
			return;
		}

		string strMsg = string.Empty;
		string strMsg2 = string.Empty;

		if (bRewardSuccess)
		{
			int selectCount = 0;
			for (int i = 0; i < rewardPopup.m_listElement.Count; i++)
			{
				MBDeckRouletteCard mbRewardCard = rewardPopup.m_listElement[i].m_GameObj.GetComponent<MBDeckRouletteCard>();
				if (mbRewardCard == null)
					continue;

				if (mbRewardCard.m_ResultReward.bSelected)
					selectCount++;
			}

			rewardPopup.m_listButton[0].m_GameObj.SetActive(true);

			// 1개 선택 후 btn_2표시
			if (selectCount == 1 && rewardPopup.m_listElement.Count != 1)
			{
				// Button 1 appears only after the first pick, and only when there is more than one
				// element.
				rewardPopup.m_listButton[1].m_GameObj.SetActive(true);
			}
			else
			{
				rewardPopup.m_listButton[1].m_GameObj.SetActive(false);

				Vector3 v3Pos = rewardPopup.m_listButton[0].m_GameObj.transform.localPosition;
				rewardPopup.m_listButton[0].m_GameObj.transform.localPosition = new Vector3(-50, v3Pos.y, v3Pos.z);
			}

			// 튜토리얼 추가 선택 버튼
			if (m_bRewardTutorial)
			{
				// In the reward tutorial, the first pick waits for the GETREWARD1 text, then after
				// 0.5s shows button 1 with a finger hint and sets ONE_MORE. If that tutorial step
				// is already done, button 1 simply shows.
				if (selectCount == 1)
				{
					// 버튼 튜토리얼
					if (null != MBGamePlayManager.Instance().m_objTutorialManager &&
						MBGamePlayManager.Instance().m_objTutorialManager.CheckEventTutorial(EVENT_TUTORIAL_TYPE.GETREWARD1))
					{
						rewardPopup.m_listButton[0].m_GameObj.SetActive(false);
						rewardPopup.m_listButton[1].m_GameObj.SetActive(false);
						MBGamePlayManager.Instance().m_objTutorialManager.ShowEventTutorialText(EVENT_TUTORIAL_TYPE.GETREWARD1, () => {
								MBGlobal.Instance().DelayFunc(0.5f, () => {
										rewardPopup.m_listButton[1].m_GameObj.SetActive(true);
										// 손가락 애니매이션 처리
										MBGamePlayManager.Instance().m_objTutorialManager.ShowFinger(new Vector2(0, -450), true);
										SetRewardSelectType(REWARD_SELECT_TYPE.ONE_MORE);
									});
							});
					}
					else
					{
						rewardPopup.m_listButton[1].m_GameObj.SetActive(true);
					}
				}
				else if(null != MBGamePlayManager.Instance().m_objTutorialManager)
				{
					// Any later pick in the tutorial shows the GETREWARD2 text and ends selection
					// when the text is closed.
					MBGamePlayManager.Instance().m_objTutorialManager.ShowEventTutorialText(EVENT_TUTORIAL_TYPE.GETREWARD2, () => {
							SetRewardSelectType(REWARD_SELECT_TYPE.CARD_SELECT_END);
						});
				}
			}
			else
			{
				SetRewardSelectType(REWARD_SELECT_TYPE.CARD_SELECT_END);
			}
		}
		else
		{
			// 카드 선택 했지만 덱 공간 부족으로 넘어간 경우
			rewardPopup.m_listButton[0].m_GameObj.SetActive(true);
			rewardPopup.m_listButton[1].m_GameObj.SetActive(false);

			Vector3 v3Pos = rewardPopup.m_listButton[0].m_GameObj.transform.localPosition;
			rewardPopup.m_listButton[0].m_GameObj.transform.localPosition = new Vector3(-50, v3Pos.y, v3Pos.z);

			strMsg = MBText.reward_lackdeckspace_title;
			
			// Data id 30004 selects the character-name prefix for the message; any other id uses
			// the building-name prefix.
			if (data.nDataID == 30004)
			{
				strMsg2 = MBText.reward_character_name + " " + MBText.reward_lackdeckspace_text;
			}
			else
			{
				strMsg2 = MBText.reward_building_name + " " + MBText.reward_lackdeckspace_text;
			}

			// When the deck cannot be expanded, an OK popup only informs. Otherwise a YES_OR_NO
			// popup asks, with the expand text appended.
			if (!bExpandPossible)
			{
				// 확조 카드 초과
				MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.OK);
				objPopupUI.m_eSubType = MB_POPUP_SUB_TYPE.RESULT_REWARD;
				MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, strMsg);
				MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, strMsg2);
			}
			else
			{
				// 확조 스패이스 초과
				strMsg2 += MBText.reward_expand_text;

				MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.YES_OR_NO);
				objPopupUI.m_eSubType = MB_POPUP_SUB_TYPE.RESULT_REWARD;
				MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, strMsg);
				MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, strMsg2);
			}
		}
	}

	/// <summary>
	/// Reveals a reward for the tapped card. Rewards are assigned in advance by nOrder, and the
	/// unselected card with order 0 is the one won. When selectCard is given, the two cards swap
	/// world positions so the reward appears where the player tapped. Every unselected card flips
	/// face up, has its order lowered by one and becomes unselectable, so orders 1 and 2 become 0
	/// and 1 for the next pick.
	/// </summary>
	public void SelectGameRewardCard(MBDeckRouletteCard selectCard)
	{
		SetRewardSelectType(REWARD_SELECT_TYPE.NULL);

		// 선택 처리
		MBInGamePopupUi rewardPopup = GetGamePopupUi(MB_POPUP_TYPE.GAME_REWARD_RESULT);

		for (int i = 0; i < rewardPopup.m_listElement.Count; i++)
		{
			MBDeckRouletteCard mbRewardCard = rewardPopup.m_listElement[i].m_GameObj.GetComponent<MBDeckRouletteCard>();
			if (mbRewardCard == null)
				continue;
			if (mbRewardCard.m_ResultReward.bSelected)
			{
				continue;
			}

			if (mbRewardCard.m_ResultReward.nOrder == 0)
			{
				if (selectCard != null)
				{
					// World position swap: the revealed reward moves to the tapped spot and the
					// tapped card takes the other spot.
					Vector3 kVec = selectCard.transform.position;
					selectCard.transform.position = mbRewardCard.transform.position;
					mbRewardCard.transform.position = kVec;
				}

				iTween.ValueTo(
					mbRewardCard.gameObject,
					iTween.Hash(
						"from", 180f,
						"to", 0f,
						"onupdate", "UpdateCardFlipRotate",
						"easetype", iTween.EaseType.easeInOutSine,
						"time", 0.2f,
						"delay", 0.5f
					));
				iTween.ScaleTo(mbRewardCard.gameObject, iTween.Hash("scale", Vector3.one * 0.9f, "easetype", iTween.EaseType.easeInOutSine, "time", 0.2f, "delay", 0.5f));

				// The reward handler runs 1 second later, after the 0.5s delay and the 0.2s flip
				// have finished.
				mbRewardCard.Invoke("SelectGameBonusReward", 1.0f);
				mbRewardCard.m_ResultReward.bSelected = true;

				GameObject objSelectCard = mbRewardCard.gameObject;
				// Luxury or chance building cards of grade UNIQUE_3 or higher get the stronger
				// effect after 0.6 seconds; every other reward gets the basic effect.
				if((mbRewardCard.m_ResultReward.emType == MB_REWARD_TYPE.LUXURY_CARD || mbRewardCard.m_ResultReward.emType == MB_REWARD_TYPE.CHANCE_BUILDING) &&
						mbRewardCard.m_ResultReward.infoCard.grade >= CARD_GRADE.UNIQUE_3)
				{
					MBGlobal.Instance().DelayFunc(0.6f, ()=>{
						MBUtil.LoadPrefabOrigTransform(MBResConst.effects_common + "/RewardEffect2", objSelectCard, false); 
					});
				}
				else
				{
					MBGlobal.Instance().DelayFunc(0.6f, ()=>{
						MBUtil.LoadPrefabOrigTransform(MBResConst.effects_common + "/RewardEffect1", objSelectCard, false);
					});
				}

				MBSoundManager.Instance().PlayOneShotDelay("result_card_2", 0.3f);
				if(mbRewardCard.m_ResultReward.emType == MB_REWARD_TYPE.LUXURY_CARD || mbRewardCard.m_ResultReward.emType == MB_REWARD_TYPE.CHANCE_BUILDING)
				{
					MBSoundManager.Instance().PlayOneShotDelay("gameendprize_good", 0.6f);
				}
				else
				{
					MBSoundManager.Instance().PlayOneShotDelay("gameendprize_bad", 0.6f);
				}
			}
			else
			{
				iTween.ValueTo(
					mbRewardCard.gameObject,
					iTween.Hash(
						"from", 180f,
						"to", 0f,
						"onupdate", "UpdateCardFlipRotate",
						"easetype", iTween.EaseType.easeInOutSine,
						"time", 0.2f,
						"delay", 0.7f
					));
			}

			// Applied to every unselected card, including the one just revealed, whose order drops
			// to -1.
			mbRewardCard.m_ResultReward.nOrder -= 1;
			mbRewardCard.IsSelectEnable = false;
		}
	}

	/// <summary>
	/// Gold-only reward screen. It closes popups, removes the fireworks, stops the music and drops
	/// a gold card with the earned gold text. After RESULT_SELECT_TIME it removes the popup and
	/// advances the result queue, but only if the popup is still present.
	/// </summary>
	public void AddPopup_GoldReward()
	{
		MBChessMan objLocalUser = MBChessManManager.Instance().GetChessManByOrder(MBChessManManager.Instance().e_LocalUserOrder);

		SMBChessManEndData sResult = objLocalUser.GetEndData();

		//	현재 출력 중인 팝업을 닫는다.
		AllRemoveGamePopupUI();

		//	불꽃놀이 이펙트를 지우고,
		MBUtil.DestroyImmediateObject(m_objFirewarks);

		//	사운드를 조정한다.
		MBSoundManager.Instance().StopBGM();

		MBInGamePopupUi objPopup = AddGamePopupUi(MB_POPUP_TYPE.GOLD_REWARD);

		// OK 버튼 사용
		objPopup.m_listButton[0].m_GameObj.GetComponent<UIButton>().enabled = true;

		//  리워드 영역에 금화 프리팹을 등록한다.
		GameObject objGold = MBUtil.LoadPrefabInitTransform(MBResConst.IN_GAME_PREFAB_PATH + "InfoFrame_Large_Gold", objPopup.gameObject);
		objGold.transform.parent = objPopup.transform;
		objGold.layer = objPopup.gameObject.layer;
		objGold.transform.localScale = Vector3.one * 0.7f;
		// The card starts 1200 units above its slot and drops to y 0 over 0.5s.
		Vector3 tempPos = new Vector3(0, 1200, 0);
		objGold.transform.localPosition = tempPos;
		objGold.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

		MBUIBinder uiBinder = objGold.GetComponent<MBUIBinder>();
		uiBinder.GetUI(1).GetComponent<UILabel>().text = MBText.reward_gold_name;
		uiBinder.GetUI(2).GetComponent<UILabel>().text = MBText.reward_gold_name + " " + sResult.GetEarnGoldStr() + " " + MBText.reward_get_text;

		tempPos.y = 0;
		iTween.MoveTo(objGold, iTween.Hash("position", tempPos, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "time", 0.5f, "delay", 0));

		// 일정 시간 경과 후 팝업 종료.
		MBGlobal.Instance().DelayFunc(MBConst.RESULT_SELECT_TIME, () => {
					MBInGamePopupUi lPopup = GetGamePopupUi(objPopup.m_eType);
					if(lPopup != null)
					{
						lPopup.Remove();
						MBGamePlayManager.GameResultEventQueue();
					}
				});
	}

	/// <summary>
	/// 리워드
	/// </summary>
	public void AddPopup_GameReward(bool bRewardTutorial, GameResultReward[] resultReward)
	{
		// Builds the reward card choice. Each card starts face down, 1200 units above its slot and
		// rotated 180 degrees. Three rewards use slots at -500, 0 and 500 (CARD_GAP_3); any other
		// count leaves the spacing at zero, so every card shares x 0.
		AllRemoveGamePopupUI();

		MBUtil.DestroyImmediateObject(m_objFirewarks);

		m_bRewardTutorial = bRewardTutorial;
		MBSoundManager.Instance().StopBGM();

		MBInGamePopupUi rewardPopup = AddGamePopupUi(MB_POPUP_TYPE.GAME_REWARD_RESULT);
		rewardPopup.m_listButton[0].m_GameObj.SetActive(false);
		rewardPopup.m_listButton[1].m_GameObj.SetActive(false);

		MBNGUIUtil.SetLabelText(rewardPopup.m_listElement[0].m_GameObj, MBText.reward_card_select_text);

		string strFrontCard;

		GameObject goFrontCard;
		GameObject goCardFront;

		MBDeckRouletteCard cardTemp;

        float fGap = 0f;
        float posInterval = 0f;

        // 카드 간격 설정.
        if (3 == resultReward.Length)
        {
            fGap = -CARD_GAP_3;
            posInterval = CARD_GAP_3;
        }

		Vector3 pos;

		float fPosZ = 0;

		MB_REWARD_TYPE type = MB_REWARD_TYPE.GOLD;
		int nAmount = 0;

        float fRewardDelay = 1.2f;
		// Each reward becomes a card object with a back and a front. Card rewards use a card
		// frame, other rewards a gold, diamond or energy frame with the amount. The object is
		// appended to the popup's element list after the heading label.
		for (int i = 0; i < resultReward.Length; i++)
		{
			goFrontCard = new GameObject("rewardCard_" + i);
			goFrontCard.transform.parent = rewardPopup.transform;
			goFrontCard.layer = rewardPopup.gameObject.layer;
			goFrontCard.transform.localScale = Vector3.one * 0.7f;
			// The slot x is fGap + posInterval * i, which gives -500, 0 and 500 for three rewards.
			pos = new Vector3(fGap + posInterval * i, 1200, 0);
			goFrontCard.transform.localPosition = pos;
			goFrontCard.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));

			cardTemp = goFrontCard.gameObject.AddComponent<MBDeckRouletteCard>();
			cardTemp.SetBackCard(MBUtil.LoadPrefabInitTransform(MBResConst.IN_GAME_PREFAB_PATH + "Back", goFrontCard));
            UIPanel backPanel = cardTemp.m_ObjBackCard.GetComponent<UIPanel>();

            if (backPanel != null)
            {
                // The back and front panels both use depth 520, the same value passed to SetCard
                // for card fronts.
                backPanel.depth = 520;
            }

            type = resultReward[i].emType;
            MBInfoCard tempCard = null;
            if (type == MB_REWARD_TYPE.LUXURY_CARD || type == MB_REWARD_TYPE.CHANCE_BUILDING || type == MB_REWARD_TYPE.NORMAL_CARD)
			{
                tempCard = resultReward[i].infoCard;
                goCardFront = MBUtil.LoadCardPrefab<MBCardFrame2>(goFrontCard);
                // Sets the card's chance card byte from MBUtil.GetCardInfoBonusNum before the
                // frame renders it.
                tempCard.m_blnChanceCard = System.Convert.ToByte(MBUtil.GetCardInfoBonusNum());
                MBCardFrame2 mb_BigCard = goCardFront.GetComponent<MBCardFrame2>();
                mb_BigCard.SetCard(tempCard, 520);
			}
			else
			{
				nAmount = resultReward[i].nAmount;

				if (type == MB_REWARD_TYPE.GOLD)
				{
					strFrontCard = MBResConst.IN_GAME_PREFAB_PATH + "InfoFrame_Large_Gold";
				}
				else if (type == MB_REWARD_TYPE.DIAMOND)
				{
					strFrontCard = MBResConst.IN_GAME_PREFAB_PATH + "InfoFrame_Large_Diamond";
				}
				else
				{
					strFrontCard = MBResConst.IN_GAME_PREFAB_PATH + "InfoFrame_Large_Energy";
				}

				goCardFront = MBUtil.LoadPrefabInitTransform(strFrontCard, goFrontCard);
				MBUIBinder uiBinder = goCardFront.GetComponent<MBUIBinder>();
				if (type == MB_REWARD_TYPE.GOLD)
				{
					uiBinder.GetUI(1).GetComponent<UILabel>().text = MBText.reward_gold_name;
					uiBinder.GetUI(2).GetComponent<UILabel>().text = MBText.reward_gold_name + " " + nAmount.ToString() + " " + MBText.reward_get_text;
				}
				else if (type == MB_REWARD_TYPE.DIAMOND)
				{
					uiBinder.GetUI(1).GetComponent<UILabel>().text = MBText.reward_diamond_name;
					uiBinder.GetUI(2).GetComponent<UILabel>().text = MBText.reward_diamond_name + " " + nAmount.ToString() + " " + MBText.reward_get_text;
				}
				else if (type == MB_REWARD_TYPE.ENERGY)
				{
					uiBinder.GetUI(1).GetComponent<UILabel>().text = MBText.reward_energy_name;
					uiBinder.GetUI(2).GetComponent<UILabel>().text = MBText.reward_energy_name + " " + nAmount.ToString() + " " + MBText.reward_get_text;
				}
			}

            UIPanel frontPanel = goCardFront.GetComponent<UIPanel>();
            if (frontPanel != null)
            {
                frontPanel.depth = 520;
            }

			MBSoundManager.Instance().PlayOneShot("result_card_1");

			pos.y = 0;

			// With several cards, they drop in staggered by 0.2s each and flip at 1.2s, then the
			// outer cards swap: -500 goes to 500 and 500 goes to -500, while the centre card
			// stays. A single card just drops into place.
			if (resultReward.Length != 1)
			{
				cardTemp.SetRewardCard(goCardFront, resultReward[i], false, tempCard, i);
				iTween.MoveTo(cardTemp.gameObject, iTween.Hash("position", pos, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "time", 0.5f, "delay", 0.2f * i));
				iTween.ValueTo(
					cardTemp.gameObject,
					iTween.Hash(
						"from", 0f,
						"to", 180f,
						"onupdate", "UpdateCardFlipRotate",
						"easetype", iTween.EaseType.easeInOutSine,
						"time", 0.4f,
						"delay", fRewardDelay
					));

				if (pos.x < 0)
				{
					pos.x = fGap + posInterval * 2;

					iTween.ValueTo(
						cardTemp.gameObject,
						iTween.Hash(
							"from", 180f,
							"to", -180f,
							"easetype", iTween.EaseType.easeInOutSine,
							"onupdate", "UpdateCardRotate",
							"time", 0.7f,
							"delay", fRewardDelay + 0.4f
							));
				}
				else if (pos.x > 0)
				{
					pos.x = fGap ;

					iTween.ValueTo(
						cardTemp.gameObject,
						iTween.Hash(
							"from", -180f,
							"to", 180f,
							"easetype", iTween.EaseType.easeInOutSine,
							"onupdate", "UpdateCardRotate",
							"time", 0.7f,
							"delay", fRewardDelay + 0.4f
						));
				}
				else
				{
					pos.x = 0;

					iTween.ValueTo(
						cardTemp.gameObject,
						iTween.Hash(
							"from", -180f,
							"to", 180f,
							"easetype", iTween.EaseType.easeInOutSine,
							"onupdate", "UpdateCardRotate",
							"time", 0.7f,
							"delay", fRewardDelay + 0.4f
						));
				}

                iTween.MoveTo(cardTemp.gameObject, iTween.Hash("position", pos, "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "time", 0.7f, "delay", fRewardDelay + 0.4f, "oncomplete", "ShowCardMoveEnd"));
			}
			else
			{
				cardTemp.SetRewardCard(goCardFront, resultReward[i], true, tempCard, i);
				iTween.MoveTo(cardTemp.gameObject, iTween.Hash("position", pos, "islocal", true, "delay", fPosZ, "easetype", iTween.EaseType.easeInOutSine, "time", 0.7f, "oncomplete", "ShowCardMoveEnd"));
			}

            rewardPopup.m_listElement.Add(new MBPopupElement(goFrontCard));
		}

		// The shuffle and reveal sounds are timed to match the swap delay for several cards, or
		// the drop for a single card.
		if (resultReward.Length != 1)
		{
			MBSoundManager.Instance().PlayOneShotDelay("result_card_3", fRewardDelay + 0.4f);
		}
		else
		{
			MBSoundManager.Instance().PlayOneShotDelay("shuffle_card", 0.5f + fPosZ);
		}
	}

	/// <summary>
	/// 결과 UI 데이터 입력
	/// </summary>
	public void InputResultElement(MB_CHESSMAN eOrder, GameObject objElement)
	{
		// Looks up the piece by order and fills its result row as a player other than the local
		// one.
		MBChessMan objChessMan = MBChessManManager.Instance().GetChessManByOrder(eOrder);
		InputResultElement(objChessMan, objElement, false);
	}

	/// <summary>
	/// Fills one result row. It adds a marker for the local player, the bankrupt and monopoly
	/// badges and the profile picture, then sets labels found among the direct children by name.
	/// </summary>
	public void InputResultElement(MBChessMan curChessMan, GameObject objElement, bool isMe = false)
	{
		if (objElement == null)
		{
			return;
		}

		SMBChessManEndData sResult = curChessMan.GetEndData();

		// Single play adds the arrow and the highlight line; other modes add a widened line, 2856
		// wide, at y -3.
		if (isMe)
		{
			if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.SINGLE)
			{
				MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Me_arrow", objElement);
				MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Line_Me", objElement);
			}
			else
			{
				GameObject objLineMe = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Line_Me", objElement);
				objLineMe.transform.localPosition = new Vector3(0,-3f);
				objLineMe.GetComponent<UISprite>().width = 2856;
			}
		}

		if (sResult.bEndDataBankrupt)
		{
			GameObject objBankruptEff = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "bankrupt", objElement);
			objBankruptEff.transform.localPosition = new Vector3(-153,26,0);
            UISprite bankruptSprite = objBankruptEff.transform.Find("bankrupt").GetComponent<UISprite>();
            if (bankruptSprite != null) {
                bankruptSprite.depth = 1200;
            }
		}

		// Combo or festival winners get the Monopoly badge. SetVictoryTxt prefers the festival
		// text when both flags are set.
		if (sResult.bEndDataCombo || sResult.bEndDataCarnival)
		{
			GameObject objBankruptEff = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Monopoly", objElement);
			UILabel victoryTxt = objBankruptEff.transform.Find("Label").GetComponent<UILabel>();
			SetVictoryTxt(victoryTxt, sResult); 

			if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.SINGLE)
			{
				objBankruptEff.transform.localPosition = new Vector3(-650, 90);
			}
			else
			{
				objBankruptEff.transform.localPosition = new Vector3(-607, 90);
			}

            victoryTxt.depth = 1500;
            objBankruptEff.GetComponent<UISprite>().depth = 1300;
		}


		// Profile images are only requested for URLs longer than 2 characters.
		if (curChessMan.m_strUserPicURL != null && curChessMan.m_strUserPicURL.Length > 2)
		{
			MBImageDownload.Instance.RequestProfileFromURLOrCache(objElement.transform.Find("KakaoProfile/Profile").GetComponent<UITexture>(), 64, 64, TextureFormat.RGB565, curChessMan.m_strUserPicURL, MBImageDownload.Instance.GetDefaultProfile());
		}

		for (int i = 0; i < objElement.transform.childCount; i++)
		{
			GameObject objSub = objElement.transform.GetChild(i).gameObject;
			if (string.Compare(objSub.name, "Edit_1") == 0)
			{
				MBNGUIUtil.SetLabelText(objSub, curChessMan.str_Name);
			}
			else if (string.Compare(objSub.name, "Bg_1") == 0)
			{
				MBNGUIUtil.SetSpriteName(objSub, MBUtil.GetResultWin4Bg_1SpriteName(curChessMan.nUserInfoIndex));
			}
			else if (string.Compare(objSub.name, "Profile_Bg") == 0)
			{
				MBWidgetUtil.SetColor(objSub, MBGlobal.GetProfileBgColor(curChessMan.CharGrade));

				GameObject subGameObj = objSub.transform.GetChild(0).gameObject;
				subGameObj.GetComponent<UISprite>().spriteName = curChessMan.CharacterData.m_strThumbFile;
			}
			else if (string.Compare(objSub.name, "Round") == 0 && MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
			{
				switch (curChessMan.e_Team)
				{
					case MB_TEAM.TEAM_A_1: //팀 빨강.
						objSub.GetComponent<UISprite>().color = new Color(1f, 0.37f, 0.37f);
						break;
					case MB_TEAM.TEAM_A_2: //팀 분홍.
						objSub.GetComponent<UISprite>().color = new Color(0.68f, 0.25f, 0.45f);
						break;
					case MB_TEAM.TEAM_B_1: //팀 파랑.
						objSub.GetComponent<UISprite>().color = new Color(0.43f, 0.51f, 1f);
						break;
					case MB_TEAM.TEAM_B_2: //팀 하늘.
						objSub.GetComponent<UISprite>().color = new Color(0.06f, 0.75f, 0.92f);
						break;
				}
			}
			else if (string.Compare(objSub.name, "RankNum_1_win") == 0)
			{
				// The win markers show only for rank ORDER_0; the numeric labels show otherwise,
				// with the value (int)rank + 1, so an underlying value of 2 shows 3.
				objSub.SetActive(curChessMan.GetMyRank() == MB_CHESSMAN.ORDER_0);
			}
			else if (string.Compare(objSub.name, "RankNum_2_win") == 0)
			{
				objSub.SetActive(curChessMan.GetMyRank() == MB_CHESSMAN.ORDER_0);
			}
			else if (string.Compare(objSub.name, "RankNum_1") == 0)
			{
				MBNGUIUtil.SetLabelText(objSub, ((int)curChessMan.GetMyRank() + 1).ToString());
				objSub.SetActive(curChessMan.GetMyRank() == MB_CHESSMAN.ORDER_0 ? false : true);
			}
			else if (string.Compare(objSub.name, "RankNum_2") == 0)
			{
				objSub.SetActive(curChessMan.GetMyRank() == MB_CHESSMAN.ORDER_0 ? false : true);
			}
			else if (objSub.name.Equals("friend_button"))
			{
				// The friend button shows only for other players who are not already game friends
				// and have no recorded request; a successful request hides it.
				MBFriendInfo savedInfo = MBUserInfo.Instance.listGameFriends.Find((MBFriendInfo A) =>
				{
					return A.strUID.Equals(curChessMan.str_uid);
				});

				objSub.SetActive(!MBUserInfo.Instance.strUID.Equals(curChessMan.str_uid) && savedInfo == null && !MBUserInfo.Instance.friendRequestTimeRecord.HasRecord(curChessMan.str_uid));

				MBNGUIUtil.SetButtonCallback(objSub.GetComponent<UIButton>(), () => {
					MBUtil.AddFriendRequestOrAccept(curChessMan.str_uid, curChessMan.str_Name, MBNetworkHTTP.FRIEND_ACTION_TYPE.REQUEST, curChessMan.isAi, (success, openPopup) => {
						if (success)
						{
							objSub.SetActive(false);
						}
					});
				});
			}

			if (string.Compare(objSub.name, "Edit_3") == 0)
			{
				MBNGUIUtil.SetLabelText(objSub, MBUtil.GetMoneyStringTwoLayer(curChessMan.GetMoneyTotal(), false));
			}

			// Points and earned gold are shown unless the game ended by bankrupt exit and this
			// player did not go bankrupt. In that case Edit_4 to Edit_8 are hidden, the Game_play
			// prefab is placed at x 400 in place of Edit_8, and only the gold stays.
			if (!MBGamePlayManager.Instance().m_bBankruptExit || curChessMan.IsBankrupt)
			{
				if (string.Compare(objSub.name, "Edit_5") == 0)
				{
					MBNGUIUtil.SetLabelText(objSub, sResult.GetWinPointStr());
				}

				if (string.Compare(objSub.name, "Edit_9") == 0)
				{
					MBNGUIUtil.SetLabelText(objSub, sResult.GetEarnGoldStr());
				}
			}
			else if (MBGamePlayManager.Instance().m_bBankruptExit)
			{
				if (string.Compare(objSub.name, "Edit_4") == 0 || 
				    string.Compare(objSub.name, "Edit_5") == 0 || 
				    string.Compare(objSub.name, "Edit_6") == 0 || 
				    string.Compare(objSub.name, "Edit_7") == 0)
				{
					objSub.SetActive(false);
				}
				else if (string.Compare(objSub.name, "Edit_8") == 0)
				{
					objSub.SetActive(false);
					GameObject objBankruptEff = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Game_play", objElement);
					objBankruptEff.transform.localPosition = new Vector3(400, 0,0);
				}
				else if (string.Compare(objSub.name, "Edit_9") == 0)
				{
					MBNGUIUtil.SetLabelText(objSub, sResult.GetEarnGoldStr());
				}
			}
		}
	}
    /// <summary>
    /// Festival text wins over combo text; with neither flag the label is emptied.
    /// </summary>
    void SetVictoryTxt(UILabel victoryTxt, SMBChessManEndData endData)
	{
		if (endData.bEndDataCarnival)
		{
			victoryTxt.text = MBText.result_MonopolyFestival;
		}
		else if (endData.bEndDataCombo)
		{
			victoryTxt.text = MBText.result_MonopolyCombo;
		}
		else
		{
			victoryTxt.text = string.Empty;
		}
	}

	/// <summary>
	/// 황금열쇠 UI
	/// </summary>
	public void AddPopup_GoldkeyInfo(bool bMe = true, bool bClock = true)
	{
		// bMe is passed as _bBtnUse, so the buttons are usable only for the local player's key.
		// The waiting panel starts hidden. For exchange, half-price purchase and king kong, other
		// players see the waiting text instead of the normal panel. Land open and invite show text
		// with no button, and the exchange text is picked by the current gold key step.
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.GOLDKEY_INFO, bMe, bClock);

		if (objPopupUI == null)
		{
			return;
		}

		MBGoldKey objGoldKey = MBLandManager.Instance().obj_ChessmanGoldKey.obj_GoldKey;
		Transform tfSelectLand = objPopupUI.transform.Find("Root/SelectLand");
		Transform tfNormal = objPopupUI.transform.Find("Root/NormalPopup");
		Transform tfFindWaiting = objPopupUI.transform.Find("Root/Retry Waiting");
		UILabel waitingContext = objPopupUI.transform.Find("Root/Retry Waiting/popupcontent").GetComponent<UILabel>();

		tfFindWaiting.gameObject.SetActive(false);

		GameObject objTitle = tfNormal.Find("Edit_1").gameObject;
		MBNGUIUtil.SetLabelText(objTitle, objGoldKey.str_Name);

		GameObject objText = tfNormal.Find("Edit_2").gameObject;

		bool bBtnActive = bMe ? true : false;
		// 황금열쇠 카드 종류별 처리
		switch (objGoldKey.e_Type)
		{
			case MB_GOLDKEY_TYPE.EXCHANGE:
				tfNormal.Find("Btn_1").gameObject.SetActive(bBtnActive);
				if (bMe)
				{
					tfNormal.gameObject.SetActive(true);
					byte nGoldKeyStep = MBLandManager.Instance().obj_ChessmanGoldKey.m_nGoldKeyStep;
					MBNGUIUtil.SetLabelText(objText, objGoldKey.l_strText[nGoldKeyStep]);
				}
				else
				{
					tfFindWaiting.gameObject.SetActive(true);
					tfNormal.gameObject.SetActive(false);
					waitingContext.text = MBText.ingame_popup_enemy_trade_content;
				}
				break;
			case MB_GOLDKEY_TYPE.LAND_OPEN:
				tfNormal.Find("Btn_1").gameObject.SetActive(false);
				MBNGUIUtil.SetLabelText(objText, objGoldKey.l_strText[0]);
				break;
			case MB_GOLDKEY_TYPE.OTHERS_LAND_BUY_SALE:
				tfNormal.Find("Btn_1").gameObject.SetActive(bBtnActive);
				if (bMe)
				{
					tfNormal.gameObject.SetActive(true);
					// The text uses the absolute first value, so a stored -50 shows as 50.
					MBNGUIUtil.SetLabelText(objText, string.Format(objGoldKey.l_strText[0], System.Math.Abs(objGoldKey.l_Value[0])));
				}
				else
				{
					tfFindWaiting.gameObject.SetActive(true);
					tfNormal.gameObject.SetActive(false);
					waitingContext.text = MBText.ingame_popup_enemy_half_content;
				}
				break;
			case MB_GOLDKEY_TYPE.INVITE_MYLAND:
				tfNormal.Find("Btn_1").gameObject.SetActive(false);
				MBNGUIUtil.SetLabelText(objText, objGoldKey.l_strText[0]);
				break;
			case MB_GOLDKEY_TYPE.KINGKONG:
				tfNormal.Find("Btn_1").gameObject.SetActive(false);
				if (bMe)
				{
					tfNormal.gameObject.SetActive(true);
					MBNGUIUtil.SetLabelText(objText, objGoldKey.l_strText[0]);
				}
				else
				{
					tfFindWaiting.gameObject.SetActive(true);
					tfNormal.gameObject.SetActive(false);
					waitingContext.text = MBText.ingame_popup_enemy_tube_content;
				}
				break;
			default:
				tfNormal.Find("Btn_1").gameObject.SetActive(false);
				break;
		}
	}


	/// <summary>
	/// Marks the TCP ping as disconnected and queues an error at the front of m_listNetworkError,
	/// which Update handles on its next call. The message always ends in a fixed (1).
	/// </summary>
	public void AddPopup_NetworkErrorOtherExit(string strInputText)
	{
		MBNetworkTcpManager.Instance().m_blnPingDisconnected = true;
		string strText = string.Format(MBText.popup_error_network_other_exit, strInputText);
		m_listNetworkError.Insert(0, new MBNetworkError(MBText.popup_error_network_title, strText + " (" + 1 + ")", true));
	}

	public void AddPopup_NetworkErrorGameServerError(string strInputText)
	{
	}

	/// <summary>
	/// 대출
	/// </summary>
	public void AddPopup_Loan(MBChessMan objChessMan)
	{
		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.LOAN_SELECT);

		if (objPopupUI == null)
		{
			return;
		}

		// Element 1 shows the shortfall and the loan amount, element 0 the user's gold, and button
		// 1 the gold shown on the loan button.
		double dLackMoney = objChessMan.GetLackMoney();
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, string.Format(MBText.popup_loan_select_text_3, MBUtil.GetMoneyStringTwoLayer(dLackMoney,false), MBUtil.GetMoneyStringTwoLayer(objChessMan.GetLoanGameMoney(), false)));

		// 실제 대출 추가되는 금액
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, objChessMan.m_objUserData.m_nGold.ToString());		// 대출 가능금액
		MBNGUIUtil.SetLabelText(objPopupUI.m_listButton[1].m_listEditElement[0].m_GameObj, objChessMan.GetLoanUserDataGold().ToString());		// 대출 버튼 금액
	}

	/// <summary>
	/// Refreshes an open sell popup with current amounts and the sell button lock, and returns when
	/// none is tracked. The loan button keeps the state AddPopup_SellSelect gave it.
	/// </summary>
	public void UpdatePopup_SellSelectInfo(MBChessMan objChessMan)
	{
		int i;
		double dSellMoney = 0;
		MBInGamePopupUi objPopupUI = null;

		for (i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].m_eType == MB_POPUP_TYPE.SELL_SELECT)
			{
				objPopupUI = m_listPopupUi[i];
				break;
			}
		}

		if (objPopupUI == null)
		{
			return;
		}

		dSellMoney = objChessMan.GetTotalSellPrice();
		MBNGUIUtil.SetLabelText(objPopupUI.m_listButton[1].m_listEditElement[0].m_GameObj, MBUtil.GetMoneyStringTwoLayer(dSellMoney, false));
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, MBUtil.GetMoneyStringTwoLayer(objChessMan.GetMoneyToDeprived(), false));
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, MBUtil.GetMoneyStringTwoLayer(objChessMan.GetLackMoneyAfterCurrentLandSell(), false));

		if (objChessMan.GetLackMoneyAfterCurrentLandSell() > 0)
		{
			objPopupUI.m_listButton[1].EnableButtonColorForce(false); 
			objPopupUI.m_listButton[1].ButtonFixed(true);
		}
		else
		{
			objPopupUI.m_listButton[1].EnableButtonColorForce(true);
			objPopupUI.m_listButton[1].ButtonFixed(false);
		}
	}

	/// <summary>
	/// 지표와 상호작용 가능 여부
	/// </summary>
	public bool IsLandClickAvailable()
	{
		// Board clicks are allowed when no tracked popup is active. Otherwise a queued network
		// error blocks them, and the popup at index 0 decides. Index 0 is the most recently shown
		// popup, which is not always the active one.
		bool bRetFlag = true;
		for (int i = 0; i < m_listPopupUi.Count; i++)
		{
			if (m_listPopupUi[i].gameObject.activeSelf)
			{
				bRetFlag = false;
				break;
			}
		}
		if (bRetFlag) return true;

		// 에러 팝업이 있으면 행동을 금지한다.
		if (m_listNetworkError.Count > 0)
		{
			return false;
		}

		// Blocking types such as OK, YES_OR_NO and the result popups give false, informational and
		// selection types give true, and unlisted types give false.
		switch (m_listPopupUi[0].m_eType)
		{
			case MB_POPUP_TYPE.OK:
			case MB_POPUP_TYPE.YES_OR_NO:
			case MB_POPUP_TYPE.TRANSFER_SELECT:
			case MB_POPUP_TYPE.PRISON_SELECT:
			case MB_POPUP_TYPE.RESULT_WIN_2:
			case MB_POPUP_TYPE.RESULT_WIN_3:
			case MB_POPUP_TYPE.RESULT_WIN_4:
			case MB_POPUP_TYPE.RESULT_LOSE_2:
			case MB_POPUP_TYPE.RESULT_LOSE_3:
			case MB_POPUP_TYPE.RESULT_LOSE_4:
            case MB_POPUP_TYPE.GAME_REWARD_RESULT:
            case MB_POPUP_TYPE.RESULT_TEAM:
			case MB_POPUP_TYPE.GOLDKEY_TRANSFER_SELECT:
			case MB_POPUP_TYPE.LADDER_GAME:
				return false;
			case MB_POPUP_TYPE.LAND_INFO:
			case MB_POPUP_TYPE.OLYMPIC_SELECT:
			case MB_POPUP_TYPE.START_SELECT:
			case MB_POPUP_TYPE.TRAVEL_SELECT:
			case MB_POPUP_TYPE.SELL_SELECT:
			case MB_POPUP_TYPE.SELL_SELECT_LACK:
					case MB_POPUP_TYPE.WARNING_MONOPOLY:
			case MB_POPUP_TYPE.WARNING_LAST_BOOM:
			case MB_POPUP_TYPE.INFO:
			case MB_POPUP_TYPE.GOLDKEY_INFO:
			case MB_POPUP_TYPE.NETWORK_DELAY:
			case MB_POPUP_TYPE.PACKET_DELAY:
			case MB_POPUP_TYPE.USER_INFO:
			case MB_POPUP_TYPE.BUILD_SKILL:
			case MB_POPUP_TYPE.MONOPOLY_CHANCE:
			case MB_POPUP_TYPE.MONOPOLY_WIN:
			case MB_POPUP_TYPE.REMAIN_TURN:
			case MB_POPUP_TYPE.EVENT_LAND_INFO:
			case MB_POPUP_TYPE.BUILD_SKILL_SELECT:
			case MB_POPUP_TYPE.DICE_NUM_SELECT:
			case MB_POPUP_TYPE.GOLDKEY_MOVE_FESTIVAL_SELECT:
			case MB_POPUP_TYPE.BANK_POPUP:
			case MB_POPUP_TYPE.BLOCK:
			case MB_POPUP_TYPE.SPEED_SELECT:
            case MB_POPUP_TYPE.SPMISSION_SELECT:
            case MB_POPUP_TYPE.NATION_SKILL_SELECT:
				return true;
			default:
				return false;
		}
	}

	public void AddPopup_NetworkErrorTest()
	{
		// Test helper that shows an OK popup tagged as a TCP error, unless an OK popup is already
		// tracked.
		if (GetGamePopupUi(MB_POPUP_TYPE.OK) != null)
		{
			return;
		}

		MBInGamePopupUi objPopupUI = AddGamePopupUi(MB_POPUP_TYPE.OK);

		if (objPopupUI == null)
		{
			return;
		}

		objPopupUI.m_eSubType = MB_POPUP_SUB_TYPE.NETWORK_TCP_ERROR;
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[0].m_GameObj, "ErrorTest..");
		MBNGUIUtil.SetLabelText(objPopupUI.m_listElement[1].m_GameObj, "ErrorTest..");
	}

	/// <summary>
	/// 에러 팝업 처리
	/// </summary>
	public void Update()
	{
		// Drains queued network errors. If a restart has already been chosen, the errors are
		// dropped and the balloon update is skipped for this call. Otherwise the TCP layer is
		// reset and disconnected, the scene reacts, and the waiting UI is hidden: the game scene
		// reconnects, and the wait room leaves the room unless channel selection is open. The list
		// is cleared on both paths.
		if (m_listNetworkError.Count > 0)
		{
			if (m_isSystemPopUpView == false)
			{
				// 재시작이 선택된 경우, 원인 무시 종료 절차 진행.
				if( MBGlobal.Instance().ReGameStart)
				{
					m_listNetworkError.Clear();
					return;
				}

				Debug.LogError("MBSceneManager.Instance().GetCurrentScene() :" + MBSceneManager.Instance().GetCurrentScene());
				// m_isSystemPopUpView is raised and lowered within this block, so it only marks
				// the span of these calls.
				m_isSystemPopUpView = true;
				MBNetworkTcpManager.Instance().Init();
				MBNetworkTcpManager.Instance().m_blnPingDisconnected = true;
				// Fades in only while the game state is at or before IN_GAME_BALOON_2.
				if (MBGamePlayManager.Instance().e_GameState <= MB_GAME_STATE.IN_GAME_BALOON_2)
				{
					MBGlobal.Instance().StartFadeIn();
				}
				MBNetworkTcpManager.Instance().Disconnect();
				m_isSystemPopUpView = false;
				if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME)
				{
					MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(true,FMINGAME_PACKET_ERROR.DISCONNECT, ChangeEffect.None, false);
					MBGamePlayManager.Instance().m_SceneGame.ReConnectGameStart();
				}
				else if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
				{
					Scene012WaitRoom objScene012 = MBUtil.GetScene012WaitRoom();

					if(!objScene012.IsOpenSelectChannel())
					   objScene012.RecvExitRoom();
				}
				
				if( MBGlobal.Instance().m_MainFrame != null )
				{
					MBGlobal.Instance().m_MainFrame.ObjBG.gameObject.SetActive(false);
					MBGlobal.Instance().m_MainFrame.HideWaiting();
				}
			}
			m_listNetworkError.Clear();
		}

		// Balloons only advance in the game scene.
		if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME)
		{
			UpdateBalloon();
		}
	}

	private void PopupCB_Null(int windowID)
	{
	}

	#region Static Functions

	/// <summary>
	/// Title text for each info event; unlisted events give string.Empty. PRISON_INFO and
	/// PRISON_FAILED format in the stay limit and the current piece's prison dice count.
	/// </summary>
	public static string GetPopupInfoTitle(MB_POPUP_INFO e_Info)
	{
		switch (e_Info)
		{
			case MB_POPUP_INFO.TRANSFERING_LAND: return MBText.popup_Transfering;
			case MB_POPUP_INFO.SHORTAGE_MONEY: return MBText.popup_ShortageMoneyTitle;
			case MB_POPUP_INFO.BUILDING_MAX: return MBText.popup_BuildingMaxTitle;

			case MB_POPUP_INFO.SHORTAGE_MONEY_TRANSFER: return MBText.popup_ShortageMoneyTransferTitle;

			case MB_POPUP_INFO.OLYMPIC_IMPOSSIBLE: return MBText.popup_OlympicImpossibleTitle;
			case MB_POPUP_INFO.START_EVENT_IMPOSSIBLE: return MBText.popup_StartEventImpossibleTitle;

			case MB_POPUP_INFO.LAST_BOOM_EVENT: return MBText.popup_LastBoomEventTitle;				// 결전의 날 이벤트 시작

			case MB_POPUP_INFO.TRAVEL_INFO: return MBText.popup_TravelInfoTitle;			// 세계일주 정보
			case MB_POPUP_INFO.PRISON_INFO: return string.Format(MBText.popup_PrisonInfoText, MBConst.PRISON_STAY_NUM_MAX);			// 감옥 정보
			// Reads the current chess piece, so this case needs one.
			case MB_POPUP_INFO.PRISON_FAILED: return string.Format(MBText.popup_PrisonFailedText, MBGamePlayManager.Instance().GetCurrentChessMan().GetPrisonDiceNum());				// 감옥 탈출 실패
			case MB_POPUP_INFO.PRISON_SUCCESS: return MBText.popup_PrisonSuccessText;				// 감옥 탈출 성공

			case MB_POPUP_INFO.NO_LAND_TO_OPEN: return MBText.popup_NoLandToOpenTitle;				// 개간할 땅이 없을 때
			case MB_POPUP_INFO.NO_LAND_TO_EXCHANGE: return MBText.popup_NoLandToExchangeTitle;		// 교환할 땅이 없을 때
			case MB_POPUP_INFO.NO_LAND_TO_BUY: return MBText.popup_NoLandToBuyTitle;				// 구매할 땅이 없을 때
			case MB_POPUP_INFO.NO_LAND_TO_SELL: return MBText.popup_NoLandToSellTitle;				// 매각할 땅이 없을 때

			case MB_POPUP_INFO.PRISON_EXIT_BY_GOLDKEY: return MBText.popup_PrisonInfoTitle;			// 열쇠로 탈출시 출력
			case MB_POPUP_INFO.OLYMPIC_SELECTING: return MBText.popup_OlympicSelectTitle;			// 콘하우스 선택
			case MB_POPUP_INFO.START_SELECTING: return MBText.popup_StartEventSelecting;			// 시작 이벤트 선택
			case MB_POPUP_INFO.TRAVEL_SELECTING: return MBText.popup_TravelSelecting;				// 여행 이벤트 선택
			case MB_POPUP_INFO.PRISON_SELECTING: return MBText.popup_PrisonSelecting;				// 감옥 선택
			case MB_POPUP_INFO.PRISON_EXIT_GOLDKEY_IMPOSSIBLE: return MBText.popup_PrisonExitGoldkeyImpossibleTitle;	// 열쇠로 탈출 불가
			case MB_POPUP_INFO.TRANSFER_SELECTING: return MBText.popup_TransferSelecting;			// 랜드 점령 선택
			case MB_POPUP_INFO.BUILDING_SELECTING: return MBText.popup_BuildingSelecting;			// 개간 선택
			case MB_POPUP_INFO.SELL_LAND_SELECTING: return MBText.popup_SellSelecting;				// 매각 선택
			case MB_POPUP_INFO.LAND_SELECTING: return MBText.popup_LandSelecting;					// 랜드 선택

			case MB_POPUP_INFO.NO_CARD: return MBText.popup_NoCardTitle;							//	보유 카드 없음
			case MB_POPUP_INFO.THROW_SELECTING: return MBText.popup_goldkey_throw_selecting;		// 타겟 대상자
			case MB_POPUP_INFO.THROW_TARGETING: return MBText.throw_building;						// 타겟 처리결과

			case MB_POPUP_INFO.REPEAT_DOUBLE: return MBText.repeat_double_title;						// 주사위 더블 카운트
			case MB_POPUP_INFO.CARD_REFILL_NOGOLD: return MBText.popup_card_refill_title;		// 카드 보충 - 현금 부족
			case MB_POPUP_INFO.CARD_REFILL: return MBText.popup_card_refilling;					// 카드 보충 - 보충하겠습니다

			case MB_POPUP_INFO.KINGKONG_IMPOSSIBLE: return MBText.popup_KingKongImpossibleText;		// 킹콩! 해제할 대상자가 없음

			case MB_POPUP_INFO.BANKRUPT: return MBText.popup_property_lack_title;						// 재산 초과
			case MB_POPUP_INFO.TAXPAMENT: return MBText.popup_tex_pay_text;							// 세금 납부
			case MB_POPUP_INFO.TAXREFUND: return MBText.popup_tex_bonus_title;						// 복권  구입
			case MB_POPUP_INFO.CASH_LACK_MINE:
			case MB_POPUP_INFO.CASH_LACK_YOURS: return MBText.popup_no_money;						// 현금 없음
			case MB_POPUP_INFO.BANK_ENTER: return MBText.popup_bank_title;							// 은행
			default: return string.Empty;
		}
	}

	/// <summary>
	/// Body text for each info event; unlisted events give string.Empty.
	/// </summary>
	public static string GetPopupInfoText(MB_POPUP_INFO e_Info)
	{
		switch (e_Info)
		{
			case MB_POPUP_INFO.TRANSFERING_LAND: return MBText.popup_Transfering;
			case MB_POPUP_INFO.SHORTAGE_MONEY: return MBText.popup_ShortageMoneyText;
			case MB_POPUP_INFO.BUILDING_MAX: return string.Format(MBText.popup_BuildingMaxText, MBConst.LAND_BUILDING_NUMBER_MAX);

			case MB_POPUP_INFO.SHORTAGE_MONEY_TRANSFER: return MBText.popup_ShortageMoneyTransferText;

			case MB_POPUP_INFO.OLYMPIC_IMPOSSIBLE: return MBText.popup_OlympicImpossibleText;
			case MB_POPUP_INFO.START_EVENT_IMPOSSIBLE: return MBText.popup_StartEventImpossibleText;

			case MB_POPUP_INFO.LAST_BOOM_EVENT: return MBText.popup_LastBoomEventText;			// 결전의 날 이벤트 시작

			case MB_POPUP_INFO.TRAVEL_INFO: return MBText.popup_TravelInfoText;					// 세계일주 정보
			case MB_POPUP_INFO.PRISON_INFO: return string.Format(MBText.popup_PrisonInfoText, MBConst.PRISON_STAY_NUM_MAX);					// 감옥 정보
			case MB_POPUP_INFO.PRISON_FAILED:
				// A prison dice count of zero uses the alternative failure text with no number.
				if (MBGamePlayManager.Instance().GetCurrentChessMan().GetPrisonDiceNum() == 0)
				{
                    return string.Format(MBText.popup_PrisonFailedText2);
                }
                return string.Format(MBText.popup_PrisonFailedText, MBGamePlayManager.Instance().GetCurrentChessMan().GetPrisonDiceNum());				// 감옥 탈출 실패
			case MB_POPUP_INFO.PRISON_SUCCESS: return MBText.popup_PrisonSuccessText;				// 감옥 탈출 성공

			case MB_POPUP_INFO.NO_LAND_TO_OPEN: return MBText.popup_NoLandToOpenText;		// 개간할 땅이 없을 때
			case MB_POPUP_INFO.NO_LAND_TO_EXCHANGE: return MBText.popup_NoLandToExchangeText;			// 교환할 땅이 없을 때
			case MB_POPUP_INFO.NO_LAND_TO_BUY: return MBText.popup_NoLandToBuyText;					// 구매할 땅이 없을 때
			case MB_POPUP_INFO.NO_LAND_TO_SELL: return MBText.popup_NoLandToSellText;				// 매각할 땅이 없을 때
			case MB_POPUP_INFO.PRISON_EXIT_BY_GOLDKEY: return MBText.popup_ExitPrisonByGoldKeyText;	// 열쇠로 탈출시 출력
			case MB_POPUP_INFO.OLYMPIC_SELECTING: return MBText.popup_OlympicSelectText;			// 콘하우스 선택
			case MB_POPUP_INFO.START_SELECTING: return MBText.popup_StartEventSelecting;			// 시작 이벤트 선택
			case MB_POPUP_INFO.TRAVEL_SELECTING: return MBText.popup_TravelSelecting;				// 여행 이벤트 선택
			case MB_POPUP_INFO.PRISON_SELECTING: return MBText.popup_PrisonSelecting;				// 감옥 선택
			case MB_POPUP_INFO.PRISON_EXIT_GOLDKEY_IMPOSSIBLE: return MBText.popup_PrisonExitGoldkeyImpossibleText;	// 열쇠로 탈출 불가
			case MB_POPUP_INFO.TRANSFER_SELECTING: return MBText.popup_TransferSelecting;			// 랜드 점령 선택
			case MB_POPUP_INFO.BUILDING_SELECTING: return MBText.popup_BuildingSelecting;			// 개간 선택
			case MB_POPUP_INFO.SELL_LAND_SELECTING: return MBText.popup_SellSelecting;				// 매각 선택
			case MB_POPUP_INFO.LAND_SELECTING: return MBText.popup_LandSelecting;					// 랜드 선택

			case MB_POPUP_INFO.NO_CARD: return MBText.popup_NoCardText;									//	보유 카드 없음
			case MB_POPUP_INFO.THROW_SELECTING: return MBText.popup_goldkey_throw_selecting;			// 타겟 대상자
			case MB_POPUP_INFO.THROW_TARGETING: return MBText.popup_goldkey_throw_selectResult;			// 타겟 처리결과

			case MB_POPUP_INFO.REPEAT_DOUBLE: return MBText.repeat_double_msg;							// 주사위 더블 카운트
			case MB_POPUP_INFO.CARD_REFILL_NOGOLD: return MBText.popup_card_refill_nogold;				// 카드 보충 - 현금 부족

			case MB_POPUP_INFO.BANKRUPT:  return MBText.popup_property_lack_text;							// 재산 초과
			case MB_POPUP_INFO.TAXPAMENT:  return MBText.popup_tex_pay_text;								// 세금 납부 택스
			case MB_POPUP_INFO.TAXREFUND: return MBText.popup_tex_bonus_text;								// 복권 구입
			case MB_POPUP_INFO.CASH_LACK_MINE:
			case MB_POPUP_INFO.CASH_LACK_YOURS: return MBText.popup_no_money;   							// 현금 없음
			// The bank text includes the salary bonus from the shared instance, formatted as
			// money.
			case MB_POPUP_INFO.BANK_ENTER: return string.Format(MBText.popup_bank_text,MBUtil.GetMoneyStringTwoLayer(Instance().m_dSalaryBonus, false));							// 은행 입장
			default: return string.Empty;
		}
	}
		
	#endregion Static Functions

	#region Member Variables

	private static MBPopupManager _instance = null;

	/// <summary>
	/// Queue of speech balloons; only index 0 is updated.
	/// </summary>
	[SerializeField] public List<MBPopupBalloon> m_listPopupBalloon;
	/// <summary>
	/// Tracked popups, at most one per type, with the newest or most recently re-shown at index 0.
	/// </summary>
	[SerializeField] public List<MBInGamePopupUi> m_listPopupUi;
	/// <summary>
	/// Pending network errors, consumed and cleared by Update.
	/// </summary>
	[SerializeField] public List<MBNetworkError> m_listNetworkError;

	// 임시 처리
	[SerializeField] public bool m_isSystemPopUpView = false;
	[SerializeField] public bool m_bOnClickedBtn;

	/// <summary>
	/// Chess piece whose user info popup was last opened, used to avoid reopening the same one.
	/// </summary>
	public MB_CHESSMAN m_emUserInfoChessMan = MB_CHESSMAN.NULL;

	private bool m_bShowPacketDelay = false;
	/// <summary>
	/// Reward data read by AddPopup_LackDeckSpace to word the full-deck message.
	/// </summary>
	public GameResultReward m_curGameResultReward;
	#endregion Member Variables

	#region Helper Popup : RewardCard

	/// <summary>
	/// Fireworks effect loaded once for win screens and destroyed by the reward screens.
	/// </summary>
	private GameObject m_objFirewarks;
    
	/// <summary>
	/// Set when a win or lose screen is shown; cleared by InitPopupManager.
	/// </summary>
	public bool m_bShowWinPopup = false;
	
	/// <summary>
	/// Set by AddPopup_GameReward; it turns on the tutorial branch in AddPopup_LackDeckSpace.
	/// </summary>
	private bool m_bRewardTutorial = false;
	
	/// <summary>
	/// Reward card spacing: 500 for the three-card layout and 300 for the two slots left after a
	/// pick.
	/// </summary>
	private readonly float CARD_GAP_3 = 500f;
	private readonly float CARD_GAP_2 = 300f;

	private static System.Action cab = null;

	#endregion Helper Popup : RewardCard

	/// <summary>
	/// Bonus shown in the bank text and checked by AddPopup_Salary before its bank-owner test.
	/// </summary>
	public double m_dSalaryBonus = 0; // 월급 상여금 초기화
	public double m_dTravelPrice = 0; // 세계여행 상금
    /// <summary>
    /// Prize shown on the lucky event square.
    /// </summary>
    public double m_dTaxInven = 0; // 복권 상금
	public UnityEngine.Color m_ColorPopupBG;
	public GameObject obj_GuiBack = null;
	

	// 결과 선택 활성화 여부
	private REWARD_SELECT_TYPE m_emRewardSelectEnable = REWARD_SELECT_TYPE.NULL;
	private float m_fRewardSelectTime = 0;

	#region Helper Popup
	/// <summary>
	/// Last info event shown by AddPopup_Info, used to drop a prison info right after a
	/// repeated-double notice.
	/// </summary>
	private MB_POPUP_INFO prevPopup;
	#endregion // 랜드 팝업 UI
	#region Customized Popup
	/// <summary>
	/// Components cached from the first instance of each popup type and reused on later opens;
	/// InitPopupManager does not reset them.
	/// </summary>
	public PopupLandInfo m_popupLandInfo;
	private PopupBuyLand m_popupBuyLand;
	private PopupTakeOverLand m_popupTakeOverLand;
	private Popup_UserInfo m_popupUserInfo;
	private FMPopupBank m_popupBank;
	#endregion Customized Popup

	public bool m_bDisConnectPopupView = false;
	public bool m_bIgnoreErrorPopup = false;
    /// <summary>
    /// Delay for the price rise tweens; AddPopup_PriseRiseWarning resets it to zero on each call.
    /// </summary>
    public float m_fRiseDelay = 0;
}

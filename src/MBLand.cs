/*
 * Per-tile behaviour for a board game land. It turns a tap on the tile into whatever action the
 * current game state allows, opens the land's info popup, and walks the board's id ring to find
 * other tiles. It also keeps the tile's red check marker, widget depth, colors, name and price
 * label in step with its state. Clicked is the entry point: it switches on MBGamePlayManager's
 * e_GameState, filters by owner, team, auto-play flag and event type, and then either fills a
 * selection popup or sends a room echo through MBNetworkTCP. The price label and a scroll view
 * take turns being visible, and ChangeLandTileColor caches the color that SetLandTileChroma later
 * scales, so it must run first.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public partial class MBLand : MonoBehaviour
{
    /// <summary>
    /// Shows or hides the red selection marker on this tile. When enabled, the marker is scaled to
    /// full size and the bone tween is restarted from its first frame, so each enable begins the
    /// same animation. When disabled, the arrow sprite is reset, the start-select overlay is
    /// hidden, the marker is scaled to zero and the tween stops. bAniStop is applied after either
    /// branch, so (true, any, true) leaves a visible but still marker. LANDITEM_SELECT in Clicked
    /// clears every tile and then enables one with bCameraSet false, which keeps the camera where
    /// it is.
    /// </summary>
    public void CheckRedEnable(bool blnSrc, bool bCameraSet = true, bool bAniStop = false)
    {
        if (blnSrc == true)
        {
            m_objCheckRed.transform.localScale = Vector3.one;
            MBUtil.SetTweenPlay(m_objCheckBone, true);

            TweenPosition scriptTweenPos = m_objCheckBone.GetComponent<TweenPosition>();
            // Rewinds the tween, so a marker enabled again mid-animation starts from its first
            // frame instead of resuming.
            scriptTweenPos.ResetToBeginning();

            if (bCameraSet == true)
            {
                // Only done when bCameraSet is true; callers that mark many tiles or just re-mark
                // one pass false to avoid moving the camera.
                MBGamePlayManager.Instance().SetCombackCamera(1.6f);
            }
        }
        else
        {
            //일단 타일에 남아있을 화살표 초기화
            m_objCheckBone.GetComponent<UISprite>().spriteName = "arrow_1";
            this.SetStartSelectVisible(false);
            // The marker is hidden by scaling to zero rather than deactivating it, so its object
            // and tween component stay live for the next enable.
            m_objCheckRed.transform.localScale = Vector3.zero;
            MBUtil.SetTweenPlay(m_objCheckBone, false);
        }

		// Runs after the branch above, so it overrides the tween start done for blnSrc true.
		if (bAniStop == true)
		{ 
			MBUtil.SetTweenPlay(m_objCheckBone, false); 
		}
    }

    /// <summary>
    /// Edge lands draw through a child named "Tile", so only that child gets the depth, and its
    /// scale is reset to 1. Other lands draw through obj_TileCurrent, and its first child (the
    /// particle) is placed two depth units above it. For example, depth 10 gives the tile 10 and
    /// the particle 12, so the particle renders over the tile.
    /// </summary>
    public void SetTileDepth(int n_Depth)
    {
        // 모서리 타일인 경우
        if (MBLandManager.Instance().IsEdgeLand(n_Id))
        {
            // Guards the Find call. A tile with no children at all is left untouched.
            if (this.gameObject.transform.childCount > 0)
            {
                GameObject obj_Tile = this.gameObject.transform.Find("Tile").gameObject;

                if (obj_Tile != null)
                {
                    obj_Tile.transform.localScale = new Vector3(1, 1, 1);
                    MBWidgetUtil.SetDepth(obj_Tile, n_Depth);
                }
            }
        }
        // 일반 타일인 경우
        else
        {
            MBWidgetUtil.SetDepth(obj_TileCurrent, n_Depth);

            // 파티클이 있는 경우
            if ((obj_TileCurrent != null)
                && (obj_TileCurrent.transform.childCount != 0))
            {
                // The +2 offset keeps the particle drawn above the tile widget at any base depth.
                MBWidgetUtil.SetDepth(obj_TileCurrent.transform.GetChild(0).gameObject, n_Depth + 2);
            }
        }
    }

    /// <summary>
    /// Returns the land n_Distance steps away along the id ring. Negative distances walk backwards.
    /// Past GetLastId the id wraps to 0, and below 0 it wraps to GetLastId. Ids for which IsUseLand
    /// is false are skipped and do not count as steps. A distance of 0 returns this land. For
    /// example, with last id 31 and every id in use, id 30 with distance 3 visits 31, 0 and 1, and
    /// returns land 1.
    /// </summary>
    public MBLand GetLandFromHere(int n_Distance)
    {
        int n_RepeatCount = n_Distance;
        int n_SignCount = 1;
        int n_ResultLandId = n_Id;

        if (n_Distance < 0)
        {
            // The sign drives both counters. n_RepeatCount moves toward 0 while the id moves in
            // the walking direction.
            n_SignCount = -1;
        }

        MBLand obj_ResultLand = MBLandManager.Instance().GetLandById(n_ResultLandId);

        while (n_RepeatCount != 0)
        {
            n_RepeatCount -= n_SignCount;
            n_ResultLandId += n_SignCount;

            // Wrap-around happens before the unused-id skip, so a skip starts from an id that is
            // already inside the board range.
            if (n_ResultLandId < 0)
            {
                n_ResultLandId = MBLandManager.Instance().GetLastId();
            }
            else if (n_ResultLandId > MBLandManager.Instance().GetLastId())
            {
                n_ResultLandId = 0;
            }

            // Skipping unused ids happens inside a step, so a run of unused ids still costs one
            // step in total.
            while (MBLandManager.Instance().IsUseLand(n_ResultLandId) == false)
            {
                n_ResultLandId += n_SignCount;
            }
        }

        obj_ResultLand = MBLandManager.Instance().GetLandById(n_ResultLandId);

        return obj_ResultLand;
    }

    /// <summary>
    /// Opens the info popup for this land when the board is idle. It bails out while a skill popup
    /// is showing, when the game state is not NULL and not above FREEZING in enum order, when the
    /// land is not opened, when the emoticon view is up, or when the land popup's close button flag
    /// is set. An info popup already showing for this same land id is not reopened. Otherwise both
    /// info popup types are removed, then the one matching the tile is opened directly or requested
    /// from the server.
    /// </summary>
    private void ClickedLandInfoPopup()
    {
        if (MBPopupManager.Instance().IsSkillPopupView() == true)
        {
            return;
        }

        MBChessMan obj_fanMoon = null;

        // 대기 상태일 때만 체스맨 정보를 열어주자.
        if (MBGamePlayManager.Instance().e_GameState > MB_GAME_STATE.FREEZING || MBGamePlayManager.Instance().e_GameState == MB_GAME_STATE.NULL)
        {
            // Unopened lands have no info to show, so a tap on them does nothing here.
            if (bln_Opened == true
                && MBGamePlayManager.Instance().m_emoTiconView == false)
            {
                // 우선첵스맨 정보창이 먼저 떠있어야 한다.
                MBInGamePopupUi landPopupUi     = MBPopupManager.Instance().GetLandPopup();
                if (landPopupUi != null && landPopupUi.bOnClickCloseBtn == true)
                {
                    return;
                }

                obj_fanMoon = MBGamePlayManager.Instance().GetCurrentChessMan();

                // Each of these checks picks the popup type this land would open and compares its
                // m_nLandId, so tapping the same tile twice does not rebuild the popup.
                if (MBLandManager.Instance().IsEdgeLand(n_Id) == true)
                {
                    var ui = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.EVENT_LAND_INFO);
                    if (ui != null && ui.gameObject.activeSelf == true && ui.m_nLandId == n_Id)
                    {
                        return;
                    }
                }
                else
                {
                    if (e_LandEventType == MB_LAND_EVENT_TYPE.LAND
                        || e_LandEventType == MB_LAND_EVENT_TYPE.FESTIVAL)
                    {
                        var ui = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.LAND_INFO);
                        if (ui != null && ui.gameObject.activeSelf == true && ui.m_nLandId == n_Id)
                        {
                            return;
                        }
                    }
                    else
                    {
                        var ui = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.EVENT_LAND_INFO);
                        if (ui != null && ui.gameObject.activeSelf == true && ui.m_nLandId == n_Id)
                        {
                            return;
                        }
                    }
                }

                // Both popup types are removed with zero delay, so switching from a normal land to
                // an event land, or the other way, never leaves two info popups open.
                MBPopupManager.Instance().RemoveGamePopupUi(MB_POPUP_TYPE.LAND_INFO, 0.0f);
                MBPopupManager.Instance().RemoveGamePopupUi(MB_POPUP_TYPE.EVENT_LAND_INFO, 0.0f);

                // 모서리 타일인가
                if (MBLandManager.Instance().IsEdgeLand(n_Id) == false)
                {
                    if (e_LandEventType == MB_LAND_EVENT_TYPE.LAND
                        || e_LandEventType == MB_LAND_EVENT_TYPE.FESTIVAL)
                    {
                        MBPopupManager.Instance().AddPopup_LandInfo(this);
                    }
                    else
                    {
                        switch (e_LandEventType)
                        {
                            // Bank and tax-payment lands do not open a popup here. They store this
                            // land and a map type on the MBEventLand singleton and then make the
                            // parameterless SendEventLandInfo call. That order is kept so the land
                            // and map type are set before the call.
                            case MB_LAND_EVENT_TYPE.BANK:
                                {
                                    if (MBEventLand.Instance().m_CurrentLand != null)
                                        MBEventLand.Instance().m_CurrentLand = null;

                                    MBEventLand.Instance().m_CurrentLand = this;
                                    MBEventLand.Instance().MapType = eMAP_TYPE.TYPE_BANK;
                                    MBNetworkTCP.SendEventLandInfo();
                                }

                                break;

                            // Gold key and tax refund lands open their event info popup directly
                            // with the map type, with no network request.
                            case MB_LAND_EVENT_TYPE.GOLDKEY:
                                {
                                    MBPopupManager.Instance().addPopup_EventLandInfo(this, eMAP_TYPE.TYPE_GOLDKEY);
                                }
                                break;

                            case MB_LAND_EVENT_TYPE.TAXPAMENT:
                                {
                                    if (MBEventLand.Instance().m_CurrentLand != null)
                                        MBEventLand.Instance().m_CurrentLand = null;

                                    MBEventLand.Instance().m_CurrentLand = this;
                                    MBEventLand.Instance().MapType = eMAP_TYPE.TYPE_GIVE;
                                    MBNetworkTCP.SendEventLandInfo();
                                }

                                break;

                            case MB_LAND_EVENT_TYPE.TAXREFUND:
                                {
                                    MBPopupManager.Instance().addPopup_EventLandInfo(this, eMAP_TYPE.TYPE_LUCKY);
                                }
                                break;

                        }
                    }
                }
                else
                {
                    // Edge lands always go through the network path. Only ids 0, 8, 16 and 24 set
                    // a map type, so any other edge id keeps whatever MapType was stored before.
                    if (MBEventLand.Instance().m_CurrentLand != null)
                        MBEventLand.Instance().m_CurrentLand = null;

                    MBEventLand.Instance().m_CurrentLand = this;

                    if (this.n_Id == 0) // Start
                        MBEventLand.Instance().MapType = eMAP_TYPE.TYPE_START;
                    else if (this.n_Id == 8) // Jail
                        MBEventLand.Instance().MapType = eMAP_TYPE.TYPE_PRISON;
                    else if (this.n_Id == 16) // Olympic
                        MBEventLand.Instance().MapType = eMAP_TYPE.TYPE_OLYMPIC;
                    else if (this.n_Id == 24) // Travel
                        MBEventLand.Instance().MapType = eMAP_TYPE.TYPE_TRAVEL;

                    MBNetworkTCP.SendEventLandInfo();
                }
            }
        }
    }

    /// <summary>
    /// Starts from true and clears it for gold key, tax payment and tax refund event lands, and for
    /// ids 0, 8 and 24. Id 16 is not in the list, so it stays eligible unless its event type
    /// excludes it. Clicked's SPEED_SELECT branch asks MBLandManager.IsSpeedLand rather than this
    /// method.
    /// </summary>
    public bool IsSpeedLand()
    {
        bool result = true;

        if (e_LandEventType == MB_LAND_EVENT_TYPE.GOLDKEY
            || e_LandEventType == MB_LAND_EVENT_TYPE.TAXPAMENT
            || e_LandEventType == MB_LAND_EVENT_TYPE.TAXREFUND)
        {
            result = false;
        }

        // 스페셜 장소(출발지, 경찰서. 관광안내소) 인가
        if (n_Id == 0
            || n_Id == 8
            || n_Id == 24)
        {
            result = false;
        }

        return result;
    }


    /// <summary>
    /// Handles a tap on this land. The tile's scale is restored first, then the game state picks
    /// the branch. Most selection branches refuse taps while the current chessman is on auto play,
    /// and several also need the red marker via IsCheckRedActive, so only highlighted tiles react.
    /// A branch ends either by filling a selection popup with this land's id or by sending a room
    /// echo and resetting the board highlight with ChangeBlockToNormal.
    /// </summary>
    public void Clicked()
    {
        MBChessMan objCurrentChassMan = null;

        // Restores v_OrgScale, so any press scaling on the tile is undone whichever branch runs
        // below.
        this.transform.localScale = v_OrgScale;

        // If the travel flag is set but the state has drifted, the mismatch is logged under
        // "TravelError" with the actual state name and the state is forced back. The switch below
        // then runs the TRAVEL_SELECT branch.
        if (MBGamePlayManager.Instance().IsTravelSelect == true && MBGamePlayManager.Instance().e_GameState != MB_GAME_STATE.TRAVEL_SELECT)
        {
            MBLogFileManager.Instance().SetAddFileList("TravelError", MBGamePlayManager.Instance().e_GameState.ToString());
            MBLogFileManager.Instance().SaveList(false);

            MBGamePlayManager.Instance().e_GameState = MB_GAME_STATE.TRAVEL_SELECT;
        }

        switch (MBGamePlayManager.Instance().e_GameState)
        {
            case MB_GAME_STATE.SELL_OR_FINISH:
                {
                    objCurrentChassMan = MBGamePlayManager.Instance().GetCurrentChessMan();
                    // Every tap in sell mode goes to LandSellList. The sell popup is refreshed
                    // only when the tapped land belongs to the chessman whose turn it is.
                    objCurrentChassMan.LandSellList(this);

                    if (objCurrentChassMan.e_Order == m_eOwner)
                    {
                        MBPopupManager.Instance().UpdatePopup_SellSelectInfo(objCurrentChassMan);
                    }
                }
                break;

            case MB_GAME_STATE.BD_SKILL_USER_LAND_SELECTING:
                {
                    if (IsCheckRedActive() == false)
                    {
                        return;
                    }

                    objCurrentChassMan = MBGamePlayManager.Instance().GetCurrentChessMan();

                    GAME_SKILL_BUILDING_CARD emBuildSkill = MBGamePlayManager.Instance().GetCurrnetBuildSkill();
                    switch (emBuildSkill)
                    {
                        case GAME_SKILL_BUILDING_CARD.BDSKILL_BUILDCHANGE:
                        case GAME_SKILL_BUILDING_CARD.BDSKILL_BLACKOUT:
                            {
                                // For building change and blackout, the target must belong to
                                // neither the same team nor the current chessman, and must have an
                                // owner. Any other build skill value does nothing.
                                if (MBUtil.IsSameTeam(m_eOwner, objCurrentChassMan.e_Order) == false)		//자신의 팀이 아니고,
                                {
                                    if (e_Owner != objCurrentChassMan.e_Order && e_Owner != MB_CHESSMAN.NULL)			//내가 소유하지 않고, 주인이 있으면
                                    {
                                        MBNetworkTCP.Send_RoomEcho_BuildSkillSelect(objCurrentChassMan.e_Order, emBuildSkill, n_Id);
                                        // The board highlight and the skill popup are cleared
                                        // right after the send, so a second tap cannot send again.
                                        MBLandManager.Instance().ChangeBlockToNormal();
                                        MBPopupManager.Instance().RemoveGamePopupUi(MB_POPUP_TYPE.BUILD_SKILL_SELECT, 0.0f);
                                    }
                                }
                            }
                            break;
                    }
                }
                break;

            case MB_GAME_STATE.OLYMPIC_SELECT:
                {
                    if (IsCheckRedActive() == false)
                    {
                        return;
                    }

                    objCurrentChassMan = MBGamePlayManager.Instance().GetCurrentChessMan();

                    // Olympic selection only accepts lands of the current chessman's team, and
                    // only when that chessman's user type is AUTO_USER and it is the one whose
                    // turn it is.
                    if (MBUtil.IsSameTeam(m_eOwner, objCurrentChassMan.e_Order) == true
                        && objCurrentChassMan.e_UserType == MB_CHESSMAN_TYPE.AUTO_USER
                        && MBGamePlayManager.Instance().e_ChessManCurrent == objCurrentChassMan.e_Order)
                    {
                        MBNetworkTCP.Send_RoomEcho_LandArrivalOlympicSelect(objCurrentChassMan.e_Order, 1, this.n_Id);
                        MBLandManager.Instance().ChangeBlockToNormal();
                        MBPopupManager.Instance().RemoveGamePopupUi(MB_POPUP_TYPE.OLYMPIC_SELECT, 0.0f);
                    }
                }
                break;

            case MB_GAME_STATE.START_SELECT:
                {
                    // Bank event lands are never valid start destinations.
                    if (e_LandEventType == MB_LAND_EVENT_TYPE.BANK)
                    {
                        return;
                    }

                    if (MBGamePlayManager.Instance().GetCurrentChessMan().IsAutoPlay == true)
                    {
                        return;
                    }

                    objCurrentChassMan = MBGamePlayManager.Instance().GetCurrentChessMan();

                    if (objCurrentChassMan.e_UserType == MB_CHESSMAN_TYPE.AUTO_USER
                        && MBGamePlayManager.Instance().e_ChessManCurrent == objCurrentChassMan.e_Order)
                    {
                        // m_listPossibleIdx limits the choice to lands prepared for the chessman.
                        // Any other tap is ignored.
                        if (objCurrentChassMan.m_listPossibleIdx.Contains(n_Id) == false)
                        {
                            return;
                        }

                        MBInGamePopupUi ui = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.START_SELECT);
                        ui.PopupSetting(ui.m_eType, n_Id, true, true);
                    }
                }
                break;
            case MB_GAME_STATE.TRAVEL_SELECT:
                {
                    if (MBGamePlayManager.Instance().GetCurrentChessMan().IsAutoPlay == true)
                    {
                        return;
                    }

                    // In competition mode, linked lands (LinkNum not -1) cannot be chosen as
                    // travel destinations.
                    if (MBGlobal.Instance().IsCompetition == true)
                    {
                        MBLand checkTempLand = MBLandManager.Instance().GetLandById(n_Id);

                        if (checkTempLand.LinkNum != -1)
                        {
                            return;
                        }
                    }

                    objCurrentChassMan = MBGamePlayManager.Instance().GetCurrentChessMan();
                    // Travel lands themselves and the tile the chessman already stands on are
                    // rejected.
                    if (m_objLandData.e_Type == MB_LAND_TYPE.TRAVEL || objCurrentChassMan.n_LandId == n_Id)		//해당타일로 이동한 현재 플레이어가 TARAVEL타일에 도착한 경우
                    {
                        return;
                    }

                    MBInGamePopupUi ui = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.TRAVEL_SELECT);
                    if (ui == null)
                    {
                        return;
                    }
                    ui.PopupSetting(ui.m_eType, n_Id, true, true);

                }
                break;

            case MB_GAME_STATE.SPEED_SELECT:
                {

                    objCurrentChassMan = MBGamePlayManager.Instance().GetCurrentChessMan();
                    if (objCurrentChassMan.IsAutoPlay == true)
                    {
                        return;
                    }

                    // Eligibility comes from MBLandManager.IsSpeedLand, not from this class's
                    // IsSpeedLand.
                    if (MBLandManager.Instance().IsSpeedLand(this) == false)
                    {
                        return;
                    }

                    MBInGamePopupUi ui = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.SPEED_SELECT);
                    if (ui == null)
                    {
                        return;
                    }

                    // Unlike travel and start selection, speed selection both updates the popup
                    // and echoes the choice to the room right away.
                    ui.PopupSetting(ui.m_eType, n_Id, true, false);
                    MBNetworkTCP.SendSpeedSelect(PACKET_ECHO_TYPE.SPEED_SELECT,
                                                                (byte)objCurrentChassMan.e_Order,
                                                                n_Id);

                    break;
                }
            case MB_GAME_STATE.LANDITEM_SELECT:
                {
                    objCurrentChassMan = MBGamePlayManager.Instance().GetCurrentChessMan();
                    if(objCurrentChassMan.IsAutoPlay == true)
                    {
                        return;
                    }
                    if (MBLandManager.Instance().IsSkillLand(this) == true)
                    {
                        MBInGamePopupUi ui = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.NATION_SKILL_SELECT);
                        if (ui == null)
                        {
                            return;
                        }

                        // The auto-play step is reset to 0 when a skill land is picked.
                        MBAutoPlay.Instance().SetStep(0);

                        FMPopupNationSelect selectPopup = ui.transform.GetComponent<FMPopupNationSelect>();
                        selectPopup.SetPopupState(FMPopupNationSelect.FM_NationSelectState.Select, n_Id);

                        // Clears the marker on every land before marking the chosen one, so only
                        // one tile shows red. The chosen tile is passed bCameraSet false.
                        List<MBLand> landList = MBLandManager.Instance().GetLandList();
                        for (int i = 0; i < landList.Count; ++i)
                        {
                            landList[i].CheckRedEnable(false);
                        }

                        MBLand tempLand = MBLandManager.Instance().GetLandById(n_Id);
                        tempLand.CheckRedEnable(true, false);

                        MBNetworkTCP.SendSpeedSelect(PACKET_ECHO_TYPE.SKILL_SELECT,
                                                                        (byte)objCurrentChassMan.e_Order,
                                                                        n_Id);
                    }

                    break;
                }
            case MB_GAME_STATE.SPECIAL_MISSION_SELECT:
                {
                    objCurrentChassMan = MBGamePlayManager.Instance().GetCurrentChessMan();
                    if (objCurrentChassMan.IsAutoPlay == true)
                    {
                        return;
                    }

                    // Only lands that MBLandManager.IsSpecialMission accepts can be picked.
                    if (MBLandManager.Instance().IsSpecialMission(this) == false)
                    {
                        return;
                    }

                    MBInGamePopupUi ui = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.SPMISSION_SELECT);
                    if (ui == null)
                    {
                        return;
                    }

                    ui.PopupSetting(ui.m_eType, n_Id, true, false);
                    MBNetworkTCP.SendSpeedSelect(PACKET_ECHO_TYPE.SPMISSION_SELECT,
                                                                (byte)objCurrentChassMan.e_Order,
                                                                n_Id);

                    break;
                }
            // In the dice state, a tap either selects a destination for number-select dice or, for
            // any other dice button type, falls back to the info popup.
            case MB_GAME_STATE.DICE:
                {
                    // UI도 체크
                    if (MBGamePlayManager.Instance().obj_GameDiceButton.emDiceButtonType != DICE_BUTTON_TYPE.NUMBER_SELECT)
                    {
                        this.ClickedLandInfoPopup();
                        return;
                    }

                    objCurrentChassMan = MBGamePlayManager.Instance().GetCurrentChessMan();

                    // 12타일 안에 해당 타일이 있는지 체크
                    bool bln_InArea = false;
                    // Starts one land ahead of the chessman and advances twelve times, and the
                    // match at i == 0 is ignored. This accepts only lands reached by 2 through 12
                    // GetNextLandId steps from the chessman's tile. For example, with a chessman
                    // on 5 and consecutive ids, lands 7 to 17 are accepted and land 6 is not.
                    int n_PossibleLandId = objCurrentChassMan.n_LandId;
                    n_PossibleLandId = MBLandManager.Instance().GetNextLandId(n_PossibleLandId);
                    for (int i = 0; i < 12; ++i)
                    {
                        if (n_PossibleLandId == this.n_Id && i != 0)
                        {
                            bln_InArea = true;
                        }

                        n_PossibleLandId = MBLandManager.Instance().GetNextLandId(n_PossibleLandId);
                    }

                    if (bln_InArea == false)
                    {
                        return;
                    }

                    // On the first dice selection in competition mode, linked lands are excluded,
                    // the same rule travel selection uses.
                    if (MBGlobal.Instance().IsCompetition == true && MBGamePlayManager.Instance().IsFirstSelectDice == true)
                    {
                        MBLand checkTempLand = MBLandManager.Instance().GetLandById(n_Id);

                        if (checkTempLand.LinkNum != -1)
                        {
                            return;
                        }
                    }

                    // (현재 체스맨 타일n_Id)와 (지금 클릭한 타일n_Id)가 다르면 팝업 열기.
                    if (objCurrentChassMan.n_LandId != this.n_Id)
                    {
                        MBInGamePopupUi ui = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.DICE_NUM_SELECT);
                        if (ui == null)
                        {
                            // The dice number popup is created on demand when it is not already
                            // open, unlike the other selection branches, which give up when their
                            // popup is missing.
                            ui = MBPopupManager.Instance().AddGamePopupUi(MB_POPUP_TYPE.DICE_NUM_SELECT, true, true, false);
                        }

                        ui.PopupSetting(ui.m_eType, n_Id, true, true);
                    }
                }
                break;

            case MB_GAME_STATE.GOLDKEY:
                {
                    // 몽쨔 자신이 그 사람이 아니면 붉은색으로 칠해져도 누를 수 없도록...
                    objCurrentChassMan = MBLandManager.Instance().obj_ChessmanGoldKey;
                    if (objCurrentChassMan.e_UserType != MB_CHESSMAN_TYPE.AUTO_USER)
                    {
                        return;
                    }

                    if (MBGamePlayManager.Instance().GetCurrentChessMan().IsAutoPlay == true)
                    {
                        return;
                    }

                    // 1. 이동 or 무인도
                    if (objCurrentChassMan.GetCurrentGoldKeyType() == MB_GOLDKEY_TYPE.MOVE)
                    {
                        // A return here leaves Clicked entirely, skipping every gold key check
                        // below.
                        if (IsCheckRedActive() == false)
                        {
                            return;
                        }

                        // The highlight is reset before the move is echoed.
                        MBLandManager.Instance().ChangeBlockToNormal();
                        MBNetworkTCP.Send_RoomEcho_GoldKeyMoveSelect(objCurrentChassMan.e_Order, 1, this.n_Id);
                        MBPopupManager.Instance().RemoveGamePopupUi(MB_POPUP_TYPE.TRAVEL_SELECT, 0.0f);
                    }

                    // 20. 이동 (축제)
                    if (objCurrentChassMan.GetCurrentGoldKeyType() == MB_GOLDKEY_TYPE.MOVE_FESTIVAL)
                    {
                        // 축제타일만 아웃라인
                        if (MBLandManager.Instance().IsFestivalLand(this) == true)
                        {
                            // 1. 준비(준비1, 준비2, 준비3)
                            // 플레이어, 골드키타입, 조건검색용, 모든 이펙트 타이머 시간, 이동타일 n_Id, 그리고 행동유도용(0이면 검색 안함)
                            //                                                                                                         1은 승, 패, 격, 벽, 동 행동유도(34 메시지 창)
                            MBNetworkTCP.Send_RoomEcho_GoldKeyPreSelect(2, objCurrentChassMan.e_Order, 1, this.n_Id, 0);
                        }
                    }

                    // 3. 내땅 적용
                    if (objCurrentChassMan.GetCurrentGoldKeyType() == MB_GOLDKEY_TYPE.LAND_OPEN)
                    {
                        // 안 열린 땅만 적용
                        if (IsCheckRedActive() == false)
                        {
                            return;
                        }

                        // Only lands that are not yet opened accept the open-land gold key.
                        if (bln_Opened == false)
                        {
                            MBLandManager.Instance().ChangeBlockToNormal();
                            MBNetworkTCP.Send_RoomEcho_GoldKeyOpenSelect(objCurrentChassMan.e_Order, 1, this.n_Id);
                        }
                    }
                    // 14. 땅교환
                    else if (objCurrentChassMan.GetCurrentGoldKeyType() == MB_GOLDKEY_TYPE.EXCHANGE)
                    {
                        // Several gold key types below share one rule: when IsBankOwner is true,
                        // bank event lands are skipped and nothing is sent for them.
                        bool bIsBankOwner = MBLandManager.Instance().IsBankOwner();

                        // Exchange works in two steps keyed on m_nGoldKeyStep. Step 0 picks one of
                        // the player's own non-refund lands, and step 1 picks an opposing team's
                        // land. Both require an owned, non-edge tile. The last argument of the
                        // pre-select echo is 0 in step 0 and 1 in step 1.
                        if (this.m_eOwner != MB_CHESSMAN.NULL && MBLandManager.Instance().IsEdgeLand(this.n_Id) == false)
                        {
                            // 땅 교환 0단계 - 미리보기
                            if (objCurrentChassMan.m_nGoldKeyStep == 0)
                            {
                                if (this.m_eOwner == objCurrentChassMan.e_Order && e_LandEventType != MB_LAND_EVENT_TYPE.TAXREFUND)
                                {
                                    // 플레이어, 골드키타입, 조건검색용, 모든 이펙트 타이머 시간, 이동타일 n_Id, 그리고 행동유도용(0이면 검색 안함)
                                    //                                                                                                         1은 승, 패, 격, 벽, 동 행동유도(34 메시지 창)

                                    if (bIsBankOwner == true && e_LandEventType == MB_LAND_EVENT_TYPE.BANK)
                                    {
                                    }
                                    else
                                    {
                                        MBNetworkTCP.Send_RoomEcho_GoldKeyPreSelect(7, objCurrentChassMan.e_Order, 1, this.n_Id, 0);
                                    }
                                }
                            }
                            // 땅 교환 1단계 - 미리보기
                            else if (objCurrentChassMan.m_nGoldKeyStep == 1)
                            {
                                if (this.m_eOwner != objCurrentChassMan.e_Order
                                    && MBUtil.IsSameTeam(this.m_eOwner, objCurrentChassMan.e_Order) == false
                                    && e_LandEventType != MB_LAND_EVENT_TYPE.TAXREFUND)
                                {
                                    if (bIsBankOwner == true && e_LandEventType == MB_LAND_EVENT_TYPE.BANK)
                                    {
                                    }
                                    else
                                    {
                                        // 플레이어, 골드키타입, 조건검색용, 모든 이펙트 타이머 시간, 이동타일 n_Id, 그리고 행동유도용(0이면 검색 안함)
                                        //                                                                                                         1은 승, 패, 격, 벽, 동 행동유도
                                        MBNetworkTCP.Send_RoomEcho_GoldKeyPreSelect(7, objCurrentChassMan.e_Order, 1, this.n_Id, 1);
                                    }
                                }
                            }
                        }
                    }
                    // 23. 킹콩
                    else if (objCurrentChassMan.GetCurrentGoldKeyType() == MB_GOLDKEY_TYPE.KINGKONG)
                    {
                        bool bIsBankOwner = MBLandManager.Instance().IsBankOwner();

                        // 내땅 제외, 테두리 제외
                        if (this.m_eOwner != MB_CHESSMAN.NULL
                            && MBUtil.IsSameTeam(this.m_eOwner, objCurrentChassMan.e_Order) == false
                            && MBLandManager.Instance().IsEdgeLand(this.n_Id) == false
                            && this.m_eOwner != objCurrentChassMan.e_Order
                            && e_LandEventType != MB_LAND_EVENT_TYPE.TAXREFUND)
                        {
                            if (bIsBankOwner == true && e_LandEventType == MB_LAND_EVENT_TYPE.BANK)
                            {
                            }
                            else
                            {
                                MBNetworkTCP.Send_RoomEcho_GoldKeyPreSelect(23, objCurrentChassMan.e_Order, 1, this.n_Id, 0);
                            }
                        }
                    }
                    // 9. 내땅내놔
                    else if (objCurrentChassMan.GetCurrentGoldKeyType() == MB_GOLDKEY_TYPE.OTHERS_LAND_BUY_SALE)
                    {
                        bool bIsBankOwner = MBLandManager.Instance().IsBankOwner();

                        MBLand checkTempLand = MBLandManager.Instance().GetLandById(n_Id);
                        // The player must hold at least half of the transfer price in cash. For
                        // example, a transfer price of 1,000,000 gives 500,000 in preValue, so a
                        // player with 400,000 cash cannot take the land.
                        double preValue = checkTempLand.GetLandTransferPrice() * 0.5;

                        //팀전일 경우에는 같은 팀에게 빼앗을 수 없다!
                        if (this.m_eOwner != MB_CHESSMAN.NULL
                            && MBLandManager.Instance().IsEdgeLand(this.n_Id) == false
                            && this.m_eOwner != objCurrentChassMan.e_Order
                            && objCurrentChassMan.GetMoneyCash() >= preValue
                            && e_LandEventType != MB_LAND_EVENT_TYPE.TAXREFUND)
                        {
                            // In team play the same-team check is added. Otherwise any land not
                            // owned by the player qualifies.
                            if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
                            {
                                if (MBUtil.IsSameTeam(this.m_eOwner, objCurrentChassMan.e_Order) == false)
                                {
                                    if (bIsBankOwner == true && e_LandEventType == MB_LAND_EVENT_TYPE.BANK)
                                    {
                                    }
                                    else
                                    {
                                        // 플레이어, 골드키타입, 조건검색용, 모든 이펙트 타이머 시간, 이동타일 n_Id, 그리고 행동유도용(0이면 검색 안함)
                                        //                                                                                                         1은 승, 패, 격, 벽, 동 행동유도(34 메시지 창)
                                        MBNetworkTCP.Send_RoomEcho_GoldKeyPreSelect(9, objCurrentChassMan.e_Order, 1, this.n_Id, 0);
                                    }
                                }
                            }
                            else
                            {
                                if (bIsBankOwner == true && e_LandEventType == MB_LAND_EVENT_TYPE.BANK)
                                {
                                }
                                else
                                {
                                    // 플레이어, 골드키타입, 조건검색용, 모든 이펙트 타이머 시간, 이동타일 n_Id, 그리고 행동유도용(0이면 검색 안함)
                                    //                                                                                                         1은 승, 패, 격, 벽, 동 행동유도(34 메시지 창)
                                    MBNetworkTCP.Send_RoomEcho_GoldKeyPreSelect(9, objCurrentChassMan.e_Order, 1, this.n_Id, 0);
                                }
                            }
                        }
                    }
                }
                break;
            // Taps after the game finishes or while results are shown do nothing.
            case MB_GAME_STATE.FINISH:
                {

                }
                break;
            case MB_GAME_STATE.RESULT:
                {

                }
                break;

            default:
                {
                    // Any other state opens the info popup unless the action state is RESULT.
                    if (MBGamePlayManager.Instance().GetActionState() != MB_ACTION_STATE.RESULT)
                    {
                        ClickedLandInfoPopup();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Sets the name object's active state only when it differs. Gold key lands then always hide
    /// both the name and their "Tile/Tile" child, whatever bln_Src says.
    /// </summary>
    public void UINameEnable(bool bln_Src)
    {
        if (m_objName != null)
        {
            if (m_objName.activeSelf != bln_Src)
            {
                m_objName.SetActive(bln_Src);
            }

            if (e_LandEventType == MB_LAND_EVENT_TYPE.GOLDKEY)
            {
                this.transform.Find("Tile/Tile").gameObject.SetActive(false);
                m_objName.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The requested visibility is applied first and then overridden. An unowned land never shows a
    /// price, and in competition mode a bank event land never does either.
    /// </summary>
    public void UIPriceEnable(bool bln_Src)
    {
        if (m_objPrice != null)
        {
            if (m_objPrice.activeSelf != bln_Src)
            {
                m_objPrice.SetActive(bln_Src);
            }
        }

        if ((m_objPrice != null) && (e_Owner == MB_CHESSMAN.NULL))
        {
            m_objPrice.SetActive(false);
        }

        if (MBGlobal.Instance().IsCompetition == true)
        {
            if (e_LandEventType == MB_LAND_EVENT_TYPE.BANK)
            {
                m_objPrice.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Festival lands with FestivalTileFlag false get their name sprite swapped by replacing every
    /// 'a' in the sprite name with 'f', and are tinted white, ignoring color_Src. All other lands
    /// get every 'f' replaced with 'a' and take color_Src. Replace changes each occurrence, not
    /// just the last one, so the swap relies on the sprite names using those letters only where
    /// intended.
    /// </summary>
    public void UINameColor(Color color_Src)
    {
        if (m_objName != null)
        {
            UISprite obj_UiSprite = m_objName.GetComponent<UISprite>();
            // 축제 타일 처리
            if (e_LandEventType == MB_LAND_EVENT_TYPE.FESTIVAL)
            {
                // 주인이 없을 때만
                if (FestivalTileFlag == false && obj_UiSprite != null)
                {
                    var name = obj_UiSprite.spriteName;
                    // a를 f로 바꾼다.
                    var lastStr = name.Replace('a', 'f');
                    obj_UiSprite.spriteName = lastStr;
                    MBWidgetUtil.SetColor(m_objName, Color.white);
                }
            }
            else
            {
                if (obj_UiSprite != null)
                {
                    var name = obj_UiSprite.spriteName;
                    // f를 a로 바꾼다.
                    var lastStr = name.Replace('f', 'a');
                    obj_UiSprite.spriteName = lastStr;
                    MBWidgetUtil.SetColor(m_objName, color_Src);
                }
            }
        }
    }

    /// <summary>
    /// Tints the price label, and also every element listed in the MBUIBinder on the scroll view's
    /// first child, so the animated price matches the static one.
    /// </summary>
    public void UIPriceColor(Color color_Src, Color outlineColor)
    {
        if (m_objPrice != null)
        {
            MBWidgetUtil.SetColor(m_objPrice, color_Src);
        }

        if (m_objScrollViewPrice != null)
        {
            MBUIBinder scriptBinder = m_objScrollViewPrice.transform.GetChild(0).GetComponent<MBUIBinder>();

            for (int i = 0; i < scriptBinder.m_UIElements.Length; ++i)
            {
                MBWidgetUtil.SetColor(scriptBinder.m_UIElements[i].obj, color_Src);
            }
        }
    }

    /// <summary>
    /// Both branches set alpha 1.0, so the result does not depend on the event type.
    /// </summary>
    public void UINameAlphaDefault()
    {
        switch (e_LandEventType)
        {
            case MB_LAND_EVENT_TYPE.FESTIVAL:
                {
                    UINameAlpha(1.0f);
                }
                break;

            default:
                {
                    UINameAlpha(1.0f);
                }
                break;

        }
    }

    /// <summary>
    /// Changes only alpha and keeps the current RGB, and only when the name object has a UILabel.
    /// For example, alpha 0.5 on a red name gives (1, 0, 0, 0.5).
    /// </summary>
    public void UINameAlpha(float f_Src)
    {
        if (m_objName != null)
        {
            UILabel obj_UILabel = m_objName.GetComponent<UILabel>();

            if (obj_UILabel != null)
            {
                Color colorTemp = MBWidgetUtil.GetColor(m_objName);
                MBWidgetUtil.SetColor(m_objName, new Color(colorTemp.r, colorTemp.g, colorTemp.b, f_Src));
            }
        }
    }

    /// <summary>
    /// Same alpha-only change for the price label, without the UILabel check.
    /// </summary>
    public void UIPriceAlpha(float f_Src)
    {
        if (m_objPrice != null)
        {
            Color colorTemp = MBWidgetUtil.GetColor(m_objPrice);
            MBWidgetUtil.SetColor(m_objPrice, new Color(colorTemp.r, colorTemp.g, colorTemp.b, f_Src));
        }
    }

    public void UIPriceStringSet(string str_Name)
    {
        if (m_objPrice != null)
        {
            MBNGUIUtil.SetLabelText(m_objPrice, str_Name);
        }
    }

    /// <summary>
    /// Refreshes the price after ownership or price changes. For an open land, the scroll animation
    /// runs from the cached d_PriceCurrent to the new passage price, and the cache is updated only
    /// after the call so the animation gets the old value. A land with no open type has its cached
    /// price, start price and timer zeroed, and its label hidden.
    /// </summary>
    void UIPriceStringUpdate()
    {
        m_priceAniPlay = false;
        if (e_OpenType != MB_LAND_OPEN_TYPE.NULL)
        {
            double d_NewLandPrice = GetLandUIPassagePrice();

            UIScrollPriceUpdate(d_PriceCurrent, d_NewLandPrice);

            d_PriceCurrent = d_NewLandPrice;
        }
        // 아무 것도 안 갖고 있으면 문자열 갱신 안 함
        else
        {
            d_PriceCurrent = d_PriceStart = 0;
            f_PriceTimer = 0;
            UIPriceEnable(false);
        }

        // Competition mode keeps bank prices hidden even after the update above.
        if (MBGlobal.Instance().IsCompetition == true)
        {
            if (e_LandEventType == MB_LAND_EVENT_TYPE.BANK)
            {
                this.UIPriceEnable(false);
            }
        }
    }

    /// <summary>
    /// Ends a price animation: the scroll view is hidden and the static label comes back with the
    /// formatted new price. This undoes the swap that UIScrollPriceUpdate starts.
    /// </summary>
    public void PriceComplete(double dNewPrice)
    {
        m_objScrollViewPrice.SetActive(false);
        UIPriceEnable(true);
        UIPriceStringSet(MBUtil.GetMoneyStringTwoLayer(dNewPrice, true));
    }

    /// <summary>
    /// Hides the static label and plays the scroll animation: a same-price pass when the two values
    /// are exactly equal, otherwise up or down. For example, 100 to 150 plays up, and 150 to 100
    /// plays down. Unowned lands only get the label hidden.
    /// </summary>
    public void UIScrollPriceUpdate(double dCurrentPrice, double dNewPrice)
    {
        if (e_Owner == MB_CHESSMAN.NULL)
        {
            UIPriceEnable(false);
            return;
        }

        UIPriceEnable(false);
        bool isSame = false;
        bool isUp = false;
        if (dCurrentPrice == dNewPrice)
            isSame = true;
        else if (dCurrentPrice < dNewPrice)
            isUp = true;

        if (m_objScrollViewPrice != null)
        {
            m_objScrollViewPrice.SetActive(true);

            if (isSame)
            {
                m_priceAniScript.PlayPassageSame(dNewPrice, this);
            }
            else
            {
                m_priceAniScript.PlayPassageUpDown(dCurrentPrice, dNewPrice, this, isUp);
            }
        }
    }

    /// <summary>
    /// Plays the same-price board animation as a coroutine. When it finishes, a 0.4 second delayed
    /// callback hides the scroll view and restores the static label with dCurrentPrice.
    /// </summary>
    public void UIScrollSamePriceUpdate(double dCurrentPrice)
    {
        if (e_Owner == MB_CHESSMAN.NULL)
        {
            UIPriceEnable(false);
            return;
        }

        if (m_objScrollViewPrice != null)
        {
            m_objScrollViewPrice.SetActive(true);

            StartCoroutine(MBUtil.StartBoardSamePrice(m_objPrice.GetComponent<UILabel>(), m_objScrollViewPrice.transform.GetChild(0).gameObject, dCurrentPrice, this,
                                        () =>
                                        {
                                            MBGlobal.Instance().DelayFunc(0.4f,
                                                                    () =>
                                                                    {
                                                                        m_objScrollViewPrice.SetActive(false); UIPriceEnable(true);
                                                                        UIPriceStringSet(MBUtil.GetMoneyStringTwoLayer(dCurrentPrice, true));
                                                                    });
                                        }));
        }
    }

    /// <summary>
    /// Leaves the name untouched in the NULL and FINISH states. Otherwise opened lands show the
    /// name, colored by MBColor.LandName with a flag that is true while the land has not been
    /// landed on yet, and unopened lands hide it.
    /// </summary>
    public void UINameStringUpdate()
    {
        switch (MBGamePlayManager.Instance().e_GameState)
        {
            case MB_GAME_STATE.NULL:
            case MB_GAME_STATE.FINISH:
                {
                }
                break;

            default:
                {
                    if (bln_Opened == true)
                    {
                        UINameEnable(true);
                        UINameColor(MBColor.LandName(this, (bln_OpenLanded == false)));
                    }
                    else
                    {
                        UINameEnable(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Ignores requests for the state the land already has. Non-edge lands accept GO_UP, GO_DOWN,
    /// GO_DOWN_N_UP and GO_NONE and ignore any other value. Edge lands are always forced to
    /// GO_NONE, so they never take a raised or lowered state.
    /// </summary>
    public void AttemptLandPosState(MB_LAND_POS_STATE e_srcPosState)
    {
        if (this.e_PosState == e_srcPosState) return;

        // 코너에 속한 게 아니면?
        if (MBLandManager.Instance().IsEdgeLand(n_Id) == false)
        {
            switch (e_srcPosState)
            {
                // 1-1. 밑으로 내려감
                case MB_LAND_POS_STATE.GO_UP:
                case MB_LAND_POS_STATE.GO_DOWN:
                case MB_LAND_POS_STATE.GO_DOWN_N_UP:
                    this.e_PosState = e_srcPosState;
                    break;

                // 1-3. 별 상태가 사라짐
                case MB_LAND_POS_STATE.GO_NONE:
                    this.e_PosState = e_srcPosState;
                    break;
            }
        }
        else
        {
            e_PosState = MB_LAND_POS_STATE.GO_NONE;
        }
    }

    /// <summary>
    /// Applies the same color to every building in l_Building.
    /// </summary>
    public void ChangeBuildingColor(Color colorSrc)
    {
        for (int i = 0; i < l_Building.Count; ++i)
        {
            l_Building[i].SetColor(colorSrc);
        }
    }

    /// <summary>
    /// Colors the tile and its particle child, then caches the color read back from the tile in
    /// m_currentLandColor, which SetLandTileChroma scales later. Does nothing when there is no
    /// current tile.
    /// </summary>
    public void ChangeLandTileColor(Color color)
    {
        if (obj_TileCurrent == null)
        {
            return;
        }

        this.SetTileObjColor(color);

        if (obj_TileCurrent.transform.childCount != 0)
        {
            MBWidgetUtil.SetColor(obj_TileCurrent.transform.GetChild(0).gameObject, color);
        }

        m_currentLandColor = MBWidgetUtil.GetColor(obj_TileCurrent);

        if (m_objName != null)
        {
            // && binds tighter than ||, so the name moves when the land is owned, is a festival
            // land, or has a non-empty card list. Otherwise SetNamePos gets true.
            if (this.e_Owner != MB_CHESSMAN.NULL || this.IsFestivalLand() == true || l_CardList != null && l_CardList.Count > 0)
            {
                this.SetNamePos(false);
            }
            else
            {
                this.SetNamePos(true);
            }
        }
    }

    /// <summary>
    /// Scales the cached land color's RGB by fValue with full alpha, so results are always relative
    /// to the last ChangeLandTileColor call and never compound. For example, a cached (0.8, 0.6,
    /// 0.4) with 0.5 gives (0.4, 0.3, 0.2, 1).
    /// </summary>
    public void SetLandTileChroma(float fValue)
    {
        SetTileObjColor(new Color(m_currentLandColor.r * fValue, m_currentLandColor.g * fValue, m_currentLandColor.b * fValue, 1.0f));

        if (obj_TileCurrent != null && obj_TileCurrent.transform.childCount != 0)
        {
            // The particle child copies the tile's resulting color so both dim together.
            MBWidgetUtil.SetColor(obj_TileCurrent.transform.GetChild(0).gameObject, MBWidgetUtil.GetColor(obj_TileCurrent));
        }
    }

    /// <summary>
    /// Land 16 also tints its "Tile" child, and linked lands (LinkNum not -1) pass the color to
    /// their link icon on m_objLinkBoard. The color change and the chroma change both go through
    /// here.
    /// </summary>
    void SetTileObjColor(Color color)
    {
        if (n_Id == 16)
        {
            GameObject obj_Tile = this.gameObject.transform.Find("Tile").gameObject;
            MBWidgetUtil.SetColor(obj_Tile, color);
        }

        MBWidgetUtil.SetColor(obj_TileCurrent, color);

        if (LinkNum != -1 && m_scriptLink != null)
        {
            m_scriptLink.SetIconColor(color, m_objLinkBoard);
        }
    }
}

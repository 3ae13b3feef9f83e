/*
 * Lists one of three mission pages from the lists held by MBUserInfo. SetData stores the close
 * callback and opens a page. SetPage clamps the page, moves the tab and starts LoadPage, which
 * requests that page's list and then rebuilds the grid through ShowPage; its row callback fills
 * each row and binds the reward button. A claim sends the matching reward request and, on success,
 * redraws the page, pushes a completion notice and reloads user info for the top bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Missions: page 0 daily missions, 1 weekly missions, 2 achievements. Each page is fetched from
/// the server when shown; a finished mission's reward button claims it. The callback runs when
/// the dialog closes.
/// </summary>
public class PopUpMission : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "PopUpMission";

    public const int PAGE_DAILY = 0;
    public const int PAGE_WEEKLY = 1;
    public const int PAGE_ACHIEVEMENT = 2;

    public MBUiTab m_tab;
    public MBGridOptimized m_grid;
    public UILabel m_lbCount;

    /// <summary>
    /// LoadPage compares against this after its request, so a page switch during a request drops
    /// the stale reply.
    /// </summary>
    [NonSerialized] public int m_nPage = PAGE_DAILY;
    [NonSerialized] public bool m_bStampAni = false;
    [NonSerialized] public bool m_bDeepLink = false;
    private Action m_callback;

    public void SetData ( bool isStampAni, int page, Action callback, bool isMoveTab, bool bDeepLink )
    {
        m_bStampAni = isStampAni;
        m_callback = callback;
        m_bDeepLink = bDeepLink;
        // CloseCallback reads m_callback when the popup closes, so a later SetData call replaces
        // the callback as well.
        CloseCallback = () =>
        {
            if ( m_callback != null )
                m_callback ();
        };
        SetPage ( page );
    }

    public void SetPage ( int page )
    {
        // Out-of-range pages are clamped: -1 shows daily missions and 5 shows achievements.
        m_nPage = Mathf.Clamp ( page, PAGE_DAILY, PAGE_ACHIEVEMENT );
        if ( m_tab != null )
            m_tab.Set ( m_nPage, false );
        // Runs on the main frame rather than on this popup, so closing the popup does not stop the
        // request; LoadPage checks for that afterwards.
        MBGlobal.Instance ().m_MainFrame.StartCoroutine ( LoadPage ( m_nPage ) );
    }

    /// <summary>
    /// Tab buttons.
    /// </summary>
    public void OnSelectTab ()
    {
        // Only a change of tab reloads, so selecting the current tab again does nothing.
        if ( m_tab != null && m_tab.SelectIndex != m_nPage )
            SetPage ( m_tab.SelectIndex );
    }

    private IEnumerator LoadPage ( int page )
    {
        NetResponse result = new NetResponse ();
        switch ( page )
        {
            case PAGE_WEEKLY:
                yield return MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncWeekMissionList ( false, result ) );
                break;
            case PAGE_ACHIEVEMENT:
                yield return MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncAchieveList ( false, result ) );
                break;
            default:
                yield return MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncDailyMissionList ( false, result ) );
                break;
        }
        // this == null uses Unity's overloaded comparison to catch a popup destroyed during the
        // request, and page != m_nPage drops a reply for a page already left, so only the latest
        // page is drawn.
        if ( this == null || page != m_nPage )
            yield break;
        ShowPage ();
    }

    private int GetPageCount ()
    {
        MBUserInfo user = MBUserInfo.Instance;
        switch ( m_nPage )
        {
            case PAGE_WEEKLY: return user.listWeeklyMission.Count;
            case PAGE_ACHIEVEMENT: return user.listAchievement.Count;
            default: return user.listDailyMission.Count;
        }
    }

    /// <summary>
    /// The mission at index of the page shown.
    /// </summary>
    public MBInfoMission GetMission ( int index )
    {
        MBUserInfo user = MBUserInfo.Instance;
        // Negative or past-the-end indexes give null on every page.
        if ( index < 0 )
            return null;
        switch ( m_nPage )
        {
            case PAGE_WEEKLY: return index < user.listWeeklyMission.Count ? user.listWeeklyMission[index] : null;
            case PAGE_ACHIEVEMENT: return index < user.listAchievement.Count ? user.listAchievement[index] : null;
            default: return index < user.listDailyMission.Count ? user.listDailyMission[index] : null;
        }
    }

    // One row: progress and reward of the mission; the row's button claims it.
    private void OnElementUpdate ( int index, int type, GameObject obj )
    {
        MBInfoMission mission = GetMission ( index );
        if ( obj == null || mission == null )
            return;
        UILabel label = obj.GetComponentInChildren<UILabel> ( true );
        if ( label != null )
            label.text = string.Format ( "{0}/{1}  {2} x{3}", mission.m_nCount, mission.m_nMaxCount, mission.m_rewardType, mission.m_rewardAmount );
        UIButton button = obj.GetComponentInChildren<UIButton> ( true );
        if ( button != null )
        {
            // The button is enabled only for a complete mission whose reward has not been taken.
            button.isEnabled = mission.IsComplete && !mission.m_isRewarded;
            int row = index;
            // The callback captures the row's index, so the claim looks the mission up on the
            // current page when clicked.
            MBNGUIUtil.SetButtonCallback ( button, () => OnClickedReward ( row ) );
        }
    }

    private void ShowPage ()
    {
        int count = GetPageCount ();
        if ( m_lbCount != null )
            m_lbCount.text = count.ToString ();
        if ( m_grid == null )
            return;
        // Rows are removed from or added at the end until they match the list count, then scrolled
        // to the top and redrawn; each row gets its content only through OnElementUpdate.
        m_grid.OnElementUpdate = OnElementUpdate;
        while ( m_grid.Elements.Count > count )
            m_grid.RemoveObject ( m_grid.Elements.Count - 1, false );
        while ( m_grid.Elements.Count < count )
            m_grid.InsertObject ( -1, 0, false, 0f );
        m_grid.SetScroll ( 0, false, false, 5f, null );
        m_grid.RefreshScrollElement ();
    }

    /// <summary>
    /// Claims the reward of the mission at index of the page shown; a claimed mission is announced
    /// with its reward.
    /// </summary>
    public void OnClickedReward ( int index )
    {
        MBUserInfo user = MBUserInfo.Instance;
        // The mission is read before the request so the success callback can show it. That
        // callback runs after the reply, when the popup may already be closed, so only the redraw
        // checks this. An index outside the current page's list sends no request.
        MBInfoMission mission = GetMission ( index );
        NetResponse result = new NetResponse ( ( NetResponse ret ) =>
        {
            if ( !ret.isSuccess () )
                return;
            if ( this != null )
                ShowPage ();
            MBMissionData data = mission.GetMissionData ();
            MBUIStateManager.Instance.PushMissionCompleteNoticePopup ( data, MBText.mission_reward_success_title, data.m_strTitle, mission );
            // The reward went to the player's balances on the server: the top bar shows them anew.
            MBNetworkHTTP.Instance ().StartCoroutine ( RefreshUserInfo () );
        } );

        // The request is chosen by the page shown at click time, matching the list GetMission read
        // from.
        switch ( m_nPage )
        {
            case PAGE_WEEKLY:
                if ( index >= 0 && index < user.listWeeklyMission.Count )
                    MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncWeekMissionReward ( user.listWeeklyMission[index], result ) );
                break;
            case PAGE_ACHIEVEMENT:
                if ( index >= 0 && index < user.listAchievement.Count )
                    MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncAchieveReward ( user.listAchievement[index], result ) );
                break;
            default:
                if ( index >= 0 && index < user.listDailyMission.Count )
                    MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncDailyMissionReward ( user.listDailyMission[index], result ) );
                break;
        }
    }

    private IEnumerator RefreshUserInfo ()
    {
        // User info is reloaded first so RefreshMoney shows the new balances; the top bar may not
        // exist, and then nothing is refreshed.
        yield return MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncUserInfo ( null ) );
        if ( MBTopInfomation.Instance != null )
            MBTopInfomation.Instance.RefreshMoney ();
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}

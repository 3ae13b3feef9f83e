using SimpleJSON;
using UnityEngine;

/// <summary>
/// Star point event: the star points collected and the rewards left, from the star point info
/// reply; after the event ended only the end notice is shown (PopupSetEnd).
/// </summary>
public class Popup_StarPoint : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_StarPoint";

    public UILabel m_lbTotal;
    public UILabel m_lbRewardCount;
    public GameObject m_objEnd;
    public GameObject m_objContent;

    /// <summary>
    /// True while a star point event runs: from the given star point info reply, or (without one)
    /// from the last info received.
    /// </summary>
    public static bool IsStarPoint ( NetResponse ret = null )
    {
        if ( ret == null )
            return MBGlobal.m_starPointInfo != null;
        if ( !ret.isSuccess () || ret.retdata == null )
            return false;
        // The reply is the event's star point state (total, reward_cnt, steps).
        JSONNode info = ret.retdata;
        return info["total"] != null || info["steps"] != null;
    }

    public void SetData ( NetResponse ret )
    {
        if ( m_objEnd != null )
            m_objEnd.SetActive ( false );
        if ( m_objContent != null )
            m_objContent.SetActive ( true );
        if ( IsStarPoint ( ret ) )
            MBGlobal.m_starPointInfo = new StarPointInfo ( ret.retdata );

        StarPointInfo info = MBGlobal.m_starPointInfo;
        if ( info == null )
            return;
        if ( m_lbTotal != null )
            m_lbTotal.text = MBUtil.GetCommaNumber ( info.m_total );
        if ( m_lbRewardCount != null )
            m_lbRewardCount.text = info.m_reward_cnt.ToString ();
    }

    /// <summary>
    /// The event has ended.
    /// </summary>
    public void PopupSetEnd ()
    {
        if ( m_objContent != null )
            m_objContent.SetActive ( false );
        if ( m_objEnd != null )
            m_objEnd.SetActive ( true );
    }

    /// <summary>
    /// Claims a reward step: the reward the reply names is the player's, and the popup shows the
    /// reply's star points; a step already received (1064) is told so.
    /// </summary>
    public void OnClickedReward ( int step )
    {
        MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncStarPointReward ( step, new NetResponse ( ( NetResponse ret ) =>
        {
            if ( ret.isSuccess () )
            {
                MBRewardInfo.RewardArray ( ret.retdata["reward"].AsArray );
                SetData ( ret );
                MBUIStateManager.Instance.PushStarPointResultPopup ();
            }
            else if ( ret.retcode == 1064 )
                MBUIStateManager.Instance.PushPopupBasic1BtnOk ( string.Empty, MBText.evnet_starpoint_already_get, 2, 34, false, false, false );
        } ) ) );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}

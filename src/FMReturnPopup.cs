using SimpleJSON;
using UnityEngine;

/// <summary>
/// Comeback event: the days attended and today's reward from the comeback event reply; the reward
/// button claims it (FuncComebackReward) and the reward the reply names is the player's.
/// </summary>
public class FMReturnPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Return";

    public UILabel m_lbDay;

    [System.NonSerialized] public int m_nIdx;
    [System.NonSerialized] public int m_nCurDay;

    public void SetData ( NetResponse ret )
    {
        if ( ret == null || ret.retdata == null )
            return;
        JSONNode data = ret.retdata;
        m_nIdx = data["idx"].AsInt;
        m_nCurDay = data["cur_day"].AsInt;
        if ( m_lbDay != null )
            m_lbDay.text = m_nCurDay.ToString ();
    }

    public void OnClickedReward ()
    {
        MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncComebackReward ( m_nIdx, m_nCurDay, new NetResponse ( ( NetResponse ret ) =>
        {
            if ( !ret.isSuccess () )
                return;
            MBRewardInfo.RewardArray ( ret.retdata["reward"].AsArray );
            CloseStart ();
        } ) ) );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gift boxes: opening a box (normal, higher, diamond higher) asks the server for its reward
/// (FuncGiftBoxReward) and plays the reward roulette that stops on it.
/// </summary>
public class MBGiftPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_GiftBox";

    public UILabel m_lbFriendPoint;

    protected override void Start ()
    {
        base.Start ();
        UpdateInfo ();
    }

    private void UpdateInfo ()
    {
        if ( m_lbFriendPoint != null )
            m_lbFriendPoint.text = MBUtil.GetCommaNumber ( MBUserInfo.Instance.nFriendPoint.Val );
    }

    /// <summary>
    /// Box button: 0 normal, 1 higher, 2 diamond higher.
    /// </summary>
    public void OnClickedOpenBox ( int boxType )
    {
        MB_GIFTBOX_TYPE type = (MB_GIFTBOX_TYPE)boxType;
        Container<MBRewardInfo> reward = new Container<MBRewardInfo> ();
        MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncGiftBoxReward ( type, reward, new NetResponse ( ( NetResponse ret ) =>
        {
            if ( !ret.isSuccess () || reward.contents == null )
                return;
            MBUIStateManager.Instance.PushRoulettePopupFPReward ( type, reward.contents, new List<MBRewardInfo> (), null, null, UpdateInfo );
        } ) ) );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}

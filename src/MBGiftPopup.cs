using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gift boxes: opening a box (normal, higher, diamond higher) asks the server for its reward
/// (FuncGiftBoxReward) and plays the reward roulette that stops on it; when it has stopped the reward
/// is the player's (or waits in the mailbox when the server sent it there).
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
            MBRewardInfo info = reward.contents;
            MBUIStateManager.Instance.PushRoulettePopupFPReward ( type, info, new List<MBRewardInfo> (), SetElement, () => GiveReward ( info ), UpdateInfo );
        } ) ) );
    }

    // A roulette element shows the reward it stands for.
    private void SetElement ( GameObject obj, MBRewardInfo info )
    {
        UILabel label = obj.GetComponentInChildren<UILabel> ( true );
        if ( label != null )
            label.text = string.Format ( "{0} {1}", info.RewardName (), info.amount );
    }

    private void GiveReward ( MBRewardInfo info )
    {
        if ( info.send_reward_mail == 1 )
            MBUserInfo.Instance.MailAdd ();
        else
            MBRewardInfo.Reward ( info.itemType, info.detail, (int)info.amount );
        MBTopInfomation.Instance.UpdateUI ();
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}

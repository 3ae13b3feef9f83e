using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buy-in setting: the share of the player's money (in percent) taken into a game, the rest kept
/// as safe money. A choice is sent to the server (FuncGameMoneyPercent); options above the allowed
/// percent are disabled. The callback runs when the dialog closes.
/// </summary>
public class Popup_BuyIn : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_BuyIn";

    // Percent of each option button, in order.
    public List<int> m_listPercent = new List<int> { 25, 50, 75, 100 };
    public List<GameObject> m_listOptionDisable = new List<GameObject> ();
    public UILabel m_lbMoney;

    [NonSerialized] public int m_nAblePercent = 100;

    public void SetData ( Action callback )
    {
        SetData ( 100, callback );
    }

    public void SetData ( int ablePercent, Action callback )
    {
        m_nAblePercent = ablePercent;
        CloseCallback = callback;
        for ( int i = 0; i < m_listOptionDisable.Count && i < m_listPercent.Count; i++ )
        {
            if ( m_listOptionDisable[i] != null )
                m_listOptionDisable[i].SetActive ( m_listPercent[i] > ablePercent );
        }
        UpdateMoney ();
    }

    private void UpdateMoney ()
    {
        if ( m_lbMoney != null )
            m_lbMoney.text = string.Format ( "{0} / {1}", MBUtil.GetMoneyStringTwoLayer ( MBUserInfo.Instance.dGame_Money ), MBUtil.GetMoneyStringTwoLayer ( MBUserInfo.Instance.dGame_Safe_Money ) );
    }

    /// <summary>
    /// Option button at index: applies its percent.
    /// </summary>
    public void OnClickedOption ( int index )
    {
        if ( index < 0 || index >= m_listPercent.Count || m_listPercent[index] > m_nAblePercent )
            return;
        MBGlobal.Instance ().m_MainFrame.StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncGameMoneyPercent ( m_listPercent[index], new NetResponse ( ( NetResponse ret ) =>
        {
            if ( ret.isSuccess () )
            {
                UpdateMoney ();
                CloseStart ();
            }
        } ) ) );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}

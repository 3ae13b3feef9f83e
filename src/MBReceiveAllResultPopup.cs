using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Result of receiving all mails: the total of each kind of reward (energy, friend points,
/// diamonds, gold, building parts) under a title. The prefab follows the number of kinds (up to 2,
/// 3-4: StateName_01, 5 or more: StateName_02).
/// </summary>
public class MBReceiveAllResultPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ReceiveAllResult";
    public static string StateName_01 = MBResConst.UI_POPUP_PATH + "Popup_ReceiveAllResult_01";
    public static string StateName_02 = MBResConst.UI_POPUP_PATH + "Popup_ReceiveAllResult_02";

    // Kinds of rewards summed in this dialog.
    private static readonly MB_SHOP_TYPE_ITEM[] s_kinds =
    {
        MB_SHOP_TYPE_ITEM.ENERGY,
        MB_SHOP_TYPE_ITEM.FRIENDPOINT,
        MB_SHOP_TYPE_ITEM.DIAMOND,
        MB_SHOP_TYPE_ITEM.GOLD,
        MB_SHOP_TYPE_ITEM.BUILDING_PARTS,
        MB_SHOP_TYPE_ITEM.BUILDING_CARD_BY_PARTS,
    };

    public UILabel m_lbTitle;
    // One label per reward kind shown, in the order of the kinds received.
    public List<UILabel> m_listAmount = new List<UILabel> ();

    /// <summary>
    /// True when the list holds a reward this dialog sums up.
    /// </summary>
    public static bool HasRewardItem ( List<MBRewardInfo> list )
    {
        if ( list == null )
            return false;
        for ( int i = 0; i < list.Count; i++ )
        {
            if ( list[i] != null && System.Array.IndexOf ( s_kinds, list[i].itemType ) >= 0 && list[i].amount > 0 )
                return true;
        }
        return false;
    }

    public void SetRewardInfo ( List<MBRewardInfo> list, string title )
    {
        if ( m_lbTitle != null )
            m_lbTitle.text = title;

        int slot = 0;
        for ( int k = 0; k < s_kinds.Length; k++ )
        {
            double sum = 0d;
            for ( int i = 0; list != null && i < list.Count; i++ )
            {
                if ( list[i] != null && list[i].itemType == s_kinds[k] )
                    sum += list[i].amount;
            }
            if ( sum <= 0d )
                continue;
            if ( slot < m_listAmount.Count && m_listAmount[slot] != null )
                m_listAmount[slot].text = MBUtil.GetCommaNumber ( sum );
            slot++;
        }
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}

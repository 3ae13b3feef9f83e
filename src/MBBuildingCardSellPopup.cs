using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Selling building cards: the inventory in sell mode (options come with the request: slot 0
/// canUpgrade, 1 inventory type, 2 sell mode, 3 cancel button, 4 pre-selected low-grade count);
/// the sell button sells the picked cards that are not in use.
/// </summary>
public class MBBuildingCardSellPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_BuildingCardSell";

    public MBUIBuildingCardInventory inventory;
    public GameObject m_objMoneyBar;
    public UILabel m_lbSellCount;

    // Cards may also be taken to the power-up from here.
    [NonSerialized] public bool canUpgrade = false;

    public bool visibleMoneyBar
    {
        set
        {
            if ( m_objMoneyBar != null )
                m_objMoneyBar.SetActive ( value );
        }
    }

    protected override void Start ()
    {
        base.Start ();
        if ( inventory != null )
        {
            inventory.onClickCard = ( MBInfoCard card ) => UpdateSellCount ();
            inventory.ResetInventory ();
        }
        UpdateSellCount ();
    }

    private void UpdateSellCount ()
    {
        if ( m_lbSellCount != null && inventory != null )
            m_lbSellCount.text = inventory.m_listSelected.Count.ToString ();
    }

    public void OnClickedSell ()
    {
        if ( inventory == null )
            return;
        List<MBInfoCard> sell = new List<MBInfoCard> ();
        int price = 0;
        for ( int i = 0; i < inventory.m_listSelected.Count; i++ )
        {
            if ( !inventory.m_listSelected[i].m_bUsing )
            {
                sell.Add ( inventory.m_listSelected[i] );
                // A card sells for (grade + 1) * 50, as the sale request credits it.
                price += ( (int)inventory.m_listSelected[i].grade + 1 ) * 50;
            }
        }
        if ( sell.Count == 0 )
            return;

        MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo ( MBText.carddeck_user_card_sell_popup_title, string.Format ( MBText.carddeck_user_card_sell_popup_text, price ), false );
        popup.m_onBtn0 = () =>
        {
            MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncCardSell ( sell, new NetResponse ( ( NetResponse ret ) =>
            {
                if ( ret.isSuccess () && inventory != null )
                {
                    inventory.ResetInventory ();
                    UpdateSellCount ();
                }
            } ) ) );
        };
    }

    public void OnClickedCancel ()
    {
        CloseStart ();
    }
}

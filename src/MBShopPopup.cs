using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop dialog: one page per store type (gems, gold, card packs, packages, skills). Pages
/// opened with PushStore stack up and the back key returns to the previous one; the last page
/// closes the dialog. An item is bought with gold or diamonds through FuncItemBuy; items sold for
/// cash go through store billing, which answers unpaid here.
/// </summary>
public class MBShopPopup : MBPopupLayer
{
    public enum StorePopupType
    {
        Gem,
        Gold,
        Energy,
        CharacterPack,
        BuildingPack,
        Package,
        Skill,
    }

    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Shop";

    // Every shop dialog that is open, oldest first.
    public static List<MBShopPopup> listPopup = new List<MBShopPopup> ();

    /// <summary>
    /// True while a shop dialog (pushed, or the store scene's own) is showing.
    /// </summary>
    public static bool IsOpenShop
    {
        get
        {
            listPopup.RemoveAll ( p => p == null );
            if ( listPopup.Count > 0 )
                return true;
            return Scene400Store1.m_shopPop != null && Scene400Store1.m_shopPop.gameObject.activeInHierarchy;
        }
    }

    public UILabel m_lbTitle;
    // The diamond page (VIP info lives there).
    public MBUIStoreGem m_storeGem;
    // Gold / diamond bar on top of the dialog.
    public GameObject m_objMoneyBar;

    // Amount the player was short of when the shop was opened from a prompt (0: none).
    [NonSerialized] public int m_nNeedPrice = 0;
    // Items of the page shown, in grid order.
    [NonSerialized] public List<MBShopItem> m_listItems = new List<MBShopItem> ();

    private readonly List<StorePopupType> m_stackStore = new List<StorePopupType> ();
    private bool m_bSelfClosePopup = true;

    public bool visibleMoneyBar
    {
        set
        {
            if ( m_objMoneyBar != null )
                m_objMoneyBar.SetActive ( value );
        }
    }

    public StorePopupType CurrentStore
    {
        get { return m_stackStore.Count > 0 ? m_stackStore[m_stackStore.Count - 1] : StorePopupType.Gem; }
    }

    void Awake ()
    {
        listPopup.RemoveAll ( p => p == null );
        if ( !listPopup.Contains ( this ) && this != Scene400Store1.m_shopPop )
            listPopup.Add ( this );
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
        listPopup.Remove ( this );
    }

    // A closing shop is no longer reused by PushShopPopup.
    public override void CloseStart ()
    {
        listPopup.Remove ( this );
        base.CloseStart ();
    }

    public MBUIStoreGem GetGemStore ()
    {
        return m_storeGem;
    }

    /// <summary>
    /// Shows the given page in place of the current one.
    /// </summary>
    public void ChangeStore ( StorePopupType type, bool isSelfClosePopup )
    {
        m_bSelfClosePopup = isSelfClosePopup;
        if ( m_stackStore.Count > 0 )
            m_stackStore[m_stackStore.Count - 1] = type;
        else
            m_stackStore.Add ( type );
        ShowStore ( type );
    }

    /// <summary>
    /// Shows the given page over the current one; back returns to it.
    /// </summary>
    public void PushStore ( StorePopupType type, bool isSelfClosePopup )
    {
        m_bSelfClosePopup = isSelfClosePopup;
        m_stackStore.Add ( type );
        ShowStore ( type );
    }

    /// <summary>
    /// The shop items sold on a page.
    /// </summary>
    public static List<MBShopItem> GetStoreItems ( StorePopupType type )
    {
        MBGlobal global = MBGlobal.Instance ();
        switch ( type )
        {
            case StorePopupType.Gold: return global.mListShopGold;
            case StorePopupType.Energy: return global.mListShopEnergy;
            case StorePopupType.CharacterPack: return global.mListShopCharacterPack;
            case StorePopupType.BuildingPack: return global.mListShopBuildingPack;
            case StorePopupType.Package: return global.GetShopItemList ( MB_SHOP_TYPE_ITEM.PACKAGE_ITEM_AT_SHOP );
            case StorePopupType.Skill: return global.mListShopStoneItem;
            default: return global.mListShopDiamond;
        }
    }

    /// <summary>
    /// The store page (FuncShopInfo shop) a page's items are loaded from, and whether they are.
    /// </summary>
    private static MB_SHOP_POSITION GetShopPosition ( StorePopupType type, out bool isLoaded )
    {
        MBGlobal global = MBGlobal.Instance ();
        switch ( type )
        {
            case StorePopupType.CharacterPack: isLoaded = global.m_isShopDataOnCharacterPack; return MB_SHOP_POSITION.CHARACTER_SHOP;
            case StorePopupType.BuildingPack: isLoaded = global.m_isShopDataOnBuildingPack; return MB_SHOP_POSITION.BUILDING_SHOP;
            case StorePopupType.Package: isLoaded = global.m_isShopDataOnNewPackageItem; return MB_SHOP_POSITION.PACKAGE_ITEM_AT_SHOP;
            case StorePopupType.Skill: isLoaded = global.m_isShopDataOnStone; return MB_SHOP_POSITION.NATION_ITEM_SHOP;
            default: isLoaded = global.m_isShopDataOnMainMenu; return MB_SHOP_POSITION.MAIN_MENU;
        }
    }

    private void ShowStore ( StorePopupType type )
    {
        bool isLoaded;
        MB_SHOP_POSITION pos = GetShopPosition ( type, out isLoaded );
        FillItems ( type );
        if ( !isLoaded )
            StartCoroutine ( LoadStore ( type, pos ) );
    }

    // Asks the server for a page not loaded yet, then shows it if it is still the page shown.
    private IEnumerator LoadStore ( StorePopupType type, MB_SHOP_POSITION pos )
    {
        NetResponse result = new NetResponse ();
        yield return StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncShopInfo ( pos, result, false ) );
        if ( result.isSuccess () && CurrentStore == type )
            FillItems ( type );
    }

    private void FillItems ( StorePopupType type )
    {
        m_listItems.Clear ();
        List<MBShopItem> items = GetStoreItems ( type );
        if ( items != null )
            m_listItems.AddRange ( items );

        if ( m_lbTitle != null )
            m_lbTitle.text = type.ToString ();
        if ( m_storeGem != null )
        {
            m_storeGem.gameObject.SetActive ( type == StorePopupType.Gem );
            if ( type == StorePopupType.Gem )
                m_storeGem.RefreshVIPInfo ();
        }
    }

    /// <summary>
    /// Buy button of the row at index.
    /// </summary>
    public void OnClickedBuy ( int index )
    {
        if ( index < 0 || index >= m_listItems.Count )
            return;
        BuyItem ( m_listItems[index], OpenPack );
    }

    // The cards of a bought pack open in the pack popup, as a pack from the mail box or a game does.
    private static void OpenPack ( NetResponse ret )
    {
        BuyItemResponse bought = ret as BuyItemResponse;
        if ( bought == null || !bought.isSuccess () )
            return;
        if ( bought.m_cards.Count > 0 )
            MBUIStateManager.Instance.PushOpenPackBuildingPopup ( MBOpenPackPopup.PACK_TYPE.BUILDING, bought.m_cards );
        else if ( bought.m_chars.Count > 0 )
            MBUIStateManager.Instance.PushOpenPackCharPopupV2 ( MBOpenPackPopup.PACK_TYPE.CHARACTER, MBOpenPackCharacterPopup.CharacterPopupType.CharacterPackDetail, bought.m_chars );
    }

    /// <summary>
    /// Buys one shop item: gold and diamond prices are checked and sent to the server; cash items
    /// go to store billing (which does not complete a payment here).
    /// </summary>
    public static void BuyItem ( MBShopItem item, Action<NetResponse> onDone )
    {
        if ( item == null )
            return;

        if ( item.eTypePrice == MB_SHOP_TYPE_PRICE.CASH )
        {
            // Store billing: a receipt goes to the server (FuncItemBuy with the receipt); a failed
            // or cancelled payment ends here.
            IAPCallback callback = new IAPCallback ();
            callback.onInAppSuccess = ( IAPReceipt receipt ) =>
            {
                BuyItemResponse iapResponse = new BuyItemResponse ();
                iapResponse.onDone = ( NetResponse ret ) =>
                {
                    if ( onDone != null )
                        onDone ( ret );
                };
                MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncBuyItemWithIAP ( item, receipt, iapResponse ) );
            };
            callback.onInAppFail = () => OnCashBuyFailed ( item, onDone );
            callback.onInAppCancel = () => OnCashBuyFailed ( item, onDone );
            if ( !NativePluginManager.Instance.InAppBuyItem ( item.strProductID, callback ) )
                OnCashBuyFailed ( item, onDone );
            return;
        }

        MBUtil.CheckForBuy ( item.eTypePrice, item.nPrice, () =>
        {
            BuyItemResponse response = new BuyItemResponse ();
            response.onDone = ( NetResponse ret ) =>
            {
                if ( onDone != null )
                    onDone ( ret );
            };
            MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncBuyItem ( item, response ) );
        } );
    }

    private static void OnCashBuyFailed ( MBShopItem item, Action<NetResponse> onDone )
    {
        MBUIStateManager.Instance.PushPopupBasic1BtnOk ( item.sName, MBText.competition_shop_buy_fail_text, 2, (int)MB_BTN_TEXT_TYPE.OK, false, false, false );
        if ( onDone != null )
            onDone ( new NetResponse () );
    }

    public override void OnClickedBackKey ()
    {
        if ( m_stackStore.Count > 1 )
        {
            m_stackStore.RemoveAt ( m_stackStore.Count - 1 );
            ShowStore ( CurrentStore );
            return;
        }

        if ( this == Scene400Store1.m_shopPop && !m_bSelfClosePopup )
        {
            // The store scene's own shop: back leaves the scene.
            MBSceneManager.Instance ().PopScene ();
            return;
        }

        m_stackStore.Clear ();
        if ( this == Scene400Store1.m_shopPop )
            gameObject.SetActive ( false );
        else
            CloseStart ();
    }
}

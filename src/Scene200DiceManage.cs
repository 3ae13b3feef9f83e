using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dice scene: the dice list (the player's and those on offer) with the dice in use marked; a dice
/// can be equipped (FuncSaveDiceDeck), levelled up with gold (FuncDiceLevelUp) or, when not owned,
/// bought (FuncDiceOpen). The list is refreshed after the dice inventory was reloaded (UpdateNow)
/// or another dice was equipped (UpdateUsedDice).
/// </summary>
public class Scene200DiceManage : MBSceneUIState
{
    // One row per dice the player owns.
    public MBGridOptimized m_gridDice;
    // Name and level of the dice in use.
    public UILabel m_lbUsedDiceName;
    public UILabel m_lbUsedDiceLevel;

    // Dice shown, in grid order.
    [System.NonSerialized] public List<MBInfoDiceData> m_listDice = new List<MBInfoDiceData> ();

    protected override void Start ()
    {
        base.Start ();
        UpdateNow ();
    }

    /// <summary>
    /// Redraws the whole list from the dice inventory.
    /// </summary>
    public void UpdateNow ()
    {
        m_listDice.Clear ();
        m_listDice.AddRange ( MBUserInfo.Instance.listDice );

        if ( m_gridDice != null )
        {
            m_gridDice.OnElementUpdate = OnElementUpdate;
            while ( m_gridDice.Elements.Count > m_listDice.Count )
                m_gridDice.RemoveObject ( m_gridDice.Elements.Count - 1, false );
            while ( m_gridDice.Elements.Count < m_listDice.Count )
                m_gridDice.InsertObject ( -1, 0, false, 0f );
            m_gridDice.RefreshScrollElement ();
        }
        UpdateUsedDice ();
    }

    private void OnElementUpdate ( int index, int type, GameObject obj )
    {
        if ( obj == null || index < 0 || index >= m_listDice.Count )
            return;
        MBInfoDiceData dice = m_listDice[index];
        MBDiceData data = dice.GetDiceData ();
        UILabel label = obj.GetComponentInChildren<UILabel> ( true );
        if ( label != null )
            label.text = string.Format ( "{0} {1}", data != null ? data.m_strName : dice.m_dataId.ToString (), MBUtilBuilding.LevelToString ( dice.m_nLevel ) );
    }

    /// <summary>
    /// Shows the dice the player uses now.
    /// </summary>
    public void UpdateUsedDice ()
    {
        MBInfoDiceData used = MBUserInfo.Instance.usingDice;
        if ( used == null )
            return;

        MBDiceData data = used.GetDiceData ();
        if ( m_lbUsedDiceName != null )
            m_lbUsedDiceName.text = data != null ? data.m_strName : used.m_dataId.ToString ();
        if ( m_lbUsedDiceLevel != null )
            m_lbUsedDiceLevel.text = MBUtilBuilding.LevelToString ( used.m_nLevel );
    }

    /// <summary>
    /// Equips the dice at index.
    /// </summary>
    public void OnClickedEquip ( int index )
    {
        if ( index < 0 || index >= m_listDice.Count )
            return;
        MBInfoDiceData dice = m_listDice[index];
        MBInfoDiceData used = MBUserInfo.Instance.usingDice;
        if ( dice == used )
            return;
        long nowId = used != null ? used.m_i64InvenId : 0;
        StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncSaveDiceDeck ( dice.m_i64InvenId, nowId, ( long id ) => UpdateNow (), new NetResponse () ) );
    }

    /// <summary>
    /// Offers the dice at index, when the player has not got it yet, for its price (FuncDiceOpen);
    /// the list is redrawn once it is bought.
    /// </summary>
    public void OnClickedBuy ( int index )
    {
        if ( index < 0 || index >= m_listDice.Count || m_listDice[index].IsRetain )
            return;
        MBDiceData data = m_listDice[index].GetDiceData ();
        MBUIStateManager.Instance.PushPopupBuyDicePopup ( data.m_ePriceType == MB_SHOP_TYPE_PRICE.GOLD, data, new NetResponse ( ( NetResponse ret ) =>
        {
            if ( ret.isSuccess () )
                UpdateNow ();
        } ) );
    }

    /// <summary>
    /// Levels up the dice at index with gold.
    /// </summary>
    public void OnClickedLevelUp ( int index )
    {
        if ( index < 0 || index >= m_listDice.Count )
            return;
        MBInfoDiceData dice = m_listDice[index];
        if ( dice.IsLevelMax )
            return;
        int price = dice.GetLevelUpPrice ();
        MBUtil.CheckForBuy ( MB_SHOP_TYPE_PRICE.GOLD, price, () =>
        {
            StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncDiceLevelUp ( dice, MB_SHOP_TYPE_PRICE.GOLD, price, null, new NetResponse ( ( NetResponse ret ) =>
            {
                if ( ret.isSuccess () )
                    UpdateNow ();
            } ) ) );
        } );
    }
}

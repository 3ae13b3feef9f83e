using UnityEngine;

/// <summary>
/// One cell of the competition trophy shop: the item's name, count and trophy price.
/// </summary>
public class ElementCompetitionTrophyItem : MonoBehaviour
{
    public UILabel m_lbName;
    public UILabel m_lbCount;
    public UILabel m_lbPrice;

    [System.NonSerialized] public MBShopItem m_shopItem;

    public void SetData ( MBShopItem item )
    {
        m_shopItem = item;
        if ( item == null )
            return;
        if ( m_lbName != null )
            m_lbName.text = item.sName;
        if ( m_lbCount != null )
            m_lbCount.text = item.nCount.ToString ();
        if ( m_lbPrice != null )
            m_lbPrice.text = MBUtil.GetCommaNumber ( item.nPrice );
    }
}

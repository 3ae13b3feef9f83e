/*
 * Sets up the character card pack page of the currency store. Awake assigns the item list and text
 * formats, and Unity runs Awake before Start. Start writes a description into each grid cell, and
 * buying first checks inventory room.
 */
using UnityEngine;

public class Scene401StoreCharacter : Scene40xStoreCurrency
{
    
    // Use this for initialization
    void Awake()
    {
        this._ItemList = MBGlobal.Instance().mListShopCharacterPack;
        this.strTitleFormat = MBText.shop_TitleCharacterCard;
        this.strTitleFormat_premium = MBText.shop_TitleCharacterCardPremium;
        this.strBonusFormat = MBText.shop_Bonus;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        // Items and grid cells pair by index up to the shorter count. Gold-priced items get the
        // normal description and every other price type the premium one.
        for (int i = 0; i < _ItemList.Count && i < m_shopGrid.Elements.Count; i++ )
        {
            MBShopInfomation itemGrid = m_shopGrid.Elements[i].gameObject.GetComponent<MBShopInfomation>();
            MBShopItem item = _ItemList[i];

            if (item.eTypePrice == MB_SHOP_TYPE_PRICE.GOLD)
            {
                itemGrid.SetDescription(MBText.shop_DescriptionCharacterCard, item.nCount);
            }
            else
            {
                itemGrid.SetDescription(MBText.shop_DescriptionPremiumCharacterCard, item.nCount);
            }
        }
    }

    protected override void showBuyPopup(MBShopItem item, bool isPremium, bool bShowConfrimPopup, System.Action<NetResponse> onDone = null)
    {
        // The check counts the bonus too, so a pack of 10 with 2 bonus needs room for 12. If it
        // fails, no buy popup is shown.
        if(MBUtil.CheckInven(item.eTypeItem, item.nCount + item.nCountBonus, true ))
            base.showBuyPopup(item, isPremium, bShowConfrimPopup, onDone);
    }
}

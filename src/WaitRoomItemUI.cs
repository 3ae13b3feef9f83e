using UnityEngine;

/// <summary>
/// One room item button (a buff item bought before the game): the shop item it sells, its button,
/// price labels, item sprites and animations, and the button's state.
/// </summary>
public class WaitRoomItemUI
{
    public WAIT_ROOM_ITEM_BTN_STATE m_eButtonState = WAIT_ROOM_ITEM_BTN_STATE.eOpen;
    public MBShopItem m_shopItemInfo;
    public UIButton m_btnPurchase;
    public UILabel lbPrice;
    public UILabel lbPriceName;
    // Price outline colour as set in the prefab, restored after a "no money" tint.
    public Color cPriceOutline;
    public UISprite m_sprItem;
    public UISprite m_sprItemBg;
    public GameObject m_objDiableButton;
    public GameObject m_objItemAnim;
    public Animator m_animItemCard;
    public TweenScale m_tweenScale;
    public NcCurveAnimation m_effItemCard;
}

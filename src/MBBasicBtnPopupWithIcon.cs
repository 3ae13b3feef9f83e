using UnityEngine;

/// <summary>
/// One-button notice with a reward icon and amount (mission complete, reward received).
/// </summary>
public class MBBasicBtnPopupWithIcon : MBBasicBtn1Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Basic_1Btn_Icon";

    public UISprite m_sprIcon;
    public UILabel m_lAmount;
    public UILabel m_lSender;

    /// <summary>
    /// Shows the texts, the reward icon (iconType names the icon kind, spriteName the sprite), the
    /// amount and, when given, the sender.
    /// </summary>
    public void SetData ( string title, string desc, string iconType, string spriteName, double amount, MB_SHOP_TYPE_ITEM itemType, string senderUID )
    {
        if ( m_lTitle != null )
            m_lTitle.text = title;
        if ( m_lDesc != null )
            m_lDesc.text = desc;
        if ( m_sprIcon != null )
        {
            m_sprIcon.gameObject.SetActive ( !string.IsNullOrEmpty ( spriteName ) );
            m_sprIcon.spriteName = spriteName;
        }
        if ( m_lAmount != null )
            m_lAmount.text = MBUtil.GetMoneyStringTwoLayer ( amount, false );
        if ( m_lSender != null )
        {
            m_lSender.gameObject.SetActive ( !string.IsNullOrEmpty ( senderUID ) );
            m_lSender.text = senderUID;
        }
    }
}

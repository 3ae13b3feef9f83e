/*
 * Shows a building card's details and acts on it. Level-up and skill-up open the power-up screen
 * on the matching tab, with RefreshInventory as its close callback, and then close this popup.
 * Selling asks for confirmation first. After a successful sale it refreshes the inventory it came
 * from and closes. StartPopup must be called with a card first, because every button does nothing
 * while cardInfo is null.
 */
using System;
using UnityEngine;

/// <summary>
/// Building card info: the card (name, grade, level, skills), its "new" and "level up" tags and
/// the buttons for it (level-up, skill-up, sell); the skill variant (StateName_01) also offers the
/// skill reset. The inventory it was opened from is refreshed after a change.
/// </summary>
public class MBCardInfoPopupAdded : MBPopupLayer
{
    public enum TYPE_BUTTON
    {
        none = 0,
        levelUp,
        skillUp,
        sell,
    }

    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CardInfo_Added";
    public static string StateName_01 = MBResConst.UI_POPUP_PATH + "Popup_CardInfo_Added_Skill";

    public MBCardFrame2 m_cardFrame;
    public UILabel m_lbName;
    public UILabel m_lbLevel;
    public UILabel m_lbGrade;
    public GameObject m_objNewTag;
    public GameObject m_objLevelUpTag;
    public GameObject m_objButtons;
    public GameObject m_objSkillBuyButton;
    public GameObject m_objMoneyBar;

    [NonSerialized] public MBInfoCard cardInfo;
    // The inventory the card was picked from (null: none).
    [NonSerialized] public MBUIBuildingCardInventory inventory;
    [NonSerialized] public Action onSkillUp;

    public bool visibleSkillBuyButton
    {
        set
        {
            if ( m_objSkillBuyButton != null )
                m_objSkillBuyButton.SetActive ( value );
        }
    }

    public bool visibleMoneyBar
    {
        set
        {
            if ( m_objMoneyBar != null )
                m_objMoneyBar.SetActive ( value );
        }
    }

    /// <summary>
    /// A null card is stored, so every action button does nothing afterwards.
    /// </summary>
    public void StartPopup ( MBInfoCard infoCard )
    {
        cardInfo = infoCard;
        if ( infoCard == null )
            return;
        if ( m_cardFrame != null )
            m_cardFrame.SetCard ( infoCard );
        MBCard card = infoCard.GetCard ();
        if ( m_lbName != null )
            m_lbName.text = card != null ? card.StrName : string.Empty;
        if ( m_lbLevel != null )
            m_lbLevel.text = MBUtilBuilding.LevelToString ( infoCard.m_nLevel );
        if ( m_lbGrade != null )
            m_lbGrade.text = MBUtilBuilding.GradeToString ( infoCard.grade );
    }

    /// <summary>
    /// Which buttons the card offers (none: info only).
    /// </summary>
    public void SelectBtn ( TYPE_BUTTON type )
    {
        if ( m_objButtons != null )
            m_objButtons.SetActive ( type != TYPE_BUTTON.none );
    }

    public void SetLevelUpTag ( bool bShow, bool bAnimation )
    {
        if ( m_objLevelUpTag != null )
            m_objLevelUpTag.SetActive ( bShow );
    }

    public void SetNewTag ( bool bShow )
    {
        if ( m_objNewTag != null )
            m_objNewTag.SetActive ( bShow );
    }

    public void OnClickedLevelUp ()
    {
        if ( cardInfo == null )
            return;
        MBUIStateManager.Instance.PushBuildingCardPowerUp ( cardInfo, MBBuildingCardPowerUpPopup.BUILDINGTAB_TYPE.LEVEL_AND_GRADEUP, RefreshInventory );
        CloseStart ();
    }

    /// <summary>
    /// If onSkillUp is set, it replaces the default power-up screen.
    /// </summary>
    public void OnClickedSkillUp ()
    {
        if ( cardInfo == null )
            return;
        if ( onSkillUp != null )
        {
            onSkillUp ();
            CloseStart ();
            return;
        }
        MBUIStateManager.Instance.PushBuildingCardPowerUp ( cardInfo, MBBuildingCardPowerUpPopup.BUILDINGTAB_TYPE.SKILL, RefreshInventory );
        CloseStart ();
    }

    /// <summary>
    /// Sells the card (not one in use) after confirmation.
    /// </summary>
    public void OnClickedSell ()
    {
        if ( cardInfo == null )
            return;
        // A card in use cannot be sold; a notice is shown instead.
        if ( cardInfo.m_bUsing )
        {
            MBUIStateManager.Instance.PushPopupBasic1BtnOk ( MBText.carddeck_using_card_target_title, MBText.carddeck_using_card_target_text, 2, 34 );
            return;
        }
        // The value placed in the confirmation text is (grade index + 1) × 50, so grade index 2
        // gives 150. The card is captured now, so the confirmation acts on it even if cardInfo
        // changes later.
        MBInfoCard card = cardInfo;
        MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo ( MBText.carddeck_user_card_sell_popup_title, string.Format ( MBText.carddeck_user_card_sell_popup_text, ( (int)card.grade + 1 ) * 50 ), false );
        popup.m_onBtn0 = () =>
        {
            MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncCardSell ( card, new NetResponse ( ( NetResponse ret ) =>
            {
                // A failed sale keeps the popup open and the inventory unchanged.
                if ( ret.isSuccess () )
                {
                    RefreshInventory ();
                    CloseStart ();
                }
            } ) ) );
        };
    }

    private void RefreshInventory ()
    {
        if ( inventory != null )
            inventory.ResetInventory ();
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}

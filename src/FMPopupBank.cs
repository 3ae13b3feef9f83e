/*
 * Fills the in-game bank information popup from the board's bank land and the event-land data.
 * Awake sets the fixed titles and starts both buff sections switched off. SetInfo then writes the
 * bank's passage price, the three bank level prices, the current bank level and the local player's
 * distance to the bank into the labels. A global competition flag switches between two layouts. In
 * competition mode the info text, bonus line and layout size change and the multiplier and level
 * sections are hidden; otherwise SetMultiple shows the bank's combo and olympic multipliers.
 */
using UnityEngine;

public class FMPopupBank : MBInGamePopupUi
{
    [Header("은행프리팹")]
    public UILabel m_TitleText;
    public UILabel m_ComboNameOnText;
    public UILabel m_level1Text;
    public UILabel m_level2Text;
    public UILabel m_level3Text;
    public UILabel m_ComboOffText;
    public UILabel m_ConNameOnText;
    public UILabel m_ConOffText;
    public UILabel m_BounsText;
    public UILabel m_BankInfoText;
    public UILabel m_CompetitionText;
    public UILabel m_ComboContentsOnText;
    public UILabel m_ConContentsOnText;
    public GameObject m_objComboOn;
    public GameObject m_objConOn;
    public GameObject m_objComboOff;
    public GameObject m_objConOff;
    public UILabel m_moveNameText;
    public UILabel m_moveCntText;
    public UILabel m_MoveMe;
    public GameObject m_objMultyOn;
    public GameObject m_objMultyOff;
    public GameObject m_objParentLevel;
    public UISprite m_spriteBg;
    public GameObject m_objParentCompetition;
    /// <summary>
    /// Sets the text that does not depend on game state, and starts the popup with the combo and
    /// olympic "on" objects hidden and the "off" objects shown, so they stay off unless SetMultiple
    /// turns them on.
    /// </summary>
    private void Awake()
    {
        m_TitleText.text = MBText.ingame_popup_bank_title;
        m_ComboNameOnText.text = MBText.ingame_landinfo_buff_combo;
        m_ComboOffText.text = MBText.ingame_landinfo_buff_combo;
        m_ConNameOnText.text = MBText.ingame_landinfo_buff_olympic;
        m_ConOffText.text = MBText.ingame_landinfo_buff_olympic;
        // In competition mode the competition label gets the raw content text here; SetInfo later
        // replaces it with the formatted version. The competition label is null-checked, so a
        // prefab may leave it unassigned.
        if (MBGlobal.Instance().IsCompetition == true)
        {
            m_BankInfoText.gameObject.SetActive(false);
            if (m_CompetitionText != null)
            {
                m_CompetitionText.text = MBText.ingame_popup_bank_content1;
                m_CompetitionText.gameObject.SetActive(true);
            }
        }
        else
        {
            m_BankInfoText.text = MBText.ingame_popup_bank_content;
        }
        m_objComboOn.SetActive(false);
        m_objConOn.SetActive(false);
        m_objComboOff.SetActive(true);
        m_objConOff.SetActive(true);
    }

    /// <summary>
    /// Reads all values at call time, so calling it again refreshes the popup. The competition
    /// label, parent object, background sprite and multiplier and level objects are null-checked;
    /// every other label is used directly and must be assigned.
    /// </summary>
    public void SetInfo()
    {
        if (MBGlobal.Instance().IsCompetition == true)
        {
            m_BankInfoText.gameObject.SetActive(false);
            if (m_CompetitionText != null)
            {
                m_CompetitionText.gameObject.SetActive(true);
                // The competition text takes the event-land multiplier as its {0} argument.
                m_CompetitionText.text = string.Format(MBText.ingame_popup_bank_content1,MBEventLand.Instance().GetMultyBank());
            }
            if (m_objParentCompetition != null)
            {
                // The competition layout moves the content group to (0, 64, 0) and sets the
                // background height to 768; the normal layout leaves both as the prefab has them.
                m_objParentCompetition.transform.localPosition = new Vector3(0f, 64f, 0f);
            }
            if (m_spriteBg != null)
            {
                m_spriteBg.height = 768;
            }
        }
        else
        {
            m_BankInfoText.text = MBText.ingame_popup_bank_content;
        }
        // curLand is the bank tile itself; CurLand further down is the tile the local player
        // stands on.
        MBLand curLand = MBLandManager.Instance().GetBank();
        if (MBGlobal.Instance().IsCompetition == false)
        {
            // Outside competitions the bonus line shows the bank tile's passage price, formatted
            // by GetMoneyStringTwoLayer; in competitions it is a fixed text.
            m_BounsText.text = string.Format(MBText.ingame_popup_bank_subject, MBUtil.GetMoneyStringTwoLayer(curLand.GetLandPassagePrice()));
        }
        else
        {
            m_BounsText.text = MBText.ingame_popup_bank_subject1;
        }
       

        // Each level label shows the event-land price for the matching bank map type.
        m_level1Text.text = string.Format(MBText.ingame_popup_bank_level1, MBUtil.GetMoneyStringTwoLayer(MBEventLand.Instance().GetPrice(eMAP_TYPE.TYPE_BANK_1LV)));
        m_level2Text.text = string.Format(MBText.ingame_popup_bank_level2, MBUtil.GetMoneyStringTwoLayer(MBEventLand.Instance().GetPrice(eMAP_TYPE.TYPE_BANK_2LV)));
        m_level3Text.text = string.Format(MBText.ingame_popup_bank_level3, MBUtil.GetMoneyStringTwoLayer(MBEventLand.Instance().GetPrice(eMAP_TYPE.TYPE_BANK_3LV)));

        int nLevel = MBEventLand.Instance().GetBankLevel();
        // All three labels are first reset to the blue (66,109,148) so only the current level ends
        // up highlighted, even when SetInfo runs again.
        m_level1Text.color = new Color(66f / 255f, 109f / 255f, 148f / 255f, 1f);
        m_level2Text.color = new Color(66f / 255f, 109f / 255f, 148f / 255f, 1f);
        m_level3Text.color = new Color(66f / 255f, 109f / 255f, 148f / 255f, 1f);


        // Levels above 3 are clamped, so level 5 highlights the level 3 label. Level 0 or a
        // negative level leaves all three labels blue.
        if (nLevel > 3)
        {
            nLevel = 3;
        }

        if (nLevel > 0)
        {
            switch (nLevel)
            {
                case 1:
                    m_level1Text.color = new Color(212f / 255f, 105f / 255f, 34f / 255f, 1f);
                    break;
                case 2:
                    m_level2Text.color = new Color(212f / 255f, 105f / 255f, 34f / 255f, 1f);
                    break;
                case 3:
                    m_level3Text.color = new Color(212f / 255f, 105f / 255f, 34f / 255f, 1f);
                    break;
            }
        }

        // Finds the local user's chess piece and its current tile. GetLandGap then measures from
        // that tile to the bank, passing the tile id first and the bank id second.
        MBChessMan ChessMan = MBChessManManager.Instance().GetChessManByOrder(MBChessManManager.Instance().e_LocalUserOrder);
        MBLand CurLand = ChessMan.GetCurrentLand();

        int iLandGap = MBLandManager.Instance().GetLandGap(CurLand.n_Id, curLand.n_Id);
        if (iLandGap == 0) //[강제이동의 경우] 내가 은행에 있을 경우 나의 위치를 [m_MoveMe]에표기
        {
            m_moveCntText.text = "";
            m_moveNameText.gameObject.SetActive(false);
            m_MoveMe.gameObject.SetActive(true);
            m_MoveMe.text = MBText.popup_land_my_position;
        }
        else //[강제이동의 경우] 내가 은행에 있는 아닌 경우 "몇칸"
        {
            m_MoveMe.gameObject.SetActive(false);
            m_moveNameText.text = MBText.popup_land_count;
            m_moveNameText.gameObject.SetActive(true);
            m_moveCntText.text = iLandGap.ToString();
        }


        // In competition mode the multiplier on/off objects and the level group are all hidden, so
        // SetMultiple is not needed.
        if (MBGlobal.Instance().IsCompetition == false)
        {
            SetMultiple(curLand);
        }
        else
        {
            if (m_objMultyOn != null)
            {
                m_objMultyOn.SetActive(false);
            }

            if (m_objMultyOff != null)
            {
                m_objMultyOff.SetActive(false);
            }

            if (m_objParentLevel != null)
            {
                m_objParentLevel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds the two buff sections for the given tile. The combo section shows only when ComboCnt
    /// is above 1. The olympic section shows only when the land owner returned by the land manager
    /// is on the same team as the tile's m_eOwner and the bank's OlympicCnt is above 1.
    /// </summary>
    private void SetMultiple(MBLand curLand)
    {
        if (curLand.ComboCnt > 1)
        {
            m_objComboOn.SetActive(true);
            m_objComboOff.SetActive(false);

            int iCombo = 0;
            // With no owner, iCombo stays 0 and the plain combo title is used.
            if (curLand.e_Owner != MB_CHESSMAN.NULL)
            {
                MBChessMan ChessMan_Owner = MBChessManManager.Instance().GetChessManByOrder(curLand.e_Owner);
                iCombo = MBLandManager.Instance().CheckCombo(ChessMan_Owner, curLand);
            }

            if (iCombo == 3)
            {
                m_ComboNameOnText.text = MBText.ingame_landinfo_buff_triple;
            }
            else
            {
                m_ComboNameOnText.text = MBText.ingame_landinfo_buff_combo;
            }

            // The multiplier text is x2 when ComboCnt is exactly 2 and x4 for any larger count; a
            // ComboCnt of 3 shows "x4".
            m_ComboContentsOnText.text = string.Format("x{0}", curLand.ComboCnt == 2 ? 2 : 4);
        }
        else
        {
            m_objComboOn.SetActive(false);
            m_objComboOff.SetActive(true);
        }

        MB_CHESSMAN userOrder = MBLandManager.Instance().GetLandOwner();
        MB_CHESSMAN ConOwnerOrder = curLand.m_eOwner;
        bool bConornation = false;
        if (MBUtil.IsSameTeam(userOrder, ConOwnerOrder))
        {
            bConornation = true;
        }

        if (bConornation )
        {
            // The count is read from the land manager's bank rather than from the curLand
            // parameter. SetInfo passes that same bank tile in, so both refer to one tile. A count
            // of 1 or less keeps the section off.
            int iCon = MBLandManager.Instance().GetBank().OlympicCnt;
            if (iCon > 1)
            {
                m_objConOn.SetActive(true);
                m_objConOff.SetActive(false);
                // An OlympicCnt of 3 shows "x3".
                m_ConContentsOnText.text = string.Format("x{0}", iCon);
            }
            else
            {
                m_objConOn.SetActive(false);
                m_objConOff.SetActive(true);
            }
        }
        else 
        {
            m_objConOn.SetActive(false);
            m_objConOff.SetActive(true);
        }
    }
}

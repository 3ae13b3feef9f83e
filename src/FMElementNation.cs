/*
 * Shows one nation entry: its flag and name, which of four line markers matches the nation's
 * group, and one mini skill icon for the nation's first active skill slot. SetData drives all of
 * it and calls InitLink so the icon exists before it is filled; SettingWidgetX only resizes the
 * base widget.
 */
using System.Collections.Generic;
using UnityEngine;

public class FMElementNation : MonoBehaviour
{
    public UISprite m_sprFlag;
    public UILabel  m_lbNation;

    public List<GameObject> m_listBg;

    public GameObject m_prefabSkillIconMini;
    public Transform  m_rootSkillIcon;

    public List<UISprite> m_lines;

    public UILabel      m_lbLine;
    public UIWidget     m_wgBasic;
    private FMShopSkillListItem m_elSkill;

    private MB_NATION m_eNationCode;
    private int       m_nBgType = -1;

    private int m_nIndex;
    private int m_nCount;

    /// <summary>
    /// Creates the mini skill icon once under m_rootSkillIcon; later calls reuse the same icon
    /// object.
    /// </summary>
    public void InitLink()
    {
        if (m_elSkill == null)
        {
            GameObject newObjSkill = GameObject.Instantiate(m_prefabSkillIconMini);
            newObjSkill.transform.parent        = m_rootSkillIcon;
            newObjSkill.transform.localScale    = Vector3.one;
            newObjSkill.transform.localPosition = Vector3.zero;

            m_elSkill = newObjSkill.GetComponent<FMShopSkillListItem>();
        }
    }

    /// <summary>
    /// Changes only the width: the current height is read back and passed through, so a 300x80
    /// widget given 420 becomes 420x80.
    /// </summary>
    public void SettingWidgetX(int x)
    {
        int  height = (int)m_wgBasic.localSize.y;

        MBWidgetUtil.SetDimensionSize(m_wgBasic.gameObject, x, height);
    }

    public MB_NATION GetNation()
    {
        return m_eNationCode;
    }

    public void SetData(MB_NATION nationCode, int nIndex, int nCount)
    {
        m_eNationCode = nationCode;

        MBNationData nationData = MBNationData.GetNationData(m_eNationCode);

        // Every line is reset to the light color so a reused element drops the previous nation's
        // highlight, then at most one is darkened; m_lines needs at least four entries for the
        // fourth group.
        for (int i = 0; i < m_lines.Count; i++)
        {
            m_lines[i].color = MBUtil.ColorBy256(212, 234, 252, 255);
        }

        // With no nation data all lines stay light and m_lbLine keeps whatever text it had.
        if (nationData != null)
        {
            switch (nationData.m_eGroup)
            {
            case MB_NATION_GROUP.FIRST_LINE:  m_lines[0].color = MBUtil.ColorBy256(34, 81, 132, 255);  m_lbLine.text = "1";  break;
            case MB_NATION_GROUP.SECOND_LINE: m_lines[1].color = MBUtil.ColorBy256(34, 81, 132, 255);  m_lbLine.text = "2";  break;
            case MB_NATION_GROUP.THIRD_LINE:  m_lines[2].color = MBUtil.ColorBy256(34, 81, 132, 255);  m_lbLine.text = "3";  break;
            case MB_NATION_GROUP.FOURTH_LINE: m_lines[3].color = MBUtil.ColorBy256(34, 81, 132, 255);  m_lbLine.text = "4";  break;
            }
        }

        if (m_sprFlag != null)
            m_sprFlag.spriteName = MBNationData.GetNationSpriteName(m_eNationCode);

        if (m_lbNation != null)
            m_lbNation.text = MBNationData.GetNationName(m_eNationCode);

        m_nIndex = nIndex;
        m_nCount = nCount;

        InitLink();

        List<FMNationSkillSlotSeverData> skillSlotList = MBUserInfo.Instance.GetNationSkillSlotDataList((int)m_eNationCode);

        // Only the first active slot is shown before the loop stops. An item index of 0 means the
        // slot holds no skill and gets the plus view. With no active slot the icon keeps its
        // previous content.
        for (int i = 0; i < skillSlotList.Count; i++)
        {
            if (skillSlotList[i].is_active == 1)
            {
                if (skillSlotList[i].my_nation_item_idx == 0)
                {
                    m_elSkill.SetData(FMShopSkillListItem.eViewType.ViewType_Plus);
                }
                else
                {
                    FMNationSkillServerData skillData = MBUserInfo.Instance.GetNationSkillData(skillSlotList[i].my_nation_item_idx);
                    m_elSkill.SetData(FMShopSkillListItem.eViewType.ViewType_Normal, skillData);
                }
                break;
            }
        }
    }
}

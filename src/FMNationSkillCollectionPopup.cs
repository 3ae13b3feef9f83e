/*
 * Shows a guidebook of every open nation skill as an optimized grid, with one entry per grade from
 * each skill's start grade to its max grade, sorted by ascending grade. SetData must run first: it
 * resets the detail panel, creates the preview icon, builds the list and binds the grid callback,
 * which reads m_listCollection by index. Clicking an entry fills the detail panel and records its
 * id and grade, so the highlight follows grid recycling. The grade and type filters rebuild the
 * full list from design data, drop entries that do not match, and refresh the grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FMNationSkillCollectionPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_skill_collection";

    [Header("[FMNationSkillCollectionPopup]")]
    public Transform            m_rootSkillIcon;

    public GameObject           m_goSelectGrade;
    public GameObject           m_goSelectType;
    public UIScrollView         m_scrollViewCollection;
    public MBGridOptimized      m_gridCollection;


    public UILabel              m_lbSkillName;
    public UILabel              m_lbSkillType;

    public UILabel              m_lbGetSkillDesc;
    public UILabel              m_lbSkillMaxDesc;
    
    public GameObject           m_goPrefabSkillIcon;

    public UILabel              m_lbSortButton;

    /// <summary>
    /// Backing list for the grid, where element i shows entry i. Entries are built locally with
    /// only id and grade set, not taken from the user's own skills.
    /// </summary>
    private List<FMNationSkillServerData> m_listCollection = new List<FMNationSkillServerData>();

    private FMShopSkillListItem m_skillIconCollection;

    /// <summary>
    /// The selection is an id plus grade pair because the same skill id appears once per grade;
    /// SetData resets both to 0.
    /// </summary>
    private int                 m_nSelect_ID;
    private int                 m_nSelect_Grade;

    public GameObject           m_objLineTag;
    public UILabel              m_labelLineTag;

    public GameObject           m_objEquipLimit;
    public UILabel              m_labelEquipLimit;

    public void SetData()
    {
        m_lbSkillName.text      = string.Empty;
        m_lbSkillType.text      = string.Empty;
        m_lbGetSkillDesc.text   = string.Empty;
        m_lbSkillMaxDesc.text   = string.Empty;

        m_lbSortButton.text     = MBText.menu_skill_popup_guidebook_grade_btn1;

        // The preview icon is created once at y -155 under m_rootSkillIcon and starts empty.
        if (m_skillIconCollection == null)
        {
            GameObject newObj             = GameObject.Instantiate(m_goPrefabSkillIcon);
            newObj.transform.parent       = m_rootSkillIcon;
            newObj.transform.localScale   = Vector3.one;
            newObj.transform.localPosition = new Vector3(0f, -155f, 0f);

            m_skillIconCollection = newObj.GetComponent<FMShopSkillListItem>();
        }

        m_skillIconCollection.SetData(FMShopSkillListItem.eViewType.ViewType_Empty, null);

        m_nSelect_ID     = 0;
        m_nSelect_Grade  = 0;

        if (m_objLineTag != null)
            m_objLineTag.SetActive(false);

        if (m_objEquipLimit != null)
            m_objEquipLimit.SetActive(false);

        m_listCollection.Clear();

        // Each open skill expands into one entry per grade, so start_grade 2 and max_grade 4 give
        // entries with grades 2, 3 and 4. A skill whose is_open is not 1 adds nothing, and so does
        // one whose start_grade is above its max_grade.
        for (int i = 0; i < MBDesignData.m_listNationSkillDesignData.Count; i++)
        {
            for (int j = MBDesignData.m_listNationSkillDesignData[i].start_grade; j <= MBDesignData.m_listNationSkillDesignData[i].max_grade; j++)
            {
                FMNationSkillServerData data = new FMNationSkillServerData();
                data.id = MBDesignData.m_listNationSkillDesignData[i].id;
                data.grade = j;

                if (MBDesignData.m_listNationSkillDesignData[i].is_open == 1)
                    m_listCollection.Add(data);
            }
        }

        m_listCollection.Sort(MBSort.SortByGradeAscending);

        // Binds the grid's element update callback to this popup's list rendering.
        m_gridCollection.OnElementUpdate = UpdateNationSkillCollectionScrollElement;
        RefreshCollectionElement();

        // After 0.3 seconds the first entry is selected, but only if the preview icon still has no
        // skill info, so a selection the user made during the delay is kept.
        MBGlobal.Instance().DelayFunc(0.3f, () =>
            {
                if (m_skillIconCollection != null && !m_skillIconCollection.IsSkillInfo())
                {
                    OnClickFirstElement();
                }
            });
    }

    /// <summary>
    /// Makes the grid hold exactly one type-0 element per list entry: surplus elements are removed
    /// from the top index down, existing ones are reset and missing ones inserted. With 20 elements
    /// and 8 entries, indices 19 to 8 are removed and 0 to 7 reset; with 5 elements and 8 entries,
    /// 0 to 4 are reset and 5 to 7 inserted.
    /// </summary>
    public void RefreshCollectionElement()
    {
        int iCount  = m_listCollection.Count;

        for (int i = m_gridCollection.Elements.Count - 1; i >= iCount; --i)
        {
            m_gridCollection.RemoveObject(i);
        }

        for (int i = 0; i < iCount; ++i)
        {
            if (i < m_gridCollection.Elements.Count)
            {
                m_gridCollection.SetObject(i, 0);
            }
            else
            {
                m_gridCollection.InsertObject(i, 0);
            }
        }

        m_gridCollection.resetPosAll();
        m_gridCollection.m_scrollView.Press(false);
        m_gridCollection.RefreshScrollElement();

        // Returns the view to its start after the content changed.
        m_scrollViewCollection.ResetPosition();

        // Scrolling is off when the grid has 12 or fewer elements and on from 13.
        if (m_gridCollection.Elements.Count <= 12)
            m_scrollViewCollection.enabled = false;
        else
            m_scrollViewCollection.enabled = true;
    }

    /// <summary>
    /// Grid callback that fills obj for list position index. Only type 0 is handled, and an index
    /// past the list end shows an empty slot.
    /// </summary>
    void UpdateNationSkillCollectionScrollElement(int index, int type, GameObject obj)
    {
        if (obj == null)
            return;

        const float fScale = 0.9f;

        switch (type)
        {
        case 0:
        {   
            if (m_listCollection != null)
            {
                if (m_listCollection.Count > index)
                {
                    obj.GetComponent<FMShopSkillListItem>().SetData(FMShopSkillListItem.eViewType.ViewType_Normal, m_listCollection[index], size:fScale);
                    obj.GetComponent<FMShopSkillListItem>().CheckInSoftClip();
                    // The element passes its own GameObject as the click parameter, which the
                    // handler receives as sender.
                    obj.GetComponent<FMShopSkillListItem>().AddOnClickEvent(this, "OnClickedNationSkillCollectionElement", obj, typeof(GameObject));
                    obj.GetComponent<FMShopSkillListItem>().SetWidgetDepth(2);

                    // Recycled objects take their highlight from the stored id and grade, so only
                    // the selected entry shows yellow wherever it scrolls.
                    if (m_nSelect_ID == m_listCollection[index].id && m_nSelect_Grade == m_listCollection[index].grade)
                    {
                        obj.GetComponent<FMShopSkillListItem>().SetChecked(true, FMShopSkillListItem.eCheckType.CheckType_Bg_Yellow);
                    }
                    else
                    {
                        obj.GetComponent<FMShopSkillListItem>().SetChecked(false);
                    }

                }
                else
                {
                    obj.GetComponent<FMShopSkillListItem>().SetData(FMShopSkillListItem.eViewType.ViewType_Empty, size:fScale);
                }
            }
        }
        break;
        }
    }

    /// <summary>
    /// Fills the detail panel from the clicked element's design data, updates the preview icon,
    /// moves the highlight to the sender, stores the selection and closes both dropdowns.
    /// </summary>
    public void OnClickedNationSkillCollectionElement(GameObject sender)
    {
        FMShopSkillListItem     skill       = sender.GetComponent<FMShopSkillListItem>();
        FMNationSkillDesignData data        = MBDesignData.GetNationSkillData(skill.GetSkillData().id);

        // A description_6 of "0" hides the line tag; any other text is shown as the tag.
        if (data.description_6 == "0")
        {
            if (m_objLineTag != null)
                m_objLineTag.SetActive(false);
        }
        else
        {
            if (m_objLineTag != null)
            {
                m_objLineTag.SetActive(true);

                if (m_labelLineTag != null)
                    m_labelLineTag.text = data.description_6;
            }
        }

        // The limit marker appears only when deck_limit is positive, while its label text is set
        // in every case.
        if (data.deck_limit > 0)
        {
            if (m_objEquipLimit != null)
                m_objEquipLimit.SetActive(true);
        }
        else
        {
            if (m_objEquipLimit != null)
                m_objEquipLimit.SetActive(false);
        }

        if (m_labelEquipLimit != null)
        {
            MBUtil.SetTextLabel(m_labelEquipLimit.gameObject, string.Format(MBText.menu_landmark_skill_limit, data.deck_limit));
        }
        
        m_lbSkillName.text      = data.name;
        m_lbSkillType.text      = data.skill_type_name;

        m_lbGetSkillDesc.text   = data.description_2;
        // The max description is formatted with the activation percentage at the skill's max level
        // for the clicked grade.
        m_lbSkillMaxDesc.text   = string.Format(data.description, MBDesignData.GetSkillActivePctData(data.skill_variety, skill.GetSkillData().grade, data.max_level));

        // Same lazy creation as in SetData, so the click works even if the icon does not exist
        // yet.
        if (m_skillIconCollection == null)
        {
            GameObject newObj             = GameObject.Instantiate(m_goPrefabSkillIcon);
            newObj.transform.parent       = m_rootSkillIcon;
            newObj.transform.localScale   = Vector3.one;
            newObj.transform.localPosition = new Vector3(0f, -155f, 0f);

            m_skillIconCollection = newObj.GetComponent<FMShopSkillListItem>();
        }

        m_skillIconCollection.SetData(FMShopSkillListItem.eViewType.ViewType_Normal, skill.GetSkillData(), size:0.9f);

        // Every grid element is unchecked before the sender is checked, leaving one highlight
        // among the grid's objects.
        for (int i = 0; i < m_gridCollection.Elements.Count; ++i)
        {
            GameObject obj = m_gridCollection.Elements[i].gameObject;

            if (obj == null)
                continue;

            obj.GetComponent<FMShopSkillListItem>().SetChecked(false);
        }

        skill.SetChecked(true, FMShopSkillListItem.eCheckType.CheckType_Bg_Yellow);

        m_nSelect_ID    = skill.GetSkillData().id;
        m_nSelect_Grade = skill.GetSkillData().grade;

        m_goSelectGrade.SetActive(false);
        m_goSelectType.SetActive(false);
    }

    /// <summary>
    /// Selects the first grid element with a live object and does nothing when the grid is empty.
    /// </summary>
    public void OnClickFirstElement()
    {
        for (int i = 0; i < m_gridCollection.Elements.Count; ++i)
        {
            GameObject obj = m_gridCollection.Elements[i].gameObject;

            if (obj == null)
                continue;

            OnClickedNationSkillCollectionElement(obj);
            break;
        }
    }

    /// <summary>
    /// Opening either dropdown closes the other, so at most one is open.
    /// </summary>
    public void OnClickedGradeSortList()
    {
        m_goSelectGrade.SetActive(!m_goSelectGrade.activeSelf);
        m_goSelectType.SetActive(false);
    }

    public void OnClickedGradeSorting(GameObject sender)
    {
        if (sender == null)
            return;

        // The sender's name is the filter code; a name that is not an integer leaves the list
        // unchanged.
        int iValue = 0;
        if (int.TryParse(sender.name, out iValue) == false)
            return;

        // The list is rebuilt from all design data each time, so filters do not stack and an
        // earlier type filter is dropped.
        m_listCollection.Clear();

        for (int i = 0; i < MBDesignData.m_listNationSkillDesignData.Count; i++)
        {
            for (int j = MBDesignData.m_listNationSkillDesignData[i].start_grade; j <= MBDesignData.m_listNationSkillDesignData[i].max_grade; j++)
            {
                FMNationSkillServerData data = new FMNationSkillServerData();
                data.id = MBDesignData.m_listNationSkillDesignData[i].id;
                data.grade = j;

                if (MBDesignData.m_listNationSkillDesignData[i].is_open == 1)
                    m_listCollection.Add(data);
            }
        }

        m_listCollection.Sort(MBSort.SortByGradeAscending);

        // Code 1 keeps every grade, and codes 2 to 7 keep the one grade equal to 8 minus the code:
        // 2 keeps grade 6 and 7 keeps grade 1. Other codes keep every grade and leave the button
        // label as it was.
        if (iValue == 1)
        {
            m_lbSortButton.text = MBText.menu_skill_popup_guidebook_grade_btn1;
        }
        else if (iValue == 2)
        {
            // Removing from the end keeps the remaining indices valid while the loop runs.
            for (int i = m_listCollection.Count - 1; i >= 0; --i)
            {
                if (m_listCollection[i].grade != 6)
                {
                    m_listCollection.RemoveAt(i);
                }
            }

            m_lbSortButton.text = MBText.menu_skill_popup_guidebook_grade_btn2;
        }
        else if (iValue == 3)
        {
            for (int i = m_listCollection.Count - 1; i >= 0; --i)
            {
                if (m_listCollection[i].grade != 5)
                {
                    m_listCollection.RemoveAt(i);
                }
            }

            m_lbSortButton.text = MBText.menu_skill_popup_guidebook_grade_btn2;
        }
        else if (iValue == 4)
        {
            for (int i = m_listCollection.Count - 1; i >= 0; --i)
            {
                if (m_listCollection[i].grade != 4)
                {
                    m_listCollection.RemoveAt(i);
                }
            }

            m_lbSortButton.text = MBText.menu_skill_popup_guidebook_grade_btn3;
        }
        else if (iValue == 5)
        {
            for (int i = m_listCollection.Count - 1; i >= 0; --i)
            {
                if (m_listCollection[i].grade != 3)
                {
                    m_listCollection.RemoveAt(i);
                }
            }

            m_lbSortButton.text = MBText.menu_skill_popup_guidebook_grade_btn4;
        }
        else if (iValue == 6)
        {
            for (int i = m_listCollection.Count - 1; i >= 0; --i)
            {
                if (m_listCollection[i].grade != 2)
                {
                    m_listCollection.RemoveAt(i);
                }
            }

            m_lbSortButton.text = MBText.menu_skill_popup_guidebook_grade_btn5;
        }
        else if (iValue == 7)
        {
            for (int i = m_listCollection.Count - 1; i >= 0; --i)
            {
                if (m_listCollection[i].grade != 1)
                {
                    m_listCollection.RemoveAt(i);
                }
            }

            m_lbSortButton.text = MBText.menu_skill_popup_guidebook_grade_btn6;
        }

        // The stored selection is kept, so its highlight returns if the selected entry survives
        // the filter.
        RefreshCollectionElement();

        m_goSelectGrade.SetActive(false);
        m_goSelectType.SetActive(false);
    }

    public void OnClickedTypeSortList()
    {
        m_goSelectType.SetActive(!m_goSelectType.activeSelf);
        m_goSelectGrade.SetActive(false);
    }

    /// <summary>
    /// Does the same rebuild as the grade filter. Code 1 then keeps every entry, and codes 2, 3 and
    /// 4 keep skill types 1, 2 and 3. Any earlier grade filter is dropped, and the sort label is
    /// not changed.
    /// </summary>
    public void OnClickedTypeSorting(GameObject sender)
    {
        if (sender == null)
            return;

        int iValue = 0;
        if (int.TryParse(sender.name, out iValue) == false)
            return;

        m_listCollection.Clear();

        for (int i = 0; i < MBDesignData.m_listNationSkillDesignData.Count; i++)
        {
            for (int j = MBDesignData.m_listNationSkillDesignData[i].start_grade; j <= MBDesignData.m_listNationSkillDesignData[i].max_grade; j++)
            {
                FMNationSkillServerData data = new FMNationSkillServerData();
                data.id = MBDesignData.m_listNationSkillDesignData[i].id;
                data.grade = j;

                if (MBDesignData.m_listNationSkillDesignData[i].is_open == 1)
                    m_listCollection.Add(data);
            }
        }

        m_listCollection.Sort(MBSort.SortByGradeAscending);

        if (iValue == 1)
        {
        }
        else if (iValue == 2)
        {
            for (int i = m_listCollection.Count - 1; i >= 0; --i)
            {
                FMNationSkillDesignData data = MBDesignData.GetNationSkillData(m_listCollection[i].id);

                if (data.skill_type != 1)
                {
                    m_listCollection.RemoveAt(i);
                }
            }
        }
        else if (iValue == 3)
        {
            for (int i = m_listCollection.Count - 1; i >= 0; --i)
            {
                FMNationSkillDesignData data = MBDesignData.GetNationSkillData(m_listCollection[i].id);

                if (data.skill_type != 2)
                {
                    m_listCollection.RemoveAt(i);
                }
            }
        }
        else if (iValue == 4)
        {
            for (int i = m_listCollection.Count - 1; i >= 0; --i)
            {
                FMNationSkillDesignData data = MBDesignData.GetNationSkillData(m_listCollection[i].id);

                if (data.skill_type != 3)
                {
                    m_listCollection.RemoveAt(i);
                }
            }
        }

        RefreshCollectionElement();

        m_goSelectGrade.SetActive(false);
        m_goSelectType.SetActive(false);
    }
}

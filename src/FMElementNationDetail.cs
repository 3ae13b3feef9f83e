/*
 * Shows the detail of one nation skill slot in one of three states. A mounted skill gets its name,
 * formatted description, icon and a background chosen by skill type; the other two states are an
 * empty slot and a locked slot. Each state setter calls InitLink before touching the icon, and
 * only the mounted state shows the release button. Both AddOnClickEvent methods replace any
 * earlier handler, and DeleteClickEvent clears both buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FMElementNationDetail : MonoBehaviour
{
    public List<GameObject> m_listBg;

    public UILabel m_lbText;

    public UILabel   m_lbName;
    public UILabel   m_lbDesc;
    public GameObject m_objSkill;
    public UIButton  m_btnRelease;

    private FMShopSkillListItem m_elSkill;
    private int    m_nSkillType = -1;

    /// <summary>
    /// Lazily clones m_objSkill under this element at local x -190; every state setter reuses the
    /// same icon.
    /// </summary>
    public void InitLink()
    {
        if (m_elSkill == null)
        {
            GameObject newObjSkill = GameObject.Instantiate(m_objSkill);
            newObjSkill.transform.parent        = this.transform;
            newObjSkill.transform.localScale    = UnityEngine.Vector3.one;
            newObjSkill.transform.localPosition = new Vector3(-190, 0, 0);

            m_elSkill = newObjSkill.GetComponent<FMShopSkillListItem>();
        }
    }

    public void SetData(FMNationSkillServerData inputData)
    {
        FMNationSkillDesignData designData = MBDesignData.GetNationSkillData(inputData.id);

        m_lbText.text = string.Empty;
        m_lbName.text = designData.name;
        // The description is a format string whose placeholder receives the activation percentage
        // for the skill's variety, grade and level.
        m_lbDesc.text = string.Format(designData.description, MBDesignData.GetSkillActivePctData(designData.skill_variety, inputData.grade, inputData.level));

        InitLink();

        FMNationSkillDesignData data = MBDesignData.GetNationSkillData(inputData.id);
        SetBg(data.skill_type);

        m_elSkill.SetData_NoFlag(FMShopSkillListItem.eViewType.ViewType_Normal, inputData, null, false, 0.8f);

        m_btnRelease.gameObject.SetActive(true);
    }

    public FMShopSkillListItem GetSkillIcon()
    {
        return m_elSkill;
    }

    public void SetData_NoneSkill(string text)
    {
        m_lbText.text = MBText.menu_skill_tap_skill_mount_empty;
        m_lbName.text = string.Empty;
        m_lbDesc.text = string.Empty;

        InitLink();

        SetBg(-1);
        m_elSkill.SetData_NoFlag(FMShopSkillListItem.eViewType.ViewType_Empty, null, null, false, 0.8f);

        m_btnRelease.gameObject.SetActive(false);
    }

    public void SetData_Lock(string text)
    {
        m_lbText.text = "슬롯이 잠겨있습니다.";
        m_lbName.text = string.Empty;
        m_lbDesc.text = string.Empty;

        InitLink();

        SetBg(-1);
        m_elSkill.SetData_NoFlag(FMShopSkillListItem.eViewType.ViewType_Lock, null, null, false, 0.8f);

        m_btnRelease.gameObject.SetActive(false);
    }

    /// <summary>
    /// Earlier handlers are cleared first, so the button calls only this target. The named method
    /// must take a parameter, since slot 0 of the delegate's parameters is replaced with value,
    /// typed as type.
    /// </summary>
    public void AddOnClickEvent_ButtonRelease(MonoBehaviour target, string method, object value, System.Type type)
    {
        m_btnRelease.onClick.Clear();

        var delegated = new EventDelegate(target, method);
        var mParameter = new EventDelegate.Parameter();
        mParameter.value = value;
        mParameter.expectedType = type;
        delegated.parameters[0] = mParameter;
        EventDelegate.Add(m_btnRelease.onClick, delegated);
    }

    /// <summary>
    /// Same wiring as the release button, but on the UIButton attached to this element itself.
    /// </summary>
    public void AddOnClickEvent(MonoBehaviour target, string method, object value, System.Type type)
    {
        UIButton btn    = this.GetComponent<UIButton>();
        btn.onClick.Clear();

        var delegated = new EventDelegate(target, method);
        var mParameter = new EventDelegate.Parameter();
        mParameter.value = value;
        mParameter.expectedType = type;
        delegated.parameters[0] = mParameter;
        EventDelegate.Add(btn.onClick, delegated);
    }

    public void DeleteClickEvent()
    {
        UIButton btn    = this.GetComponent<UIButton>();
        btn.onClick.Clear();

        m_btnRelease.onClick.Clear();
    }

    public void SetWidgetDepth(int depth)
    {
        UIWidget widget = this.GetComponent<UIWidget>();
        if (widget != null)
            widget.depth = depth;
    }

    /// <summary>
    /// Maps skill type to one active background: 0 shows index 1, 1 shows index 2, 2 shows index 3,
    /// and anything else shows index 0. The cached type skips repeat calls. Because it starts at
    /// -1, a first call with -1 returns without changing the backgrounds.
    /// </summary>
    public void SetBg(int skill_type)
    {
        if (m_nSkillType == skill_type)
            return;

        m_nSkillType = skill_type;

        if (skill_type == 0)
        {
            for (int i = 0; i < m_listBg.Count; i++)
            {
                m_listBg[i].SetActive(i == 1);
            }
        }
        else if (skill_type == 1)
        {
            for (int i = 0; i < m_listBg.Count; i++)
            {
                m_listBg[i].SetActive(i == 2);
            }
        }
        else if (skill_type == 2)
        {
            for (int i = 0; i < m_listBg.Count; i++)
            {
                m_listBg[i].SetActive(i == 3);
            }
        }
        else
        {   // none
            for (int i = 0; i < m_listBg.Count; i++)
            {
                m_listBg[i].SetActive(i == 0);
            }
        }
    }
}

using System;
using UnityEngine;

/// <summary>
/// A nation-skill icon used in the skill lists: the skill's name, grade and level, or an empty,
/// locked or "+" slot; a check mark, the "new" tag and a click target that the list sets.
/// </summary>
public class FMShopSkillListItem : MonoBehaviour
{
    public enum eViewType
    {
        ViewType_Normal,
        ViewType_Empty,
        ViewType_Lock,
        ViewType_Plus,
    }

    public enum eCheckType
    {
        CheckType_Normal,
        CheckType_Bg_Yellow,
    }

    public UILabel m_lbName;
    public UILabel m_lbGrade;
    public UILabel m_lbLevel;
    public GameObject m_objSkill;
    public GameObject m_objEmpty;
    public GameObject m_objLock;
    public GameObject m_objPlus;
    public GameObject m_objCheck;
    public GameObject m_objCheckBgYellow;
    public GameObject m_objNewTag;

    [NonSerialized] public eViewType m_eViewType = eViewType.ViewType_Empty;
    private FMNationSkillServerData m_skillData;
    private Action<GameObject> m_onClick;

    /// <summary>
    /// Shows a skill (or an empty / locked / "+" slot) at the given size; its "new" flag is shown
    /// unless bHideNew.
    /// </summary>
    public void SetData ( eViewType viewType, FMNationSkillServerData data = null, Action<GameObject> onClick = null, bool bHideNew = false, float size = 1f, bool bShowLevel = false, float delay = 0f )
    {
        SetData_NoFlag ( viewType, data, onClick, bShowLevel, size );
        SetNewTag ( !bHideNew && data != null && data.isNew );
    }

    /// <summary>
    /// Same as SetData without the "new" tag.
    /// </summary>
    public void SetData_NoFlag ( eViewType viewType, FMNationSkillServerData data, Action<GameObject> onClick, bool bShowLevel, float size )
    {
        m_eViewType = viewType;
        m_skillData = viewType == eViewType.ViewType_Normal ? data : null;
        m_onClick = onClick;
        transform.localScale = new Vector3 ( size, size, 1f );

        if ( m_objSkill != null )
            m_objSkill.SetActive ( m_skillData != null );
        if ( m_objEmpty != null )
            m_objEmpty.SetActive ( viewType == eViewType.ViewType_Empty );
        if ( m_objLock != null )
            m_objLock.SetActive ( viewType == eViewType.ViewType_Lock );
        if ( m_objPlus != null )
            m_objPlus.SetActive ( viewType == eViewType.ViewType_Plus );
        SetNewTag ( false );

        FMNationSkillDesignData design = m_skillData != null ? MBDesignData.GetNationSkillData ( m_skillData.id ) : null;
        if ( m_lbName != null )
            m_lbName.text = design != null ? design.name : string.Empty;
        if ( m_lbGrade != null )
            m_lbGrade.text = m_skillData != null ? m_skillData.grade.ToString () : string.Empty;
        if ( m_lbLevel != null )
        {
            m_lbLevel.gameObject.SetActive ( m_skillData != null );
            m_lbLevel.text = m_skillData != null ? m_skillData.level.ToString () : string.Empty;
        }

        if ( onClick != null )
            UIEventListener.Get ( gameObject ).onClick = ( GameObject go ) => { if ( m_onClick != null ) m_onClick ( go ); };
    }

    public FMNationSkillServerData GetSkillData ()
    {
        return m_skillData;
    }

    public bool IsSkillInfo ()
    {
        return m_skillData != null;
    }

    public void SetChecked ( bool bChecked, eCheckType checkType = eCheckType.CheckType_Normal )
    {
        if ( m_objCheck != null )
            m_objCheck.SetActive ( bChecked && checkType == eCheckType.CheckType_Normal );
        if ( m_objCheckBgYellow != null )
            m_objCheckBgYellow.SetActive ( bChecked && checkType == eCheckType.CheckType_Bg_Yellow );
    }

    public void SetNewTag ( bool bNew )
    {
        if ( m_objNewTag != null )
            m_objNewTag.SetActive ( bNew );
    }

    /// <summary>
    /// Moves every widget of the icon to start at the given depth, keeping their order.
    /// </summary>
    public void SetWidgetDepth ( int depth )
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget> ( true );
        int min = int.MaxValue;
        for ( int i = 0; i < widgets.Length; i++ )
            min = Mathf.Min ( min, widgets[i].depth );
        for ( int i = 0; i < widgets.Length; i++ )
            widgets[i].depth = widgets[i].depth - min + depth;
    }

    /// <summary>
    /// Calls target.method(param) when the icon is tapped.
    /// </summary>
    public void AddOnClickEvent ( MonoBehaviour target, string method, GameObject param, Type paramType )
    {
        MBNGUIUtil.SetButtonCallback ( gameObject, target, method, param );
    }

    /// <summary>
    /// Lets the icon be clipped by the scroll view panel it sits in (clipping itself is drawing).
    /// </summary>
    public void CheckInSoftClip ()
    {
        m_clipPanel = NGUITools.FindInParents<UIPanel> ( gameObject );
    }

    [NonSerialized] public UIPanel m_clipPanel;
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Nation-skill scene: the player's nation skills (all, level-up materials, merge materials), with
/// level-up, merge and sell. Skills that arrive while the scene is open are flagged with
/// ADD_NEW_SKILLS and shown on the next refresh.
/// </summary>
public class Scene300SkillManage : MBSceneUIState
{
    public enum eTab
    {
        eLevelUp,
        eMerge,
    }

    public enum eInvenState
    {
        eAllView,
        eLevelUpView,
        eMergeView,
    }

    // New skills came in that the inventory has not shown yet.
    public static bool ADD_NEW_SKILLS = false;
    // Nation chosen in the deck scene before coming here (-1: none).
    public static int SELECT_NATION_CALL = -1;

    [System.NonSerialized] public eTab m_eTab = eTab.eLevelUp;
    [System.NonSerialized] public eInvenState m_eInvenState = eInvenState.eAllView;

    // Inventory of the skills shown.
    public MBGridOptimized m_gridInventory;
    public UILabel m_lbSkillCount;

    // Skills shown in the inventory, in display order.
    [System.NonSerialized] public List<FMNationSkillServerData> m_listInventory = new List<FMNationSkillServerData> ();
    private bool m_bSortGradeDescending = true;

    protected override void Start ()
    {
        base.Start ();
        RefreshInventoryElement ( eInvenState.eAllView, true );
    }

    /// <summary>
    /// Rebuilds the inventory for the given view and redraws it.
    /// </summary>
    public void RefreshInventoryElement ( eInvenState state, bool resetPosition )
    {
        m_eInvenState = state;
        m_listInventory.Clear ();
        List<FMNationSkillServerData> all = MBUserInfo.Instance.GetNationSkillServerData ();
        if ( all != null )
            m_listInventory.AddRange ( all );

        if ( m_bSortGradeDescending )
            m_listInventory.Sort ( MBSort.SortByGradeDescending );
        else
            m_listInventory.Sort ( MBSort.SortByGradeAscending );

        ADD_NEW_SKILLS = false;

        if ( m_lbSkillCount != null )
            m_lbSkillCount.text = m_listInventory.Count.ToString ();
        if ( m_gridInventory != null )
        {
            m_gridInventory.OnElementUpdate = OnInventoryElementUpdate;
            while ( m_gridInventory.Elements.Count > m_listInventory.Count )
                m_gridInventory.RemoveObject ( m_gridInventory.Elements.Count - 1, false );
            while ( m_gridInventory.Elements.Count < m_listInventory.Count )
                m_gridInventory.InsertObject ( -1, 0, false, 0f );
            m_gridInventory.RefreshScrollElement ();
            if ( resetPosition )
                m_gridInventory.SetScroll ( 0, false, false, 5f, null );
        }
    }

    // An inventory element shows the skill at its index.
    private void OnInventoryElementUpdate ( int index, int type, GameObject obj )
    {
        FMElementNationSkill element = obj.GetComponent<FMElementNationSkill> ();
        if ( element != null && index < m_listInventory.Count )
            element.SetData ( m_listInventory[index] );
    }

    /// <summary>
    /// Back to the default order (grade, highest first) and redraws the current view.
    /// </summary>
    public void OnNeutralSortingGrade ()
    {
        m_bSortGradeDescending = true;
        RefreshInventoryElement ( m_eInvenState, false );
    }

    public void OnClickedTabLevelUp ()
    {
        m_eTab = eTab.eLevelUp;
        // The other tab's picks do not carry over.
        m_selectMain = null;
        m_listMaterial.Clear ();
        RefreshInventoryElement ( eInvenState.eLevelUpView, true );
    }

    public void OnClickedTabMerge ()
    {
        m_eTab = eTab.eMerge;
        // The other tab's picks do not carry over.
        m_selectMain = null;
        m_listMaterial.Clear ();
        RefreshInventoryElement ( eInvenState.eMergeView, true );
    }

    // Skill to level up and the skills spent on it (or merged).
    [System.NonSerialized] public FMNationSkillServerData m_selectMain;
    [System.NonSerialized] public List<FMNationSkillServerData> m_listMaterial = new List<FMNationSkillServerData> ();

    /// <summary>
    /// Tap on the skill at index: the first pick is the skill to level up (level-up tab), the
    /// others are materials.
    /// </summary>
    public void OnClickedInventory ( int index )
    {
        if ( index < 0 || index >= m_listInventory.Count )
            return;
        FMNationSkillServerData skill = m_listInventory[index];
        if ( m_eTab == eTab.eLevelUp && m_selectMain == null )
        {
            m_selectMain = skill;
            return;
        }
        if ( skill == m_selectMain )
        {
            m_selectMain = null;
            return;
        }
        if ( m_listMaterial.Contains ( skill ) )
            m_listMaterial.Remove ( skill );
        else
            m_listMaterial.Add ( skill );
    }

    private List<int> GetMaterialIdx ()
    {
        List<int> list = new List<int> ();
        for ( int i = 0; i < m_listMaterial.Count; i++ )
            list.Add ( m_listMaterial[i].my_nation_item_idx );
        return list;
    }

    /// <summary>
    /// Levels up the picked skill with the materials (FuncNationItemLevelUp).
    /// </summary>
    public void OnClickedLevelUp ()
    {
        if ( m_selectMain == null || m_listMaterial.Count == 0 )
            return;
        FMNationSkillServerData main = m_selectMain;
        Container<int> errorCode = new Container<int> ();
        StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncNationItemLevelUp ( main.my_nation_item_idx, GetMaterialIdx (), errorCode, new NetResponse ( ( NetResponse ret ) =>
        {
            m_listMaterial.Clear ();
            MBUIStateManager.Instance.PushNationSkillLevelUp ( main, ret.isSuccess () );
            RefreshInventoryElement ( eInvenState.eLevelUpView, false );
        } ) ) );
    }

    /// <summary>
    /// Merges the picked skills into a new one (FuncNationItemGradelUp).
    /// </summary>
    public void OnClickedMerge ()
    {
        if ( m_listMaterial.Count == 0 )
            return;
        Container<int> errorCode = new Container<int> ();
        StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncNationItemGradelUp ( GetMaterialIdx (), errorCode, new NetResponse ( ( NetResponse ret ) =>
        {
            m_listMaterial.Clear ();
            RefreshInventoryElement ( eInvenState.eMergeView, false );
            if ( !ret.isSuccess () )
                return;
            // The skill the merge made is the reply's new item.
            int madeIdx = ret.retdata["new_nation_item"][0]["my_nation_item_idx"].AsInt;
            FMNationSkillServerData made = m_listInventory.Find ( s => s.my_nation_item_idx == madeIdx );
            if ( made != null )
                MBUIStateManager.Instance.PushNationSkillMerge ( made );
        } ) ) );
    }

    public void OnClickedSale ()
    {
        MBUIStateManager.Instance.PushPopupSaleNationSkillPopup ();
    }
}

using UnityEngine;

/// <summary>
/// In the game: choosing the land a nation skill is used on. The popup shows the skill; the
/// player's tap on a land moves it to the Select state with that land.
/// </summary>
public class FMPopupNationSelect : MonoBehaviour
{
    // MBPopupManager's in-game popup that carries it.
    public static string StateName = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_NationSkillSelect";

    public enum FM_NationSelectState
    {
        None,
        Select,
    }

    public UILabel m_lbName;
    public GameObject m_objSelectGuide;

    [System.NonSerialized] public MBChessMan m_chessMan;
    [System.NonSerialized] public int m_nSkillIdx;
    [System.NonSerialized] public FM_NationSelectState m_eState = FM_NationSelectState.None;
    [System.NonSerialized] public int m_nLandId = -1;

    public void SetData ( MBChessMan chessMan, int nSkillIdx )
    {
        m_chessMan = chessMan;
        m_nSkillIdx = nSkillIdx;
        m_eState = FM_NationSelectState.None;
        m_nLandId = -1;
        if ( m_lbName != null && chessMan != null )
            m_lbName.text = chessMan.str_Name;
    }

    public void SetPopupState ( FM_NationSelectState state, int landId )
    {
        m_eState = state;
        m_nLandId = landId;
        if ( m_objSelectGuide != null )
            m_objSelectGuide.SetActive ( state != FM_NationSelectState.Select );
    }
}

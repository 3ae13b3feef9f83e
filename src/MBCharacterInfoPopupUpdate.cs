using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What changed after a game: the building cards that gained exp or levels (collected with
/// ExInfoAdd while the game runs, cleared with ClearData), one page per card.
/// </summary>
public class MBCharacterInfoPopupUpdate : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CharacterInfoUpdate";

    // Cards gathered for the next showing.
    private static readonly List<MBInfoCard> s_listExInfo = new List<MBInfoCard> ();

    public GameObject objLevelUpEffect;
    public MBCardFrame2 m_cardFrame;
    public UILabel m_lbPage;

    [System.NonSerialized] public int m_nPage = 0;

    public static void ClearData ()
    {
        s_listExInfo.Clear ();
    }

    public static void ExInfoAdd ( MBInfoCard info )
    {
        if ( info != null )
            s_listExInfo.Add ( info );
    }

    public void SetPage ( int page )
    {
        m_nPage = page;
        MBInfoCard info = page >= 0 && page < s_listExInfo.Count ? s_listExInfo[page] : null;
        if ( m_cardFrame != null )
        {
            m_cardFrame.gameObject.SetActive ( info != null );
            if ( info != null )
                m_cardFrame.SetCard ( info );
        }
        if ( m_lbPage != null )
            m_lbPage.text = string.Format ( "{0}/{1}", Mathf.Min ( page + 1, s_listExInfo.Count ), s_listExInfo.Count );
    }

    public void OnClickedNext ()
    {
        if ( m_nPage + 1 < s_listExInfo.Count )
            SetPage ( m_nPage + 1 );
        else
            CloseStart ();
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}

using UnityEngine;

/// <summary>
/// Daily attendance bonus: the set and day reached (request slots 0 and 1) and the kind of
/// attendance (slot 2: default or VIP); today's stamp plays when asked.
/// </summary>
public class MBDailyBonusPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_DailyBonus";

    public UILabel m_lbDay;
    public GameObject m_objStamp;

    [System.NonSerialized] public int m_nSet;
    [System.NonSerialized] public int m_nDay;

    protected override void Start ()
    {
        base.Start ();
        if ( m_msgRequest != null )
        {
            m_nSet = m_msgRequest.GetData<int> ( 0, 0 );
            m_nDay = m_msgRequest.GetData<int> ( 1, 0 );
        }
        if ( m_lbDay != null )
            m_lbDay.text = m_nDay.ToString ();
    }

    /// <summary>
    /// Shows today's stamp (with its animation when bStampAni).
    /// </summary>
    public void SetPos ( bool bStampAni )
    {
        if ( m_objStamp != null )
            m_objStamp.SetActive ( true );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}

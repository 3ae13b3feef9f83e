using UnityEngine;

/// <summary>
/// One channel of the channel carousel in the wait room: index, entry money range, open state
/// (active, closed, not open yet), card buff and event tag. A closed channel may offer a passport
/// that lets the player in.
/// </summary>
public class ChannelItem : MonoBehaviour
{
    public enum GameMode
    {
        Single_2,
        Single_3,
        Team,
    }

    public enum TYPE_CHANNEL
    {
        DEATH = 0,
        ACTIVE = 1,
    }

    [System.NonSerialized] public int nIndex;
    [System.NonSerialized] public int nOpenFlag;
    [System.NonSerialized] public double dMinMoney;
    [System.NonSerialized] public double dMaxMoney;
    [System.NonSerialized] public int nCardBuff;
    [System.NonSerialized] public bool bForceBuyLand;

    public GameObject m_objClose;
    public GameObject m_objEventIcon;
    public GameObject m_objCardBuff;
    public GameObject m_objForceBuyLand;
    public GameObject m_objPassport;
    // The passport sold for this channel (null: none).
    [System.NonSerialized] public MBShopItem m_passportItem;

    private Scene011MakeRoom m_owner;
    private bool m_bOpenPossible;
    private bool m_bEventDate;

    public void Init ( Scene011MakeRoom owner, int index, int openType, double minMoney, double maxMoney, int cardBuff, bool bOpenPossible, bool bEventDate, KakaoOptionParam kakaoParam, bool forceBuyLand )
    {
        m_owner = owner;
        nIndex = index;
        nOpenFlag = openType;
        dMinMoney = minMoney;
        dMaxMoney = maxMoney;
        nCardBuff = cardBuff;
        bForceBuyLand = forceBuyLand;
        m_bOpenPossible = bOpenPossible;
        m_bEventDate = bEventDate;

        if ( m_objCardBuff != null )
            m_objCardBuff.SetActive ( cardBuff > 0 );
        if ( m_objForceBuyLand != null )
            m_objForceBuyLand.SetActive ( forceBuyLand );
        if ( openType == (int)TYPE_CHANNEL.ACTIVE )
            Open ();
        else
            RoomClose ();
    }

    public void Open ()
    {
        if ( m_objClose != null )
            m_objClose.SetActive ( false );
        if ( m_objPassport != null )
            m_objPassport.SetActive ( false );
    }

    public void RoomClose ()
    {
        if ( m_objClose != null )
            m_objClose.SetActive ( true );
        if ( m_objPassport != null )
            m_objPassport.SetActive ( IsPassport () );
    }

    /// <summary>
    /// Shows the event tag when an event runs for the channels of the given mode.
    /// </summary>
    public void SetEventIcon ( GameMode mode, KakaoOptionParam kakaoParam )
    {
        if ( m_objEventIcon != null )
            m_objEventIcon.SetActive ( m_bEventDate && kakaoParam != null );
    }

    /// <summary>
    /// True when the channel is closed to the player and a passport for it is sold.
    /// </summary>
    public bool IsPassport ()
    {
        return m_passportItem != null && nOpenFlag != (int)TYPE_CHANNEL.ACTIVE;
    }

    public void OnClickedPassport ()
    {
        if ( !IsPassport () )
            return;
        MBUIStateManager.Instance.PushPopupChannelPass ( m_passportItem, nIndex, ( bool bought ) =>
        {
            if ( bought && m_owner != null )
                m_owner.UpdateChannelOpen ();
        } );
    }
}

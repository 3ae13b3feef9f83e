using System;
using UnityEngine;

/// <summary>
/// One row of the friend invite lists (pending requests, recommendations): profile, nickname,
/// level and a time text, with accept/cancel buttons whose callbacks the list wires, and a large
/// profile view that the list can close.
/// </summary>
public class InviteFriendElement : MonoBehaviour
{
    public UILabel m_lbNickname;
    public UILabel m_lbLevel;
    public UILabel m_lbTime;
    public GameObject m_objBigProfile;
    public UIButton OkBtn;
    public UIButton CancelBtn;

    public void SetData ( MBFriendInfo friendInfo, string strTime, Action onOpenBigProfile )
    {
        if ( m_lbNickname != null )
            m_lbNickname.text = friendInfo != null ? friendInfo.strNickname : string.Empty;
        if ( m_lbLevel != null )
            m_lbLevel.text = friendInfo != null ? friendInfo.nLevel.Val.ToString () : string.Empty;
        if ( m_lbTime != null )
            m_lbTime.text = strTime;
        CloseBigProfile ();
    }

    public void CloseBigProfile ()
    {
        if ( m_objBigProfile != null )
            m_objBigProfile.SetActive ( false );
    }
}

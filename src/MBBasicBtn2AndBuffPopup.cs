using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Two-button dialog that also shows a description (request slot 9) and the buffs of request slot
/// 8: entry i is the count of buff type MONEY_BONUS + i, as in the user's buff count list.
/// </summary>
public class MBBasicBtn2AndBuffPopup : MBBasicBtn2Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Basic_2Btn_Buff";

    private const int DATA_BUFF_LIST = 8;
    private const int DATA_DESCRIPTION = 9;

    public UILabel m_lDescription;
    public MBBuffCounter m_buffCounter;

    protected override void ApplyRequest ()
    {
        base.ApplyRequest ();
        SetLabel ( m_lDescription, DATA_DESCRIPTION );

        List<int> listBuff = m_msgRequest != null ? m_msgRequest.GetData<List<int>> ( DATA_BUFF_LIST, null ) : null;
        if ( listBuff == null || m_buffCounter == null )
            return;

        m_buffCounter.RemoveAll ();
        MB_BUFF_TYPE type = MB_BUFF_TYPE.MONEY_BONUS;
        for ( int i = 0; i < listBuff.Count; ++i )
        {
            if ( listBuff[i] > 0 )
                m_buffCounter.InsertBuff ( type, listBuff[i], false, false );
            type += 1;
        }
        m_buffCounter.resetPosAll ();
    }
}

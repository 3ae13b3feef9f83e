/*
 * Shows the one win or loss reason object that matches how the game ended. The enum's value is
 * used as the list index (eTimeOut 0, eTurnOut 1, eBankrupt 2, eMission 3), so both lists must be
 * filled in that order. Every object in the other list is hidden. If a list is shorter than the
 * index, nothing in it is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_ReasonOfEnd : MBInGamePopupUi
{
    public enum eReasonOfEnd
    {
        eTimeOut,
        eTurnOut,
        eBankrupt,
        eMission,
    }

    [Header("[Popup_ReasonOfEnd]")]
    public List<GameObject> m_listWinReason;
    public List<GameObject> m_listLoseReason;

    public void SetData(eReasonOfEnd type, bool win)
    {
        int nReasonIdx = (int)type;

        if (win)
        {
            for (int i = 0; i < m_listLoseReason.Count; i++)
            {
                m_listLoseReason[i].SetActive(false);
            }

            for (int i = 0; i < m_listWinReason.Count; i++)
            {
                m_listWinReason[i].SetActive(i == nReasonIdx);
            }
        }
        else
        {
            for (int i = 0; i < m_listLoseReason.Count; i++)
            {
                m_listLoseReason[i].SetActive(i == nReasonIdx);
            }

            for (int i = 0; i < m_listWinReason.Count; i++)
            {
                m_listWinReason[i].SetActive(false);
            }
        }
    }
}

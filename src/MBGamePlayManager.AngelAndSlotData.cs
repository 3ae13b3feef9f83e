/*
 * Holds per-game angel-help and slot-draw data: Angeldata gains a reset, and SlotData pairs its
 * card lists with result lists.
 */
using System.Collections.Generic;
using UnityEngine;


public partial class MBGamePlayManager
{
    #region VARIABLE

    public partial class Angeldata
    {
        /// <summary>
        /// Resets the angel-help flag, player references, counters and amounts to off, null, empty
        /// or zero.
        /// </summary>
        public void init()
        {
            this.m_bAngelHelp = false;
            this.m_angelPayer = null;
            this.m_angelHelper = null;
            this.m_nAngelReson = 0;
            this.m_nAngleHelpCnt = 0;
            this.m_strPayMoney = string.Empty;
            this.m_dAddMoney = 0;
            this.m_fAngleMultyValue = 0;
            this.m_dAngelPayMoney = 0;
        }
    }

    public class SlotData
    {
        /// <summary>
        /// No list is created here; each stays null until assigned.
        /// </summary>
        public List<int> m_cardIdArr;
        public List<int> m_cardGradeArr;
        public List<int> m_slotSelectArr;

        //Result
        public List<int> m_slotResultCardIdArr;
        public List<int> m_slotResultCardGradeArr;
    }

    #endregion
}

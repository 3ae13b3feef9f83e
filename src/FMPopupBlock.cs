/*
 * Runs the popup for reporting or blocking another player. SetInfo records the reporter and the
 * target, resets the input text and preselects the first report reason. The reason buttons call
 * OnclickedReportType, which highlights one reason through SetBtnBg and keeps it in m_eBtntype.
 * OnclickedReport sends the report with the current chat history over HTTP, then blocks the target
 * and closes. OnclickedBlockPlayer can also be used on its own to block without reporting.
 */
using UnityEngine;
using System.Collections.Generic;

public class FMPopupBlock : MBInGamePopupUi
{
    public enum FM_ReportBtnType
    {
        Null = -1,
        Abuse,
        Hack,
        Helper,
        Etc,
    }
    MBChessMan m_reportPlayer = null;
    MBChessMan m_criminalPlayer = null;
    
    public List<GameObject> m_listBtnBgOn;
    public List<UILabel> m_listLabelInfo;

    public GameObject m_objTextInputOn;
    public GameObject m_objTextInputOff;
    string strEtc = null;
    public UILabel m_labelInputText;
    public UIInput m_inputText;

    /// <summary>
    /// The selected report reason; it stays Null until SetBtnBg runs.
    /// </summary>
    FM_ReportBtnType m_eBtntype = FM_ReportBtnType.Null;
    /// <summary>
    /// Clears every highlight and label colour, then lights up the entry whose index equals the
    /// enum value: Abuse 0, Hack 1, Helper 2, Etc 3. Null matches no case and only clears. The
    /// lists must hold at least as many entries as the chosen index. The input area is shown for
    /// every choice.
    /// </summary>
    void SetBtnBg(FM_ReportBtnType eType)
    {
        m_eBtntype = eType;

        if (m_listBtnBgOn != null)
        {
            for (int i = 0; i < m_listBtnBgOn.Count; ++i)
            {
                if (m_listBtnBgOn[i] != null)
                {
                    m_listBtnBgOn[i].SetActive(false);
                }
            }
        }

        if (m_listLabelInfo != null)
        {
            for (int i = 0; i < m_listLabelInfo.Count; ++i)
            {
                if (m_listLabelInfo[i] != null)
                {
                    m_listLabelInfo[i].color = new Color(1f, 1f, 1f);
                }
            }
        }
        switch (m_eBtntype)
        {
            case FM_ReportBtnType.Abuse:
                m_listBtnBgOn[0].SetActive(true);
                // The selected label turns yellow (255,226,32); the others were just reset to
                // white.
                m_listLabelInfo[0].color = new Color(1f, 226f/255f, 32f/255f);
                break;
            case FM_ReportBtnType.Hack:
                m_listBtnBgOn[1].SetActive(true);
                m_listLabelInfo[1].color = new Color(1f, 226f / 255f, 32f / 255f);
                break;
            case FM_ReportBtnType.Helper:
                m_listBtnBgOn[2].SetActive(true);
                m_listLabelInfo[2].color = new Color(1f, 226f / 255f, 32f / 255f);
                break;
            case FM_ReportBtnType.Etc:
                m_listBtnBgOn[3].SetActive(true);
                m_listLabelInfo[3].color = new Color(1f, 226f / 255f, 32f / 255f);
                break;
        }
        
        m_objTextInputOn.SetActive(true);
    }

    /// <summary>
    /// Picks the reason from the button object's name, Btn1 to Btn4. Any other name falls back to
    /// Abuse.
    /// </summary>
    public void OnclickedReportType(GameObject obj)
    {
        switch (obj.name)
        {
            case "Btn1":
                {
                    SetBtnBg(FM_ReportBtnType.Abuse);
                }
                break;
            case "Btn2":
                {
                    SetBtnBg(FM_ReportBtnType.Hack);
                }
                break;
            case "Btn3":
                {
                    SetBtnBg(FM_ReportBtnType.Helper);
                }
                break;
            case "Btn4":
                {
                    SetBtnBg(FM_ReportBtnType.Etc);
                }
                break;
            default:
                {
                    SetBtnBg(FM_ReportBtnType.Abuse);
                }
                break;
        }
    }

    public void OnTextSubmit()
    {
        Debug.Log1("OnTextSubmit :" + m_inputText.value);
        // Newlines in the input are replaced with spaces, so the report text stays on one line.
        m_inputText.value = m_inputText.value.Replace("\n", " ");
    }

    public void OnTextChange()
    {
        Debug.Log1("OnText Change :" + m_inputText.value);
        m_inputText.value = m_inputText.value.Replace("\n", " ");
        // Copies the input into the display label, which replaces the placeholder text set in
        // SetInfo.
        m_labelInputText.text = m_inputText.value;
    }

    /// <summary>
    /// Must run before a report is sent, because it records both players; without it the report
    /// goes out with empty names and uid. It also resets the selection to Abuse and clears the
    /// input.
    /// </summary>
    public void SetInfo(MBChessMan _criminalPlayer)
    {
        List<MBChessMan> chessmanList = MBChessManManager.Instance().GetChessManList();

        SetBtnBg(FM_ReportBtnType.Abuse);
        m_reportPlayer = MBChessManManager.Instance().GetLocalUser();
        m_criminalPlayer = _criminalPlayer;
        m_inputText.value = string.Empty;
        m_labelInputText.text = MBText.ingame_report_input_text;

        Debug.Log1("m_criminalPlayer.str_Name : " + m_criminalPlayer.str_Name);
    }

    /// <summary>
    /// Null players leave their fields as empty strings instead of failing.
    /// </summary>
    public void OnclickedReport()
    {
        string reportUserName = string.Empty;
        string criminalUid = string.Empty;
        string criminalName = string.Empty;

        if (m_reportPlayer != null)
        {
            reportUserName = m_reportPlayer.str_Name;
        }
        if (m_criminalPlayer != null)
        {
            criminalUid = m_criminalPlayer.str_uid;
            criminalName = m_criminalPlayer.str_Name;
        }
        
        // The history is read before it is cleared, so the report carries the chat collected so
        // far and later reports start empty.
        string chatHistory = FMChatHistory.Instance().GetChatHistory();
        FMChatHistory.Instance().Clear();

        var str = m_inputText.value;
        str = str.Replace("\n", " ");

        // The request coroutine is started on the main frame's MonoBehaviour rather than on this
        // popup, and its result callback is null.
        MBGlobal.Instance().m_MainFrame.StartCoroutine(
            MBNetworkHTTP.Instance().RequestFuncChatReport(reportUserName, criminalUid, criminalName, chatHistory, m_eBtntype, str, null));

        
        // 신고 후 해당 유저 블럭 처리
        OnclickedBlockPlayer(true);
        // The confirmation names the reported player and closes on its own after 2.5 seconds.
        string okString = string.Format(MBText.ingame_report_complete, criminalName);
        MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose_Ingame(string.Empty, okString,true,2.5f);
    }

    /// <summary>
    /// Marks the target's user info as blocked and adds the uid to the ban list. The bReport flag
    /// records whether the block came from a report. The popup closes even when no target is set.
    /// </summary>
    public void OnclickedBlockPlayer(bool bReport = false)
    {
        if(m_criminalPlayer != null)
        {
            string uid = m_criminalPlayer.str_uid;
            m_criminalPlayer.obj_UserInfo.SetBlockPlayer(true);
            Singleton<FMChatBanData>.Instance.AddBanList(uid, bReport);
        }
        OnclickedClose();
    }

    public void OnclickedClose()
    {
        Debug.Log1("OnclickedClose : ");
        RemovePopup();
    }
}

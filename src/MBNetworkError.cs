/// <summary>
/// One queued network error (MBPopupManager.m_listNetworkError): the popup title and text, and
/// whether the error came from another player leaving the room.
/// </summary>
[System.Serializable]
public class MBNetworkError
{
	public string	m_strTitle;
	public string	m_strText;
	public bool		m_bOtherExit;

	public MBNetworkError()
	{
	}

	public MBNetworkError(string strTitle, string strText, bool bOtherExit)
	{
		m_strTitle = strTitle;
		m_strText = strText;
		m_bOtherExit = bOtherExit;
	}
}

using System;

/// <summary>
/// One message of a friend in the mailbox: index, sender uid, name and player id, text and send
/// time.
/// </summary>
public class MessageInfo
{
	public int m_idx;

	public string m_sendUid;

	public string m_senderName;

	public string m_playerID;

	public string m_message;

	public DateTime m_sendTime;

	public bool m_isReady;
}

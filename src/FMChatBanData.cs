using System.Collections.Generic;

/// <summary>
/// The players whose chat the player blocked in game, and whether he also reported them.
/// </summary>
public class FMChatBanData : Singleton<FMChatBanData>
{
	// uid -> reported
	private Dictionary<string, bool> m_dicBan = new Dictionary<string, bool>();

	public void AddBanList(string uid, bool bReport = false)
	{
		bool reported;
		if (m_dicBan.TryGetValue(uid, out reported))
		{
			bReport |= reported;
		}
		m_dicBan[uid] = bReport;
	}

	public void RemoveBanList(string uid)
	{
		m_dicBan.Remove(uid);
	}

	public bool IsBanPlayer(string uid)
	{
		return uid != null && m_dicBan.ContainsKey(uid);
	}

	public bool IsReportPlayer(string uid)
	{
		bool reported;
		return uid != null && m_dicBan.TryGetValue(uid, out reported) && reported;
	}
}

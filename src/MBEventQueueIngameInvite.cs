using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The game invitations that reach the player while he is in the menus (FuncInGameInviteCheck):
/// the invitations waiting, the inviter being shown with his popup, and the touch lock held while
/// an invitation is being handled.
/// </summary>
public static class MBEventQueueIngameInvite
{
	/// <summary>
	/// An invitation: who invites, and the room.
	/// </summary>
	private class InviteData
	{
		public string uid;

		public string nickname;

		public int room_index;

		public int channel;
	}

	private static Queue<InviteData> s_queueInvite = new Queue<InviteData>();

	public static string invitePlayerUID = string.Empty;

	public static MBBasicBtn2Popup invitePopup;

	public static bool bDisableTouchInviting;

	public static bool m_check_mission_achive;

	/// <summary>
	/// Queues the invitations of the reply ("invite_list": [{uid, nickname, room_index,
	/// channel}]); the first one waiting becomes the inviter shown.
	/// </summary>
	public static void SetData(JSONNode node)
	{
		JSONArray array = (node != null) ? node["invite_list"].AsArray : null;
		for (int i = 0; array != null && i < array.Count; i++)
		{
			InviteData data = new InviteData();
			data.uid = array[i]["uid"].Value;
			data.nickname = array[i]["nickname"].Value;
			data.room_index = array[i]["room_index"].AsInt;
			data.channel = array[i]["channel"].AsInt;
			if (!string.IsNullOrEmpty(data.uid))
			{
				s_queueInvite.Enqueue(data);
			}
		}
		if (string.IsNullOrEmpty(invitePlayerUID) && s_queueInvite.Count > 0)
		{
			invitePlayerUID = s_queueInvite.Peek().uid;
		}
	}

	public static void ClearData()
	{
		s_queueInvite.Clear();
	}

	/// <summary>
	/// Drops the waiting invitations and the inviter shown.
	/// </summary>
	public static void ClearInviteQueue()
	{
		s_queueInvite.Clear();
		invitePlayerUID = string.Empty;
	}

	/// <summary>
	/// Forgets the invitation popup and lifts the touch lock (on a scene change).
	/// </summary>
	public static void Reset2()
	{
		invitePopup = null;
		bDisableTouchInviting = false;
	}

	/// <summary>
	/// Turns the screen's touch on or off while an invitation is handled.
	/// </summary>
	public static void EnableTouchInInviting(bool bEnable)
	{
		bDisableTouchInviting = !bEnable;
		if (MBGlobal.Instance().m_MainFrame != null)
		{
			MBGlobal.Instance().m_MainFrame.EnableTouch(bEnable);
		}
	}

	public static bool IsOpenInvitePopup()
	{
		return invitePopup != null && invitePopup.gameObject.activeInHierarchy;
	}
}

using System.Collections.Generic;

/// <summary>
/// The game's Kakao action log (what the player did: cards and characters got, levelled, sold,
/// messages sent ...). The SDK has no log service here, so each entry is written to the log and
/// kept in SentLogs.
/// </summary>
public static class LogForKakao
{
	public enum eActionLog
	{
		character_get,
		character_sub,
		character_levelUp,
		character_sell,
		landmark_get,
		landmark_sub,
		landmark_levelUp,
		landmark_mix,
		landmark_upGrade,
		skill_get,
		mission_complet,
		message_send,
		round_autoTrun,
		sns_share_click,
		social_rankBoast,
		social_specialGift,
		social_ticketGift,
	}

	public class ActionLog
	{
		public eActionLog		eAction;
		public LogDataForKakao	data;
	}

	private const int MAX_KEPT_LOGS = 100;

	public static readonly List<ActionLog> SentLogs = new List<ActionLog>();

	public static void SendActionLog(eActionLog eAction, LogDataForKakao data)
	{
		if (data == null)
			data = new LogDataForKakao();

		if (SentLogs.Count >= MAX_KEPT_LOGS)
			SentLogs.RemoveAt(0);
		SentLogs.Add(new ActionLog { eAction = eAction, data = data });

		Debug.Log(string.Format("### Kakao action log {0}: {1}", eAction, data));
	}
}

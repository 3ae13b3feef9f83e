using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The events the main menu plays when it opens (the login's attendance, notices and ranking
/// result on the first visit, achievements reached, cards won in packs and mails, the mail issue
/// after a game), and the hand-over to the main menu's start flow: when the queue has played,
/// Scene010MainMenu.isMainNoticeFlow is set and its OnStart goes on.
/// </summary>
public static class MBEventQueue
{
	// Set when the main menu is entered from the title (first queue of the session).
	public static bool enableEventQueue_mainMenuFirst;

	// Set after a game: the mail count is refreshed when the main menu queue runs.
	public static bool applyMailIssue;

	// True while the main menu queue is playing.
	public static bool isPlayMenuEventQueue;

	// The character in use before the last character update (compared by the level-up events).
	public static MBInfoCharacterData usingCharacterBefore = new MBInfoCharacterData();

	private static List<MBInfoCard> s_listBuildingPackResult = new List<MBInfoCard>();
	private static List<MBInfoCharacterData> s_listCharacterPackResult = new List<MBInfoCharacterData>();

	public static void RecordBuildingPackResult(List<MBInfoCard> listCard)
	{
		if (listCard != null)
			s_listBuildingPackResult.AddRange(listCard);
	}

	public static void RecordCharacterPackResult(List<MBInfoCharacterData> listChar)
	{
		if (listChar != null)
			s_listCharacterPackResult.AddRange(listChar);
	}

	// Drops a pending app-review event (after a login switch). The queue holds none in this
	// build, so there is nothing to drop.
	public static void ClearAppReview()
	{
	}

	// Drops the events recorded during a game.
	public static void ResetInGameEventQueue()
	{
		s_listBuildingPackResult.Clear();
		s_listCharacterPackResult.Clear();
	}

	/// <summary>
	/// Called every frame by the main frame. Events are played when a scene asks for them, so
	/// nothing waits here between frames.
	/// </summary>
	public static void UpdateEventQueue()
	{
	}

	/// <summary>
	/// Plays the main menu's queue: the login's popups (first visit), the achievements reached, the
	/// mail issue (when asked), the recorded card results, then lets the main menu's start flow continue.
	/// </summary>
	public static IEnumerator EventQueueSceneMainMenu(MonoBehaviour runner, bool bApplyMailIssue = false)
	{
		isPlayMenuEventQueue = true;

		if (enableEventQueue_mainMenuFirst)
		{
			// The first queue after login also plays what the login and version replies gave.
			enableEventQueue_mainMenuFirst = false;
			yield return runner.StartCoroutine(PlayLoginEvents());
		}

		// The achievements that the replies' tickers reached, one popup each.
		List<int> listAchievement = MBUserInfo.Instance.AchievementOnPopup;
		if (listAchievement.Count > 0)
		{
			yield return runner.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncAchieveList());
			foreach (int id in listAchievement.ToArray())
			{
				MBInfoAchievement achievement = MBUserInfo.Instance.listAchievement.Find(a => a.m_dataId == id);
				yield return MBPopupLayer.WaitForClose(MBUIStateManager.Instance.PushPopupAchievement(achievement != null ? achievement.GetMissionData() : MBMissionData.GetData(id, null), null));
			}
			listAchievement.Clear();
		}

		if (bApplyMailIssue)
		{
			applyMailIssue = false;
			yield return runner.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncTotalMailCount());
		}

		yield return runner.StartCoroutine(PlayCardEventAnimation(runner));

		isPlayMenuEventQueue = false;

		Scene010MainMenu scene = MBUtil.GetScene010MainMenu();
		if (scene != null)
			scene.isMainNoticeFlow = true;
	}

	/// <summary>
	/// The popups of the login: today's attendance (once a session), the image notices of the
	/// version check that show at the main menu, have not expired and have not met their show rule (each shown is
	/// recorded in the notice log), last week's ranking result.
	/// Each waits until the player has closed it.
	/// </summary>
	private static IEnumerator PlayLoginEvents()
	{
		MBUserInfo info = MBUserInfo.Instance;
		if (!info.dailyBonusChecked && info.iAttendDay > 0)
		{
			info.dailyBonusChecked = true;
			yield return MBPopupLayer.WaitForClose(MBUIStateManager.Instance.PushPopupDailyBonusPopup(info.iAttendSet, info.iAttendDay, true));
		}

		foreach (MBNoticeInfo notice in MBGlobal.Instance().mListNoticeInfo.ToArray())
		{
			if ((notice.showScene == MB_SCENE_SERVER.NULL || notice.showScene == MB_SCENE_SERVER._010_MAIN_MENU) && (notice.timelimit <= 0 || notice.timelimit > MBUtil.UnixTimeNow()) && MBGlobal.Instance().AddNoticeLog(notice))
				yield return MBPopupLayer.WaitForClose(MBUIStateManager.Instance.PushPopupImageNotice(notice));
		}

		if (MBWeeklyRankingResult.s_friendResult != null || MBWeeklyRankingResult.s_worldResult != null)
			yield return MBPopupLayer.WaitForClose(MBUIStateManager.Instance.PushWeeklyRankingResultPopup());
	}

	/// <summary>
	/// Receives every target mail in one request and records the cards it gave, for the card
	/// events that follow.
	/// </summary>
	public static IEnumerator PlayRecieveAllMail(MonoBehaviour runner, MBNetworkHTTP.MailResponse response, List<MBMailInfo> listMail, FM_MailType eMailType)
	{
		Container<List<MBInfoCard>> bdCards = new Container<List<MBInfoCard>>(new List<MBInfoCard>());
		Container<List<MBInfoCharacterData>> chaCards = new Container<List<MBInfoCharacterData>>(new List<MBInfoCharacterData>());
		Container<List<FMNationSkillServerData>> skills = new Container<List<FMNationSkillServerData>>(new List<FMNationSkillServerData>());

		// Only the mails that "receive all" takes (money and the like); a copy, since the reply
		// removes the received ones from the mailbox's lists.
		listMail = listMail.FindAll(mail => mail.reward != null && MBRewardInfo.CanRecieveAll(mail.reward.itemType));
		yield return runner.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncMailReward(listMail, bdCards, chaCards, skills, true, response, eMailType));

		if (response.isSuccess())
		{
			RecordBuildingPackResult(bdCards.contents);
			RecordCharacterPackResult(chaCards.contents);
		}
	}

	/// <summary>
	/// Plays the recorded "new card" events: each recorded card is shown once (its new tag stays
	/// for the inventory), then the record is cleared.
	/// </summary>
	public static IEnumerator PlayCardEventAnimation(MonoBehaviour runner)
	{
		for (int i = 0; i < s_listBuildingPackResult.Count; ++i)
		{
			if (s_listBuildingPackResult[i] != null)
				s_listBuildingPackResult[i].isNewTag = true;
		}

		for (int i = 0; i < s_listCharacterPackResult.Count; ++i)
		{
			if (s_listCharacterPackResult[i] != null)
				s_listCharacterPackResult[i].isNewTag = true;
		}

		s_listBuildingPackResult.Clear();
		s_listCharacterPackResult.Clear();

		if (MBGlobal.Instance().m_objBottomMenuUi != null)
			MBGlobal.Instance().m_objBottomMenuUi.SetNewTag();

		yield return null;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ticker that announces completed missions: the missions waiting to be announced and the one
/// shown, announced one after another while the ticker is on (in game, while the game-end ticker
/// is on), and the "go to achievements" notices of the main menu and the wait room.
/// </summary>
public class MBMissionTickerManager : Singleton<MBMissionTickerManager>
{
	/// <summary>
	/// A mission to announce.
	/// </summary>
	public class TickerData
	{
		public MissionType eType;

		public int nDataId;

		public bool bGoAchievement;
	}

	// Seconds each announcement stays.
	private const float SHOW_TIME = 3f;

	public static bool s_ShowGoAchievement_MainMenu;

	public static bool s_ShowGoAchievement_Waitroom;

	public static bool s_ShowGoAchievementPopup_MainMenu;

	public bool isTickerOn = true;

	public bool isTickerInGameEndOn;

	public TickerData m_current;

	private List<TickerData> m_listTicker = new List<TickerData>();

	private List<TickerData> m_listTickerInGameEnd = new List<TickerData>();

	private float m_fShowTime;

	/// <summary>
	/// Queues a mission unless it is already waiting; true when it was queued. In game it waits
	/// for the game-end ticker.
	/// </summary>
	public static bool AddTicker(MissionType eType, int nDataId, bool bGoAchievement = false)
	{
		MBMissionTickerManager manager = Instance;
		bool inGame = MBSceneManager.Instance() != null && MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME;
		List<TickerData> list = inGame ? manager.m_listTickerInGameEnd : manager.m_listTicker;
		if (list.Exists((TickerData data) => data.eType == eType && data.nDataId == nDataId))
		{
			return false;
		}
		TickerData ticker = new TickerData();
		ticker.eType = eType;
		ticker.nDataId = nDataId;
		ticker.bGoAchievement = bGoAchievement;
		list.Add(ticker);
		return true;
	}

	public void RemoveAll()
	{
		m_listTicker.Clear();
		m_current = null;
	}

	public void RemoveAll_InGameEnd()
	{
		m_listTickerInGameEnd.Clear();
	}

	/// <summary>
	/// Shows the "go to achievements" notice once: the flags that asked for it are cleared.
	/// </summary>
	public void ShowGoAchievement()
	{
		s_ShowGoAchievement_MainMenu = false;
		s_ShowGoAchievement_Waitroom = false;
		gameObject.SetActive(true);
	}

	private void Update()
	{
		if (m_current != null)
		{
			m_fShowTime -= Time.deltaTime;
			if (m_fShowTime > 0f)
			{
				return;
			}
			m_current = null;
		}
		List<TickerData> list = null;
		if (isTickerInGameEndOn && m_listTickerInGameEnd.Count > 0)
		{
			list = m_listTickerInGameEnd;
		}
		else if (isTickerOn && m_listTicker.Count > 0)
		{
			list = m_listTicker;
		}
		if (list == null)
		{
			return;
		}
		m_current = list[0];
		list.RemoveAt(0);
		m_fShowTime = SHOW_TIME;
	}
}

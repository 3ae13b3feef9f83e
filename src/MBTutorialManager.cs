using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which tutorial runs now (in-game, result, menu, channel; the practice game's connect state)
/// and starting it: ProcessCurrentTutorial sets up the in-game tutorial's scripted game against
/// the device AI, with no server.
/// </summary>
public class MBTutorialManager
{
	static MBTutorialManager _instance;
	public static MBTutorialManager Instance()
	{
		if (_instance == null) _instance = new MBTutorialManager();
		return _instance;
	}

	TutorialType m_eState = TutorialType.NULL;
	PRATICE_CONNECT m_ePracticeConnect = PRATICE_CONNECT.NULL;

	/// <summary>The tutorial deck: building cards by id.</summary>
	public Dictionary<int, MBInfoCard> m_dicTutorialCard = new Dictionary<int, MBInfoCard>();

	public bool IsIngameTutorial { get { return m_eState == TutorialType.INGAME; } }
	public bool IsResultTutorial { get { return m_eState == TutorialType.RESULT_TUTORIAL; } }
	public bool IsMenuTutorial { get { return m_eState == TutorialType.MENU_TUTORIAL; } }
	public bool IsChannelTutorial { get { return m_eState == TutorialType.CHANNEL_TUTORIAL; } }
	public bool IsPraticeTutorial { get { return m_ePracticeConnect != PRATICE_CONNECT.NULL; } }

	/// <summary>Sets the running tutorial; the in-game tutorial's end is kept and its reward asked for (the server gives it once).</summary>
	public void SetTutorialState(TutorialType eState)
	{
		bool bIngameEnd = eState == TutorialType.END && (m_eState == TutorialType.INGAME || m_eState == TutorialType.RESULT_TUTORIAL);
		m_eState = eState;
		if (!bIngameEnd) return;
		PlayerPrefs.SetInt("InGameTutorialEnd", 1);
		PlayerPrefs.Save();
		if (MBGlobal.Instance().m_MainFrame != null)
			MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncInGameTutorialReward());
	}
	public void SetPracticeConnectState(PRATICE_CONNECT eState) { m_ePracticeConnect = eState; }

	/// <summary>Starts the tutorial that is set: the in-game one sets up its local game and loads the game scene.</summary>
	public void ProcessCurrentTutorial()
	{
		switch (m_eState)
		{
			case TutorialType.INGAME:
				MBGamePlayManager.Instance().InitTutorialData(false);
				// The tutorial's seats (the player and the device AI) are the game's pieces.
				MBGamePlayManager.Instance().n_ChessManNumber = MBGamePlayManager.Instance().m_nNetworkPlayerNumber;
				// The opening fades in, then the script starts.
				MBGamePlayManager.Instance().onFadeInFinished = () => MBGamePlayManager.Instance().SetNextTutorialIndex();
				break;
		}
	}

	public void StartMenuTutorial() { m_eState = TutorialType.MENU_TUTORIAL; }

	public void ResetState()
	{
		m_eState = TutorialType.NULL;
		m_ePracticeConnect = PRATICE_CONNECT.NULL;
	}
}

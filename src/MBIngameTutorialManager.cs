using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game tutorial's presentation (the Game_Tutorial_InGame_new prefab): the title balloon,
/// the focus, the explanations, and the event tutorials that are shown once each (their done
/// flags are kept in PlayerPrefs; ResetInegameEventTutorial clears them).
/// </summary>
public class MBIngameTutorialManager : MonoBehaviour
{
	const string EVENT_TUTO_KEY = "IngameEventTutorial_";

	public UILabel m_objRemainTurn;
	public GameObject m_obj_TargetFocus;
	public GameObject m_obj_CardBuilding;
	public bool bGameEnd;
	public string m_strTitle = string.Empty;
	public Vector2 m_vFocusPos;
	public Vector2 m_vFocusScale;
	public bool m_bExplainVisible;
	readonly HashSet<EVENT_TUTORIAL_TYPE> m_setEventDone = new HashSet<EVENT_TUTORIAL_TYPE>();

	void Awake()
	{
		MBGamePlayManager.Instance().m_objTutorialManager = this;
		LoadEventTutorialData();
	}

	void OnDestroy()
	{
		if (MBGamePlayManager.Instance().m_objTutorialManager == this) MBGamePlayManager.Instance().m_objTutorialManager = null;
	}

	/// <summary>Forgets which event tutorials were shown, so they show again.</summary>
	public static void ResetInegameEventTutorial()
	{
		foreach (EVENT_TUTORIAL_TYPE e in Enum.GetValues(typeof(EVENT_TUTORIAL_TYPE))) PlayerPrefs.DeleteKey(EVENT_TUTO_KEY + (int)e);
		PlayerPrefs.Save();
	}

	public void LoadEventTutorialData()
	{
		m_setEventDone.Clear();
		foreach (EVENT_TUTORIAL_TYPE e in Enum.GetValues(typeof(EVENT_TUTORIAL_TYPE)))
			if (PlayerPrefs.GetInt(EVENT_TUTO_KEY + (int)e, 0) == 1) m_setEventDone.Add(e);
	}

	/// <summary>Whether this event tutorial is still to be shown.</summary>
	public bool CheckEventTutorial(EVENT_TUTORIAL_TYPE eType) { return !m_setEventDone.Contains(eType); }

	/// <summary>Whether this event tutorial was already shown.</summary>
	public bool CheckEventTutorialEnd(EVENT_TUTORIAL_TYPE eType) { return m_setEventDone.Contains(eType); }

	/// <summary>Shows the event tutorial's text, marks it shown, then goes on.</summary>
	public void ShowEventTutorialText(EVENT_TUTORIAL_TYPE eType, Action onEnd = null, bool bBlock = false)
	{
		m_setEventDone.Add(eType);
		PlayerPrefs.SetInt(EVENT_TUTO_KEY + (int)eType, 1);
		PlayerPrefs.Save();
		if (onEnd != null) onEnd();
	}

	/// <summary>Shows the opening balloon; it closes by itself and the script goes on.</summary>
	public void ShowTitleBalloon(string strText)
	{
		m_strTitle = strText;
		MBGlobal.Instance().DelayFunc(2f, () => { m_strTitle = string.Empty; MBGamePlayManager.Instance().SetNextTutorialIndex(); });
	}

	/// <summary>A tap on the explanation: it closes and the script goes on.</summary>
	public void OnClickedNext()
	{
		if (!m_bExplainVisible) return;
		m_bExplainVisible = false;
		MBGamePlayManager.Instance().SetNextTutorialIndex();
	}
	public void SetFocus(Vector2 vPos, Vector2 vScale) { m_vFocusPos = vPos; m_vFocusScale = vScale; if (m_obj_TargetFocus != null) m_obj_TargetFocus.SetActive(true); }
	public void SetFocusData() { }
	public void FocusOff() { if (m_obj_TargetFocus != null) m_obj_TargetFocus.SetActive(false); }
	public void ShowExplainOjbect(bool bShow) { m_bExplainVisible = bShow; }
	public void CheckMiniBalloon() { }
	public void ShowFinger(Vector2 vPos, bool bShow) { }
}

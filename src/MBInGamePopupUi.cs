using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the in-game popups: its type and land, its root, buttons and elements, and the open
/// and close steps MBPopupManager runs (PopupStart, CloseStart, Remove).
/// </summary>
public class MBInGamePopupUi : UIPopupBase
{
	public GameObject m_objRoot;
	public MB_POPUP_TYPE m_eType;
	public MB_POPUP_SUB_TYPE m_eSubType;
	public MB_POPUP_MAKE_TYPE m_eMakeType;
	public List<MBPopupButton> m_listButton = new List<MBPopupButton>();
	public List<MBPopupElement> m_listElement = new List<MBPopupElement>();
	public int m_nLandId = -1;
	public bool m_bFinished;
	public bool m_blnFromPrefab;
	public bool bOnClickCloseBtn;

	protected override void Start() { }

	public void Init()
	{
		m_bFinished = false;
		bOnClickCloseBtn = false;
		if (m_objRoot == null) m_objRoot = gameObject;
	}

	/// <summary>Sets the popup's type and land; bBtnUse enables its buttons.</summary>
	public void PopupSetting(MB_POPUP_TYPE eType, int nLandId, bool bBtnUse, bool bShow)
	{
		m_eType = eType;
		m_nLandId = nLandId;
		for (int i = 0; i < m_listButton.Count; i++) m_listButton[i].EnableButtonColor(bBtnUse);
		if (bShow) Enable(true);
	}

	public void Enable(bool bEnable) { gameObject.SetActive(bEnable); }

	/// <summary>Whether element nIndex is of this kind (a label for TEXT, a sprite for SPRITE ...).</summary>
	public bool IsElementType(MB_POPUP_ELEMENT_TYPE eType, int nIndex)
	{
		if (nIndex < 0 || nIndex >= m_listElement.Count || m_listElement[nIndex].m_GameObj == null) return false;
		GameObject obj = m_listElement[nIndex].m_GameObj;
		switch (eType)
		{
			case MB_POPUP_ELEMENT_TYPE.TEXT: return obj.GetComponent<UILabel>() != null;
			case MB_POPUP_ELEMENT_TYPE.SPRITE: return obj.GetComponent<UISprite>() != null;
			case MB_POPUP_ELEMENT_TYPE.TEXTURE: return obj.GetComponent<UITexture>() != null;
		}
		return false;
	}

	/// <summary>Primes auto-play with this popup's default choice for the local player.</summary>
	public void NoOwnerBtn(MB_AUTOPLAYTYPE eType)
	{
		MBChessMan local = MBChessManManager.Instance().GetLocalUser();
		if (local != null && MBGamePlayManager.Instance().IsMyTurn())
		{
			MBAutoPlay.Instance().SetAutoData(eType, local, true);
			MBAutoPlay.Instance().SetStep(0);
		}
	}

	/// <summary>Types that open at full size without the opening animation.</summary>
	public bool isStartAniSkipType(MB_POPUP_TYPE eType)
	{
		return MBPopupManager.Instance().ISCloseSkipEtype(eType);
	}

	public void PopupStart()
	{
		if (m_objRoot != null) m_objRoot.transform.localScale = Vector3.one;
		m_bFinished = false;
	}

	/// <summary>Closes the popup (the close animation ends at once here).</summary>
	public virtual void CloseStart()
	{
		if (m_objRoot != null) m_objRoot.transform.localScale = Vector3.zero;
		RemovePopup();
	}

	public void CloseAniSkip() { CloseStart(); }

	public void CloseStartWithDelay(float fDelay) { MBGlobal.Instance().DelayFunc(fDelay, CloseStart); }

	/// <summary>Marks the popup closed and hides it; it stays in the manager's list for reuse.</summary>
	public void RemovePopup()
	{
		m_bFinished = true;
		gameObject.SetActive(false);
	}

	public void Remove() { RemovePopup(); }

	public void ShowTutorialBalloon(bool bShow, int nIndex) { }

	// The flag is 0 when the buttons are in use and 2 when they are not.
	public void SetGoldKeyPopupBtn(int nFlag) { SetButtonsByFlag(nFlag); }
	public void TravelBtnSetting(int nFlag) { SetButtonsByFlag(nFlag); }
	public void StartBtnSetting(int nFlag) { SetButtonsByFlag(nFlag); }
	public void SpeedBtnSetting(int nFlag) { SetButtonsByFlag(nFlag); }
	public void SPMissionBtnSetting(int nFlag) { SetButtonsByFlag(nFlag); }

	void SetButtonsByFlag(int nFlag)
	{
		for (int i = 0; i < m_listButton.Count; i++) m_listButton[i].EnableButtonColorForce(nFlag == 0);
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A card slot of the deck and collection screens: the card it holds (by inventory id), its
/// state, its nation-match and level-up marks, its sub-frame look, and the building parts count.
/// </summary>
public class MBCardFrame : MonoBehaviour
{
	/// <summary>The building parts counter on the frame.</summary>
	public class FrameBuilding : MonoBehaviour
	{
		public GameObject objParts;
		public int m_nPartsCount;
		public int m_nPartsMaxCount;

		public void SetPartsCount(int nCount, int nMax) { m_nPartsCount = nCount; m_nPartsMaxCount = nMax; }
	}

	public long id = -1;
	public MBInfoCard currentCard;
	public GameObject objCard;
	public GameObject obj_bdCardFrame;
	public GameObject layerMainSelection;
	public FrameBuilding cardFrameBuilding;
	public CARDFRAME_STATE m_eState;
	public EventDelegate m_onClick;
	public MBInfoCharacterData m_character;
	public bool m_bSubFrame;
	public bool m_bNationMatched;
	public bool m_bShowMatchedNation;
	public bool m_bLVUPTag;
	public bool m_bUnTouchable;
	public bool m_bShowLevelUp = true;
	public bool m_bShowGradeUp = true;
	public bool m_bShowPowerUp = true;
	public MB_DECK_SORT_TYPE m_eSortType;

	/// <summary>Puts the card in the frame (null empties it).</summary>
	public void SetCard(MBInfoCard card, bool bShowPrice = false, bool bSelect = false, EventDelegate onClick = null, bool bFriend = false, MB_DECK_SORT_TYPE eSort = default(MB_DECK_SORT_TYPE))
	{
		currentCard = card;
		m_onClick = onClick;
		m_eSortType = eSort;
		if (objCard != null) objCard.SetActive(card != null);
	}

	public void SetCard(MBInfoCard card, EventDelegate onClick) { SetCard(card, false, false, onClick); }

	public void SetCardCharacter3D(MBInfoCharacterData character) { m_character = character; }
	public void SetState(CARDFRAME_STATE eState) { m_eState = eState; }
	public void SetSubFrame(bool bSub) { m_bSubFrame = bSub; }
	public void SetNationMatched(bool bMatched) { m_bNationMatched = bMatched; }
	public void ShowLayerMatchedNation(bool bShow) { m_bShowMatchedNation = bShow; }
	public void SetLVUPTag(bool bTag) { m_bLVUPTag = bTag; }
	public void SetUnTouchable(bool bUnTouchable) { m_bUnTouchable = bUnTouchable; }
	public void HideLevelUpButton() { m_bShowLevelUp = false; }
	public void HideGradeUpButton() { m_bShowGradeUp = false; }
	public void HidePowerUpButton() { m_bShowPowerUp = false; }
	public void TweenScaleNationImage() { }
}

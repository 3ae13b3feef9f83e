/*
 * Shows one nation's building deck: the nation name and image, the player's current character when
 * it belongs to this nation, and a row of card frames. Frames are filled from the user's card
 * list, using each card's deck-nation code and slot index. UpdateCard and UpdateSlots are two
 * refresh paths. UpdateSlot also rebinds each frame's remove button to OnClickedCardRemove.
 * Removing a card clears its deck assignment, notifies MBUIBuildingCardDeck and plays a tween
 * while touch is blocked.
 */
using UnityEngine;
using System;

public class MBUIBuildingDeck : MonoBehaviour {
	public UILabel nationName;
	public UILabel selectedNationName;
	public UISprite nationImage;
	public MBUILandCharacter characterInfo;
	public MBCardFrame[] buildingSlots;
	public MBUIBuildingDeckCard[] buildingCardSlots;
	public MBUISelector checkSelector;
	public Transform pivotTransform;
	[HideInInspector] public MBUINationDeck nationDeck;

	[SerializeField]
	int nationCode;
	bool selected;

	/// <summary>
	/// The setter refreshes the cards only when the code actually changes, so assigning the same
	/// value does no work.
	/// </summary>
	public int NationCode {
		get { return nationCode; }
		set { 
			if(nationCode != value) {
				nationCode = value;
				UpdateCard();
			}
		}
	}

	/// <summary>
	/// Returns false when the nation code has no nation data.
	/// </summary>
	public bool isMatchedCharacterNation {
		get {
			MBNationData data = MBNationData.GetNationData(NationCode);
			if(data != null) {
				return data.m_eNation == MBUserInfo.Instance.usingCharacter.m_eNation;
			}
			return false;
		}
	}

	/// <summary>
	/// True only when every frame holds a card marked as matched, so one empty frame makes it
	/// false. A deck with zero frames counts as all matched.
	/// </summary>
	public virtual bool isAllMatchedNation {
		get {
			int matchedCount = 0;
			for(int i=0 ; i<buildingSlots.Length ; i++) {
				if(buildingSlots[i].currentCard != null && buildingSlots[i].currentCard.isMatchedNation == true) {
					matchedCount++;
				}
			}
			if(matchedCount == buildingSlots.Length) {
				return true;
			}
			return false;
		}
	} 

	/// <summary>
	/// If no character view was assigned, it is looked up among the parent's children. It starts
	/// hidden until UpdateCard decides whether to show it.
	/// </summary>
	void Awake() {
		if(!characterInfo && transform.parent) {
			characterInfo = transform.parent.GetComponentInChildren<MBUILandCharacter>();
		}
		if(characterInfo != null) {
			characterInfo.gameObject.SetActive(false);
		}
		UpdateCard();
	}

	/// <summary>
	/// With no nation data, the labels get an empty string, the image gets a null sprite name and
	/// the character is hidden.
	/// </summary>
	public virtual void UpdateCard(bool reset = false) {

		MBNationData data = MBNationData.GetNationData(NationCode);
		if(nationName) {
			nationName.text = (data != null)? data.m_strName : string.Empty;
		}
		if(selectedNationName) {
			selectedNationName.text = (data != null)? data.m_strName : string.Empty;
		}
		if(nationImage) {
			nationImage.spriteName = (data != null)? data.GetSpriteName() : null;
		}

		if(characterInfo != null) {
			if(data != null && data.m_eNation == MBUserInfo.Instance.usingCharacter.m_eNation) {
				characterInfo.SetCharacterData(MBUserInfo.Instance.usingCharacter.GetCharacterData());
				characterInfo.gameObject.SetActive(true);
			} else {
				characterInfo.SetCharacterData(null);
				characterInfo.gameObject.SetActive(false);
			}
		}
		
		// A reset empties every frame and every card info slot without reading the user's cards.
		if(reset == true) {
			for(int i=0 ; i<buildingSlots.Length ; i++) {
				buildingSlots[i].SetCard(null);
				buildingSlots[i].SetSubFrame(true);
			}
			foreach(MBUIBuildingDeckCard card in buildingCardSlots) {
				card.UpdateInfo(null);
			}
		} else {
			// Every frame is first marked as an empty sub-frame and every info slot is cleared.
			// The loops below then fill only the positions that have a card.
			for(int i=0 ; i<buildingSlots.Length ; i++) {
				buildingSlots[i].SetSubFrame(true);
			}
			foreach(MBUIBuildingDeckCard card in buildingCardSlots) {
				card.UpdateInfo(null);
			}

			// Both passes below share this counter. Cards placed in the first pass count toward
			// the cap for the second, so once the first pass reaches
			// CARD_DECK_INVEN_COUNT_OF_LAND, no card info is filled.
			int count = 0;
			// A card's slot index decides where it goes in the deck, not its order in the list.
			// Cards are matched only when nation data exists, as in the lines above.
			for(int i=0 ; i<MBUserInfo.Instance.listCard.Count && count < MBConst.CARD_DECK_INVEN_COUNT_OF_LAND ; i++) {
				if(data != null && (int)data.m_eNation == MBUserInfo.Instance.listCard[i].m_deckNation) {
					int slotIndex = MBUserInfo.Instance.listCard[i].m_deckNationSlotIndex;
					// This check accepts an index equal to the constant, so the array-length check
					// below is what keeps each access in bounds.
					if(0 <= slotIndex && slotIndex <= MBConst.CARD_DECK_INVEN_COUNT_OF_LAND) {
						if(slotIndex < buildingSlots.Length) {
							// Each filled frame gets a click handler that passes the frame's own
							// GameObject to OnClickedCardRemove.
							EventDelegate eventDelegate = new EventDelegate(this, "OnClickedCardRemove");
							EventDelegate.Parameter parameter = new EventDelegate.Parameter();
							parameter.obj = buildingSlots[slotIndex].gameObject;
							parameter.expectedType = typeof(GameObject);
							eventDelegate.parameters[0] = parameter;
							buildingSlots[slotIndex].SetCard(MBUserInfo.Instance.listCard[i], eventDelegate);
							buildingSlots[slotIndex].SetNationMatched(MBUserInfo.Instance.listCard[i].isMatchedNation);
							buildingSlots[slotIndex].SetSubFrame(false);
							buildingSlots[slotIndex].id = MBUserInfo.Instance.listCard[i].m_i64InvenId;
							count++;
						}
					}
				}
			}

			for(int i=0 ; i<MBUserInfo.Instance.listCard.Count && count < MBConst.CARD_DECK_INVEN_COUNT_OF_LAND ; i++) {
				if(data != null && (int)data.m_eNation == MBUserInfo.Instance.listCard[i].m_deckNation) {
					int slotIndex = MBUserInfo.Instance.listCard[i].m_deckNationSlotIndex;
					if(0 <= slotIndex && slotIndex <= MBConst.CARD_DECK_INVEN_COUNT_OF_LAND) {
						if(slotIndex < buildingCardSlots.Length) {
							buildingCardSlots[slotIndex].UpdateInfo(MBUserInfo.Instance.listCard[i]);
							count++;
						}
					}
				}
			}

			// Afterwards, frames holding a card from another nation are cleared, and empty frames
			// are set to null again.
			for(int i=0 ; i<buildingSlots.Length ; i++) {
				if(buildingSlots[i].currentCard != null) {
					if(buildingSlots[i].currentCard.m_deckNation != NationCode) {
						buildingSlots[i].SetCard(null);
					}
				} else if(buildingSlots[i].currentCard == null) {
					buildingSlots[i].SetCard(null);
				}
			}
		}

		bool isSetTutorialSpotEnable = true;
		for(int i=0 ; i<buildingSlots.Length ; i++) {
			if(buildingSlots[i].currentCard != null) {
				if(buildingSlots[i].currentCard.isMatchedNation == false) {
					isSetTutorialSpotEnable = false;
					break;
				}
			}
		}
	}

	/// <summary>
	/// The early return for an unchanged value keeps the ±1000 depth offset from piling up over
	/// repeated calls.
	/// </summary>
	public void Select(bool value) {
		if(selected == value) {
			return;
		}
		selected = value;
		if(checkSelector != null) {
			if(value == true) {
				checkSelector.SetActiveUI(1);
				MBNGUIUtil.SetWidgetDepthOffset(transform, 1000);
			} else {
				checkSelector.SetActiveUI(0);
				MBNGUIUtil.SetWidgetDepthOffset(transform, -1000);
			}
		}
		if(buildingCardSlots != null) {
			foreach(MBUIBuildingDeckCard card in buildingCardSlots) {
				card.Select(value);
			}
		}
	}
	
	/// <summary>
	/// Sets only the card and its match flag. Unlike UpdateSlot, it does not touch the sub-frame
	/// state, id or remove button.
	/// </summary>
	public virtual void UpdateCardSlot(int slotIndex, MBInfoCard infoCard) {
		if(0 <= slotIndex && slotIndex <= MBConst.CARD_DECK_INVEN_COUNT_OF_LAND) {
			buildingSlots[slotIndex].SetCard(infoCard);
			buildingSlots[slotIndex].SetNationMatched(infoCard.isMatchedNation);
		}
	}
	
	public void OnClickedCardDeck() {
		if(nationDeck != null) {
			nationDeck.OpenBuildingCardDeck(nationCode);
		}
	}

	/// <summary>
	/// When the popup finishes, the level-up and skill-up handlers ask the nation deck to refresh
	/// its land cards.
	/// </summary>
	public void OnClickedLevelUp() {
		Action onBuildingLevelUp = () => {
			if(nationDeck != null) {
				nationDeck.UpdateLandCard();
			}
		};
		StartCoroutine(MBUtilBuilding.OpenBuildingPowerUp(this, (MB_NATION)nationCode, onBuildingLevelUp, MBBuildingCardPowerUpPopup.BUILDINGTAB_TYPE.LEVEL_AND_GRADEUP));
	}

	public void OnClickedSkillUp() {
		Action onBuildingSkillUp =  () => {
			if(nationDeck != null) {
				nationDeck.UpdateLandCard();
			}
		};
		StartCoroutine(MBUtilBuilding.OpenBuildingPowerUp(this,(MB_NATION)nationCode, onBuildingSkillUp, MBBuildingCardPowerUpPopup.BUILDINGTAB_TYPE.SKILL));
	}
	
	/// <summary>
	/// Removal only goes ahead if the inventory has room for one building card. Otherwise
	/// CheckInven stops it.
	/// </summary>
	public void OnClickedCardRemove(GameObject objClicked) {
		if(MBUtil.CheckInven(MB_SHOP_TYPE_ITEM.BUILDING_CARD, 1, true, null) == false) {
			return;
		}
		MBCardFrame frame = objClicked.GetComponent<MBCardFrame>();
		MBInfoCard infoCard = MBUserInfo.Instance.GetCardInfoByInvenId(frame.id);
		if(infoCard == null) {
			return;
		}
		// The old nation is saved before being zeroed, because RemoveCard needs the deck the card
		// came from.
		int nationCodeBackup = infoCard.m_deckNation;
		infoCard.m_deckNation = 0;
		infoCard.m_deckNationSlotIndex = -1; //인벤으로 이동하는 것이므로 의미가 없음
		MBUIBuildingCardDeck.RemoveCard(nationCodeBackup, frame.id); 
		// Touch is blocked here and released only in the position tween's finish callback.
		MBGlobal.Instance().m_MainFrame.EnableTouch(false);

		frame.SetSubFrame(true);
		frame.ShowLayerMatchedNation(false);
		frame.HidePowerUpButton();
		frame.HideLevelUpButton();
		frame.HideGradeUpButton();
		TweenAlpha tweenAlpha = frame.objCard.GetComponent<TweenAlpha>();
		tweenAlpha.enabled = true;
		tweenAlpha.tweenFactor = 0f;
		tweenAlpha.PlayForward();
		TweenPosition tweenPos = frame.objCard.GetComponent<TweenPosition>();
		tweenPos.enabled = true;
		tweenPos.tweenFactor = 0f;
		tweenPos.PlayForward();
		// Both tweens are rewound and disabled when they finish, which returns the card image to
		// its starting alpha and position for the next use.
		tweenPos.SetOnFinished(() => {
			tweenAlpha.tweenFactor = 0f;
			tweenAlpha.PlayReverse();
			tweenAlpha.enabled = false;
			tweenPos.tweenFactor = 0f;
			tweenPos.PlayReverse();
			tweenPos.enabled = false;
			MBGlobal.Instance().m_MainFrame.EnableTouch(true);
		});
	}
	
	/// <summary>
	/// Each card of this nation with an index in range refreshes its slot, and any index left
	/// unmarked is then cleared. If two cards share an index, the later one in the list wins.
	/// </summary>
	public void UpdateSlots() {
		bool[] existCards = new bool[MBConst.CARD_DECK_INVEN_COUNT_OF_LAND];
		for(int i=0 ; i < MBUserInfo.Instance.listCard.Count ; i++) {
			if(nationCode == MBUserInfo.Instance.listCard[i].m_deckNation) {
				int index = MBUserInfo.Instance.listCard[i].m_deckNationSlotIndex;
				if(0 <= index && index < MBConst.CARD_DECK_INVEN_COUNT_OF_LAND) {
					UpdateSlot(MBUserInfo.Instance.listCard[i].m_deckNationSlotIndex, MBUserInfo.Instance.listCard[i]);
					existCards[index] = true;
				}
			}
		}
		for(int i=0 ; i<existCards.Length ; i++) {
			if(existCards[i] == false) {
				UpdateSlot(i, null);
			}
		}
	}

	/// <summary>
	/// Indices outside 0 to CARD_DECK_INVEN_COUNT_OF_LAND - 1 and missing frames are ignored.
	/// </summary>
	public virtual void UpdateSlot(int slotIndex, MBInfoCard infoCard) {
		if(slotIndex < 0) {
			return;
		}
		if(slotIndex >= MBConst.CARD_DECK_INVEN_COUNT_OF_LAND) {
			return;
		}
		MBCardFrame frame = buildingSlots[slotIndex];
		if(frame == null) {
			return;
		}
		MBUtil.SetLayerIncludeChild(frame.layerMainSelection, 16);

		// A card counts as replaced when its inventory id differs from the frame's id. Only then
		// are the matched-nation layer and the scale tween played, so refreshing the same card
		// stays quiet.
		bool isCardReplaced = false;	
		if(infoCard != null) {
			isCardReplaced = (frame.id != infoCard.m_i64InvenId);
			frame.id = infoCard.m_i64InvenId;
			frame.SetSubFrame(false);
			frame.objCard.SetActive(true);
			frame.SetLVUPTag(infoCard.isLVUPTag);
			frame.SetCard(infoCard, true);
			if(isCardReplaced) {
				frame.ShowLayerMatchedNation(true);
			}
			frame.SetState(CARDFRAME_STATE.NONE);
		} else {
			// An id of -1 marks an empty frame, so any card placed next will count as a
			// replacement.
			frame.id = -1;
			frame.SetSubFrame(true);
			frame.objCard.SetActive(false);
			frame.SetLVUPTag(false);
			frame.SetState(CARDFRAME_STATE.NONE);
			frame.SetCard(null);
		}
		if(isCardReplaced) {
			frame.SetNationMatched(infoCard.isMatchedNation);
			frame.TweenScaleNationImage();
		}
		if(frame.obj_bdCardFrame != null) {
			MBUIBinder binder = frame.obj_bdCardFrame.GetComponent<MBUIBinder>();
			if(binder != null && binder.GetUI(15) != null) {
				UIButton btn = binder.GetUI(15).GetComponent<UIButton>();
				if(btn != null) {
					// Clearing before adding keeps repeated refreshes from stacking handlers. The
					// single handler receives this frame's GameObject as its parameter.
					btn.onClick.Clear();
					btn.onClick.Add(new EventDelegate(this, "OnClickedCardRemove"));
					btn.onClick[0].parameters[0] = new EventDelegate.Parameter();
					btn.onClick[0].parameters[0].expectedType = typeof(GameObject);
					btn.onClick[0].parameters[0].obj = frame.gameObject;
				}
			}
		}
	}
}

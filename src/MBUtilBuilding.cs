/*
 * Manages how the cards in MBUserInfo.Instance.listCard are assigned to per-nation deck slots and
 * keeps those assignments in step with the server. Each card stores its deck nation in
 * m_deckNation and its slot in m_deckNationSlotIndex, and each nation in MBNationDeck.nationList
 * has CARD_DECK_INVEN_COUNT_OF_LAND slots. Count checks decide whether the decks can be filled at
 * all. Arrangement clears every assignment and refills each nation from cards sorted by price,
 * then diffs the result against a snapshot taken from GetNationSlots. PlaySaveBuildingDeck sends
 * the deck only while m_needToSyncBuildingDeck is set, and on success stores the
 * currentBuldingDeck snapshot that IsChangeBuildingDeck later compares against.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class MBUtilBuilding
{
	/// <summary>
	/// Total flat slot count at three slots per nation, the same stride GetNationSlots uses; four
	/// nations give 12.
	/// </summary>
	public static int deckCount
	{
		get { return MBNationDeck.nationList.Count * 3; }
	}

	/// <summary>
	/// Inventory id to deck nation as of the last successful save; written by SaveBuldingDeck and
	/// read by IsChangeBuildingDeck. Dictionary.Add throws if the same inventory id appears twice
	/// in listCard.
	/// </summary>
	public static Dictionary<long, MB_NATION> currentBuldingDeck = new Dictionary<long, MB_NATION>();

	public static void SaveBuldingDeck()
	{
		// Rebuilt from scratch so cards that have left a deck or the inventory drop out of the
		// snapshot.
		currentBuldingDeck.Clear();
		foreach (MBInfoCard infoCard in MBUserInfo.Instance.listCard)
		{
			if(infoCard.deckNationCode != MB_NATION.NULL)
				currentBuldingDeck.Add(infoCard.m_i64InvenId, infoCard.deckNationCode);
		}
	}

	/// <summary>
	/// Only snapshot entries are walked: it returns true when a snapshotted card has a different
	/// deckNationCode or is no longer in the inventory, and false otherwise.
	/// </summary>
	public static bool IsChangeBuildingDeck()
	{
		foreach (KeyValuePair<long, MB_NATION> pair in currentBuldingDeck)
		{
			bool containsId = false;
			foreach (MBInfoCard infoCard in MBUserInfo.Instance.listCard)
			{
				if (pair.Key == infoCard.m_i64InvenId)
				{
					if (pair.Value != infoCard.deckNationCode)
						return true;
					else
					{
						containsId = true;
						break;
					}
				}
			}

			// The snapshotted id matched no current card, which counts as a change.
			if (!containsId)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Takes the experience earned within the current level (m_nExp minus GetExpCurentLv) and
	/// compares it with GetExpToNextLv. For example, 150 - 100 = 50 against a need of 40 gives
	/// true, while a need of zero or less always gives false.
	/// </summary>
	public static bool IsAbleLevelUpCard(MBInfoCard infoCard)
	{
		float needExp = infoCard.GetExpToNextLv();
		float currentExp = infoCard.m_nExp - infoCard.GetExpCurentLv();
		if (needExp <= 0.0f)
			return false;
		if (currentExp >= needExp)
			return true;
		return false;
	}

	public static bool IsLackBuildingDeck()
	{
		return false;
	}

	/// <summary>
	/// 국가덱에 있는 카운트가 정해진 카운트보다 부족하다면 True
	/// </summary>
	public static bool IsLackBuildingDeck(MB_NATION nationCode)
	{
		// Counts cards whose m_deckNation is this nation and stops as soon as the quota is
		// reached. With a quota of 3, finding a third card returns false; finding only two returns
		// true.
		int deckCardCount = 0;
		foreach (MBInfoCard card in MBUserInfo.Instance.listCard)
		{
			if (card.m_deckNation == (int)nationCode)
			{
				++deckCardCount;
			}

			if (deckCardCount >= MBConst.CARD_DECK_INVEN_COUNT_OF_LAND)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Counts cards by their own nationCode, not by deck assignment; with MB_NATION.NULL it counts
	/// nationless cards, which the fill checks treat as spare fillers.
	/// </summary>
	public static int GetBuildingCount(MB_NATION nationCode)
	{
		int deckCardCount = 0;
		foreach (MBInfoCard card in MBUserInfo.Instance.listCard)
		{
			if (card.nationCode == nationCode)
			{
				++deckCardCount;
			}
		}

		return deckCardCount;
	}

	/// <summary>
	/// 국가 카드 총합이 해당 국가의 카드 수 보다 클때 False : Lack
	/// </summary>
	public static bool CheckBuildingDeckCount()
	{
		// 채워야할 국가 덱 인벤토리 갯수
		int needToFillCount = 0;
		// Adds up each nation's shortfall of own-nation cards. With a quota of 3, nation A owning
		// 1 and nation B owning 4 gives 2 + 0 = 2; two nationless cards then make canFillCount 2,
		// so the result is true.
		foreach (MB_NATION nationCode in MBNationDeck.nationList)
		{
			int ownCount = GetBuildingCount(nationCode);
			if (ownCount < MBConst.CARD_DECK_INVEN_COUNT_OF_LAND)
			{
				needToFillCount += MBConst.CARD_DECK_INVEN_COUNT_OF_LAND - ownCount;
			}
		}
		// 채울수 있는 인벤토리 갯수
		int canFillCount = GetBuildingCount(MB_NATION.NULL);

		if (needToFillCount <= canFillCount)
			return true;

		return false;
	}

	public static bool CheckBuildingDeckCount(MB_NATION nationCode)
	{
		// Same feasibility test for a single nation; NULL is never fillable.
		if (nationCode == MB_NATION.NULL)
			return false;

		int ownCount = GetBuildingCount(nationCode);

		// 채워야할 국가 덱 인벤토리 갯수
		int needToFillCount = 0;
		if (ownCount < MBConst.CARD_DECK_INVEN_COUNT_OF_LAND)
		{
			needToFillCount += MBConst.CARD_DECK_INVEN_COUNT_OF_LAND - ownCount;
		}
		// 채울수 있는 인벤토리 갯수
		int canFillCount = GetBuildingCount(MB_NATION.NULL);

		if (needToFillCount <= canFillCount)
			return true;

		return false;
	}

	/// <summary>
	/// Coroutine with two paths. In the first, nothing is lacking: it saves only if the snapshot
	/// differs, then calls onDone. In the second, it asks the player, and if they accept it
	/// rearranges, saves, calls onArrangement, shows the result popup and then calls onDone. If the
	/// player declines, onDone is never called, and OpenBuildingPowerUp relies on that.
	/// </summary>
	public static IEnumerator CheckBuildingDeck(MonoBehaviour behaviour, Action onArrangement = null, Action onDone = null)
	{
		if (!IsLackBuildingDeck())
		{
			if (IsChangeBuildingDeck())
			{
				// The flag must be raised first, because PlaySaveBuildingDeck sends nothing unless
				// it is set or forced.
				MBUserInfo.Instance.m_needToSyncBuildingDeck = true;
				yield return behaviour.StartCoroutine(PlaySaveBuildingDeck(behaviour));
			}
            if (onDone != null)
                onDone();
            yield break;
		}

		bool applyArrangement = false;
		MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(MBText.carddeck_using_lack_title, MBText.carddeck_using_lack_text, false);
		// Only button 0 marks acceptance; closing the popup any other way leaves applyArrangement
		// false.
		popup.m_onBtn0 = () => applyArrangement = true;
        MBSoundManager.Instance().PlayOneShot("lack_source");
		yield return behaviour.StartCoroutine(MBPopupLayer.WaitForClose(popup));

		if(!applyArrangement)
			yield break;
		// Arrangement snapshots the old slots itself and returns the per-slot differences that
		// popup2 displays.
		MBUtilBuilding.ArrangeResult[] arrangementResults = MBUtilBuilding.Arrangement();
		yield return behaviour.StartCoroutine(MBUtilBuilding.PlaySaveBuildingDeck(behaviour));
		if (onArrangement != null)
			onArrangement();

		MBBuildingArrangementResultPopup popup2 = MBUIStateManager.Instance.PushBuildingArrangementResultPopup(arrangementResults);
		yield return behaviour.StartCoroutine(MBPopupLayer.WaitForClose(popup2));

		if (onDone != null)
			onDone();
	}

	/// <summary>
	/// Tests only cards tagged for the event queue that have no deck nation, then clears every tag.
	/// The clearing runs even after an early match, so each tagged card is checked once.
	/// </summary>
	public static bool CanArrangementForEventQueue()
	{
		bool canArrangement = false;
		foreach (MBInfoCard visitor in MBUserInfo.Instance.listCard)
		{
			if (visitor.tagEventQueueArrangement && !visitor.hasDeckNation)
			{
				if (CanArrangement(visitor))
				{
					canArrangement = true;
					break;
				}
			}
		}
		foreach (MBInfoCard visitor in MBUserInfo.Instance.listCard)
		{
			if (visitor.tagEventQueueArrangement)
			{
				visitor.tagEventQueueArrangement = false;
			}
		}

		return canArrangement;
	}
	/// <summary>
	/// 인벤토리 전체 확인
	/// </summary>
	public static bool CanArrangement()
	{
		// First rejects the whole inventory if the total shortfall cannot be covered, then
		// succeeds if any single nation can improve.
		if (!CheckBuildingDeckCount())
			return false;

		foreach (MB_NATION nationCode in MBNationDeck.nationList)
		{
			if (CanArrangement(nationCode))
				return true;
		}
		return false;
	}

	/// <summary>
	/// 국가 덱에서만 확인
	/// </summary>
	public static bool CanArrangement(MB_NATION nationCode)
	{
		if (nationCode == MB_NATION.NULL)
			return false;
		if (!CheckBuildingDeckCount(nationCode))
		{
			return false;
		}
		foreach (MBInfoCard buildingInfo in MBUserInfo.Instance.listCard)
		{
			// Because && binds tighter than ||, this matches a card in this nation's deck that is
			// either a nation building from a different nation or a material card.
			if (buildingInfo.m_deckNation == (int)nationCode && (buildingInfo.IsNationBuilding && buildingInfo.m_deckNation != (int)buildingInfo.nationCode || buildingInfo.isMaterial))
				return true;
		}
		if (IsLackBuildingDeck(nationCode))
			return true;
		// Otherwise it tries each unassigned card that belongs to this nation or has no nation.
		foreach (MBInfoCard buildingInfo in MBUserInfo.Instance.listCard)
		{
			if (!buildingInfo.hasDeckNation && (buildingInfo.nationCode == nationCode || buildingInfo.IsNoNationBuilding))
				if (CanArrangement(nationCode, buildingInfo))
					return true;
		}
		return false;
	}

	/// <summary>
	/// 신규 카드의 위치 변경 테스트
	/// </summary>
	static bool CanArrangement(MB_NATION nationCode, MBInfoCard newBuildingInfo)
	{
		// A candidate qualifies if it can equip to this nation and either the deck has a free
		// place or the candidate sorts before a card already in the deck (a negative comparison
		// puts it first).
		if (nationCode == MB_NATION.NULL)
			return false;
		if (!newBuildingInfo.CanEquipDeck(nationCode))
			return false;
		if (IsLackBuildingDeck(nationCode))
			return true;
		foreach (MBInfoCard buildingInfo in MBUserInfo.Instance.listCard)
		{
			if (buildingInfo.m_deckNation == (int)nationCode && MBSort.CardSortByPriceIgnoreReverseV2(newBuildingInfo, buildingInfo) < 0)
				return true;
		}
		return false;
	}

	static bool CanArrangement(MBInfoCard newBuildingInfo)
	{
		// A nation building is tried only against its own nation; any other card is tried against
		// each nation in list order.
		if (newBuildingInfo.IsNationBuilding)
		{
			return CanArrangement(newBuildingInfo.nationCode, newBuildingInfo);
		}
		else
		{
			foreach (MB_NATION nationCode in MBNationDeck.nationList)
			{
				if (CanArrangement(nationCode, newBuildingInfo))
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 빈 슬롯에 놓을 수 있는 카드 적용해줌
	/// </summary>
	public static void ArrangementEmptySlot()
	{
		// Works on a sorted copy so that listCard keeps its order; cards that come earlier in the
		// sort claim the lower free slots. GetEmptyDeckSlotIndex returns -1 when the nation is
		// full.
		List<MBInfoCard> cards = new List<MBInfoCard>(MBUserInfo.Instance.listCard);
		cards.Sort(MBSort.CardSortByPriceIgnoreReverseV2);
		foreach (MBInfoCard card in cards)
		{
			if (card.m_deckNation != 0)
			{
				if (card.m_deckNationSlotIndex == -1)
					card.m_deckNationSlotIndex = GetEmptyDeckSlotIndex((MB_NATION)card.m_deckNation);
			}
		}
	}

	public static void ArrangementSolt_V2()
	{
		// Sorts the shared list in place, which changes the iteration order for every other method
		// here.
		MBUserInfo.Instance.listCard.Sort(MBSort.CardSortByPriceIgnoreReverseV2);
	}

	public static MBInfoCard[] GetNationSlots()
	{
		// Flat array where index = nationIndex * 3 + slot, so nation index 2, slot 1 maps to 7. A
		// card with a deck nation must have a slot from 0 to 2 to land in its own nation's block.
		MBInfoCard[] listDeckNationPrev = new MBInfoCard[MBNationDeck.nationList.Count * 3];
		foreach (MBInfoCard infoCard in MBUserInfo.Instance.listCard)
		{
			if (infoCard.deckNationCode != MB_NATION.NULL)
			{
				int index = (MBNationDeck.GetIndex(infoCard.deckNationCode) * 3) + infoCard.m_deckNationSlotIndex;
				listDeckNationPrev[index] = infoCard;
			}
		}
		return listDeckNationPrev;
	}

	/// <summary>
	/// Pairs the card now in a slot with the card that held it before, or with null if the slot was
	/// empty. Set returns the filled struct so it can be built inline.
	/// </summary>
	public struct ArrangeResult
	{
		public MBInfoCard buildingInfo;
		public MBInfoCard buildingInfoBefore;

		public ArrangeResult Set(MBInfoCard buildingInfo, MBInfoCard buildingInfoBefore)
		{
			this.buildingInfo = buildingInfo;
			this.buildingInfoBefore = buildingInfoBefore;
			return this;
		}
	}

	/// <summary>
	/// Reports only assigned slots whose occupant is new or different: an empty previous slot gives
	/// (card, null), and a different id gives (card, previous). Unchanged slots, and slots that
	/// became empty, produce no entry.
	/// </summary>
	public static ArrangeResult[] GetArrangementResult(MBInfoCard[] listDeckNationPrev)
	{
		List<ArrangeResult> diffList = new List<ArrangeResult>();
		foreach (MBInfoCard infoCard in MBUserInfo.Instance.listCard)
		{
			if (infoCard.deckNationCode == MB_NATION.NULL)
				continue;
			int index = (MBNationDeck.GetIndex(infoCard.deckNationCode) * 3) + infoCard.m_deckNationSlotIndex;
			if (listDeckNationPrev[index] == null)
			{
				diffList.Add(new ArrangeResult().Set(infoCard, null));
			}
			else if (infoCard.m_i64InvenId != listDeckNationPrev[index].m_i64InvenId)
			{
				diffList.Add(new ArrangeResult().Set(infoCard, listDeckNationPrev[index]));
			}
		}
		return diffList.ToArray();
	}

	public static ArrangeResult[] Arrangement(bool reverseMode = false)
	{
		// 변경전 적용내용 백업
		MBInfoCard[] listDeckNationPrev = GetNationSlots();

		// The reset is required because Arrangement(nationCode) skips any card whose m_deckNation
		// is non-zero; without it, old assignments would stay in place.
		for (int i = 0; i < MBUserInfo.Instance.listCard.Count; ++i)
		{
			MBUserInfo.Instance.listCard[i].m_deckNation = 0;
			MBUserInfo.Instance.listCard[i].m_deckNationSlotIndex = -1;
		}

		#region PRE_PROCESS
		List<MBInfoCard> listCard = new List<MBInfoCard>(MBUserInfo.Instance.listCard.Count);

		foreach (MBInfoCard infoCard in MBUserInfo.Instance.listCard)
		{
			if (infoCard.isMaterial)
				continue;

			listCard.Add(infoCard);
		}
		listCard.Sort(MBSort.CardSortByPriceIgnoreReverseV2);

		if (reverseMode)
		{
			listCard.Reverse();
		}
		#endregion

		// Nations are filled in list order, so a nationless card goes to the first nation whose
		// sorted picks include it.
		foreach (MB_NATION nationCode in MBNationDeck.nationList)
		{
			Arrangement(nationCode);
		}

		// Assigned cards lose their new tag.
		foreach (MBInfoCard card in MBUserInfo.Instance.listCard)
		{
			if (card.m_deckNation > 0 && card.isNewTag)
				card.isNewTag = false;
		}

		MBUserInfo.Instance.m_needToSyncBuildingDeck = true;
		return GetArrangementResult(listDeckNationPrev);
	}

	/// <summary>
	/// 국가 덱 세팅하기
	/// </summary>
	public static List<MBInfoCard> Arrangement(MB_NATION nationCode)
	{
		// Candidates are unassigned, non-material cards that belong to this nation or to no
		// nation. The best quota of them, by price order, take slots 0 upward. The returned list
		// is padded with null to the quota, so a quota of 3 with two candidates gives [c0, c1,
		// null].
		List<MBInfoCard> listCard = new List<MBInfoCard>(MBUserInfo.Instance.listCard.Count);

		foreach (MBInfoCard infoCard in MBUserInfo.Instance.listCard)
		{
			if (infoCard.nationCode != MB_NATION.NULL && infoCard.nationCode != nationCode)
				continue;
			if (infoCard.m_deckNation != 0)
				continue;
			if (infoCard.isMaterial)
				continue;

			listCard.Add(infoCard);
		}
		listCard.Sort(MBSort.CardSortByPriceIgnoreReverseV2);

		List<MBInfoCard> listDeckNation = new List<MBInfoCard>(MBConst.CARD_DECK_INVEN_COUNT_OF_LAND);

		for (int i = 0; i < MBConst.CARD_DECK_INVEN_COUNT_OF_LAND && i < listCard.Count; ++i)
		{
			listCard[i].m_deckNation = (int)nationCode;
			listCard[i].m_deckNationSlotIndex = i;
			listDeckNation.Add(listCard[i]);
		}

		for (int i = listDeckNation.Count; i < MBConst.CARD_DECK_INVEN_COUNT_OF_LAND; ++i)
		{
			listDeckNation.Add(null);
		}
		MBUserInfo.Instance.m_needToSyncBuildingDeck = true;
		return listDeckNation;
	}

	/// <summary>
	/// 덱 슬롯에 빈 자리가 없다면 -1
	/// </summary>
	public static int GetEmptyDeckSlotIndex(MB_NATION nationCode)
	{
		// Marks the slots used by cards of this nation and ignores out-of-range indices; returns
		// the lowest free slot, or -1 when every slot is taken.
		bool[] slots = new bool[MBConst.CARD_DECK_INVEN_COUNT_OF_LAND];
		foreach (MBInfoCard card in MBUserInfo.Instance.listCard)
		{
			if (card.m_deckNation == (int)nationCode)
			{
				if (card.m_deckNationSlotIndex >= 0 &&
					card.m_deckNationSlotIndex < MBConst.CARD_DECK_INVEN_COUNT_OF_LAND)
				{
					slots[card.m_deckNationSlotIndex] = true;
				}
			}
		}

		for (int i = 0; i < slots.Length; i++)
		{
			if (!slots[i])
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Rejects NULL, cards that cannot equip to the nation and nations not in the deck list. It
	/// assigns the card only while the nation is below its quota.
	/// </summary>
	public static bool AppendDeckSlot(MB_NATION nationCode, MBInfoCard buildingInfo)
	{
		if (nationCode == MB_NATION.NULL)
			return false;
		if (!buildingInfo.CanEquipDeck(nationCode))
			return false;
		if (!MBNationDeck.Contanins(nationCode))
			return false;

		if (IsLackBuildingDeck(nationCode))
		{
			buildingInfo.m_deckNation = (int)nationCode;
			buildingInfo.m_deckNationSlotIndex = GetEmptyDeckSlotIndex(nationCode);
			return true;
		}

		return false;
	}

	static void ChangeDeckSlot(MBInfoCard from, MBInfoCard to)
	{
		// Swaps both the nation and the slot between the two cards through temporaries.
		int deckNation = from.m_deckNation;
		int deckNationSlotIndex = from.m_deckNationSlotIndex;
		from.m_deckNation = to.m_deckNation;
		from.m_deckNationSlotIndex = to.m_deckNationSlotIndex;

		to.m_deckNation = deckNation;
		to.m_deckNationSlotIndex = deckNationSlotIndex;
	}

	public static bool AppendDeckSlot(MBInfoCard buildingInfo)
	{
		if (buildingInfo.nationCode != MB_NATION.NULL)
		{
			return AppendDeckSlot(buildingInfo.nationCode, buildingInfo);
		}
		else
		{
			// A nationless card goes to the first nation in list order that accepts it.
			foreach (int nationCode in MBNationDeck.nationList)
			{
				if (AppendDeckSlot((MB_NATION)nationCode, buildingInfo))
					return true;
			}
		}

		return false;
	}

	public static List<MBInfoCard> GetBuildingCardByNationCode(MB_NATION nationCode)
	{
		// The capacity of 3 is only an initial size; every card assigned to the nation is
		// returned.
		List<MBInfoCard> listBuildingInfo = new List<MBInfoCard>(3);
		for (int i = 0; i < MBUserInfo.Instance.listCard.Count; ++i)
		{
			if ((int)nationCode == MBUserInfo.Instance.listCard[i].m_deckNation)
			{
				listBuildingInfo.Add(MBUserInfo.Instance.listCard[i]);
			}
		}

		return listBuildingInfo;
	}

	/// <summary>
	/// 레벨업에 투입할 수 있는 소모되는 카드(덱에서 사용하고 있는 카드는 제외)
	/// </summary>
	public static int GetBuildingLevelUpSubCount(MBInfoCard infoCard)
	{
		// Counts every other card not in any deck. For example, 10 cards with 4 in decks and the
		// target undecked gives 5.
		int count = 0;
		foreach (MBInfoCard subInfoCard in MBUserInfo.Instance.listCard)
		{
			if (infoCard.m_i64InvenId == subInfoCard.m_i64InvenId)
				continue;

			if (subInfoCard.m_deckNation != (int)MB_NATION.NULL)
				continue;

			count++;
		}

		return count;
	}

	/// <summary>
	/// 등급업에 투입할 수 있는 소모되는 카드(덱에서 사용하고 있는 카드는 제외)
	/// </summary>
	public static int GetBuildingGradeUpSubCount(MB_CARD_GRADE grade)
	{
		// Counts undecked cards of the given grade that pass CanGradeUp(true).
		int count = 0;
		foreach (MBInfoCard infoCard in MBUserInfo.Instance.listCard)
		{
			if (infoCard.m_deckNation != (int)MB_NATION.NULL)
				continue;

			if (infoCard.grade != grade)
				continue;

			if(!infoCard.CanGradeUp(true))
				continue;

			count++;
		}

		return count;
	}

	public static int GetBuildingGradeUpSubCount(MBInfoCard mainBuildingInfo)
	{
		int count = 0;
		foreach (MBInfoCard subBuildingInfo in MBUserInfo.Instance.listCard)
		{
			if (mainBuildingInfo.m_i64InvenId == subBuildingInfo.m_i64InvenId)
				continue;

			if (subBuildingInfo.m_deckNation != (int)MB_NATION.NULL)
				continue;

			// Eligibility here is judged by the main card against each undecked other card.
			if (!mainBuildingInfo.CanGradeUp(subBuildingInfo))
				continue;

			count++;
		}

		return count;
	}

	public static MBInfoCard GetRandomSubBuildingForGradeUp()
	{
		List<MBInfoCard> listBuilding = new List<MBInfoCard>();
		foreach (MBInfoCard buildingInfo in MBUserInfo.Instance.listCard)
		{
			if (buildingInfo.m_deckNation != (int)MB_NATION.NULL)
				continue;

			if (buildingInfo.grade != MB_CARD_GRADE.C)
				continue;

			if (!buildingInfo.CanGradeUp(true))
				continue;

			listBuilding.Add(buildingInfo);
		}
		// At least one undecked, eligible C-grade card must exist; otherwise Range(0, 0) yields 0
		// and indexing the empty list throws.
		MBInfoCard infoCard = listBuilding[UnityEngine.Random.Range(0, listBuilding.Count)];
		return infoCard;
	}

	/// <summary>
	/// Returns false when there is no main card, the main card is at max grade and max level, the
	/// sub list is missing or full, or the current subs already reach both maxima.
	/// </summary>
	public static bool CanPickLevelAndGradeSlot(MBInfoCard main, List<MBInfoCard> listSub, int maxSlotCount = 6)
	{
		if (main == null)
			return false;
		if (main.IsMaxGrade() && main.IsLevelMax())
			return false;
		if (listSub == null)
			return false;
		if (listSub.Count >= maxSlotCount)
			return false;

		MBInfoCard.LevelAndGradeUpResult result = MBInfoCard.GetLevelAndGradeUp(main, listSub);
		if (result.IsMaxGrade && result.IsMaxLevel)
			return false;
		return true;
	}

	public static bool CanPickLevelUpSlot(MBInfoCard main, List<MBInfoCard> listSub, MBInfoCard material, int maxSlotCount = 6)
	{
		if (main == null)
			return false;
		if (main.IsLevelMax())
			return false;
		if (listSub == null)
			return false;
		if (listSub.Count >= maxSlotCount)
			return false;
		if (material == null)
			return false;
		
		// Adds the growth the subs give to the current experience and turns that total into a
		// level through the card's experience table; it refuses once that level reaches maxLevel.
		int growthMaxExp = main.m_nExp + main.GetGrowthUPExp(listSub);
		int levelToCalc = main.GetCard().GetExpData().GetLevel(growthMaxExp);
		if (main.maxLevel <= levelToCalc)
			return false;
		
		return true;
	}

	/// <summary>
	/// Returns null when a precondition fails. Otherwise candidates are undecked cards that are not
	/// the main card, not already a sub and not in listException, sorted by grade ascending or
	/// descending. They are added one at a time until the slots fill or the simulated result maxes
	/// both grade and level; only the new picks are returned, so with 6 slots and 2 existing subs
	/// at most 4 come back.
	/// </summary>
	public static List<MBInfoCard> GetAutoPickList(MBInfoCard main, List<MBInfoCard> listSub, int maxSlotCount = 6, bool sortDesc = false, List<MBInfoCard> listException = null)
	{
		if (main == null)
			return null;
		if (main.IsLevelMax())
			return null;
		if (listSub == null)
			return null;
		if (listSub.Count >= maxSlotCount)
			return null;
		
		MBInfoCard.LevelAndGradeUpResult result = MBInfoCard.GetLevelAndGradeUp(main, listSub);
		if (result.IsMaxGrade && result.IsMaxLevel)
			return null;

		List<MBInfoCard> listSubSorted = new List<MBInfoCard>(MBUserInfo.Instance.listCard.Count);
		foreach (MBInfoCard visitor in MBUserInfo.Instance.listCard)
		{
			bool canEquip = true;

			if (visitor.m_deckNation != (int)MB_NATION.NULL)
			{
				canEquip = false;
			}
			else if (visitor.m_i64InvenId == main.m_i64InvenId)
			{
				canEquip = false;
			}
			else
			{
				foreach (MBInfoCard checker in listSub)
				{
					if (visitor.m_i64InvenId == checker.m_i64InvenId)
					{
						canEquip = false;
						break;
					}
				}

				if (listException != null)
				{
					foreach (MBInfoCard checker in listException)
					{
						if (visitor.m_i64InvenId == checker.m_i64InvenId)
						{
							canEquip = false;
							break;
						}
					}
				}
			}

			if (canEquip)
				listSubSorted.Add(visitor);
		}

		if (sortDesc)
			listSubSorted.Sort(MBSort.BuildingSortByGradeDesc);
		else
			listSubSorted.Sort(MBSort.BuildingSortByGradeAsc);

		List<MBInfoCard> listTempSub = new List<MBInfoCard>(maxSlotCount);
		List<MBInfoCard> listPickSub = new List<MBInfoCard>(maxSlotCount);
		
		listTempSub.AddRange(listSub);
		foreach (MBInfoCard visitor in listSubSorted)
		{
			if (listTempSub.Count < maxSlotCount)
			{
				listTempSub.Add(visitor);
				listPickSub.Add(visitor);
				
				// The simulation runs after each addition, so the card that first reaches both
				// maxima stays in the picks.
				MBInfoCard.LevelAndGradeUpResult result2 = MBInfoCard.GetLevelAndGradeUp(main, listTempSub);
				if (result2.IsMaxGrade && result2.IsMaxLevel)
					break;
			}
			else
			{
				break;
			}
		}

		return listPickSub;
	}

	public static void SyncBuildingDeck(MonoBehaviour behaviour, Action onSynced = null)
	{
		behaviour.StartCoroutine(PlaySyncBuildingDeck(behaviour, onSynced));
	}

	public static IEnumerator PlaySyncBuildingDeck(MonoBehaviour behaviour, Action onSynced = null)
	{
		yield return behaviour.StartCoroutine(MBUtilBuilding.PlaySaveBuildingDeck(behaviour));
		if (MBUserInfo.Instance.m_needToSyncBuildingMission)
		{
			// The flag is cleared before the request, so a failed mission call is not retried on
			// the next sync.
			MBUserInfo.Instance.m_needToSyncBuildingMission = false;
			yield return behaviour.StartCoroutine(MBUtilBuilding.PlayBuildingMission(behaviour));
		}
		if (onSynced != null)
			onSynced();
	}
	
	public static IEnumerator PlaySaveBuildingDeck(MonoBehaviour behaviour, Action onSynced = null, bool force = false)
	{
		// When the decks cannot be filled, it exits at once and onSynced is not called.
		if (!MBUtilBuilding.CheckBuildingDeckCount())
			yield break;

		if (MBUserInfo.Instance.m_needToSyncBuildingDeck || force)
		{
			List<MBInfoCard> list = new List<MBInfoCard>(MBUserInfo.Instance.listCard.Count);
			for (int i = 0; i < MBUserInfo.Instance.listCard.Count; ++i)
			{
				if (MBUserInfo.Instance.listCard[i].m_deckNation != (int)MB_NATION.NULL)
				{
					list.Add(MBUserInfo.Instance.listCard[i]);
				}
			}

			NetResponse response = new NetResponse();
			yield return behaviour.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSaveDeck(list, response));
			// Only success clears the flag and refreshes the snapshot. onSynced is still called
			// after a failure or when nothing needed sending.
			if (response.isSuccess())
			{
				MBUserInfo.Instance.m_needToSyncBuildingDeck = false;
				MBUtilBuilding.SaveBuldingDeck();
			}
		}
		if (onSynced != null)
			onSynced();
	}

	public static IEnumerator PlaySaveBuildingDeck2(MonoBehaviour behaviour, List<MBInfoCard> equipList)
	{
		NetResponse response = new NetResponse();
		Debug.Log(MBDebug.TEXT_COLOR.ORANGE, "### PlaySaveBuildingDeck2");
		// Sends the caller's list without the count check; on success the snapshot is rebuilt from
		// listCard, not from equipList.
		yield return behaviour.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSaveDeck(equipList, response));
		if (response.isSuccess())
		{
			MBUserInfo.Instance.m_needToSyncBuildingDeck = false;
			MBUtilBuilding.SaveBuldingDeck();
		}
	}

	public static IEnumerator PlayBuildingMission(MonoBehaviour behaviour, Action onDone = null)
	{
		NetResponse response = new NetResponse();
		yield return behaviour.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBDAutoDeck(response));
		if (response.isSuccess())
		{
		}

		// onDone runs whether or not the request succeeded.
		if (onDone != null)
			onDone();
	}

	public static string LevelToString(int level)
	{
		// Converts a zero-based level for display, so 0 becomes "1".
		return (level + 1).ToString();
	}

	public static string GradeToString(MB_CARD_GRADE grade)
	{
		// Uses the enum's numeric value plus one, so a grade whose value is 0 shows as "1".
		return ((int)grade + 1).ToString();
	}


	public static IEnumerator OpenBuildingPowerUp(MonoBehaviour behaviour, MB_NATION nationCode, Action onArrangement = null, MBBuildingCardPowerUpPopup.BUILDINGTAB_TYPE tabType = MBBuildingCardPowerUpPopup.BUILDINGTAB_TYPE.LEVEL_AND_GRADEUP)
	{
		bool canOpen = false;
		Action onDone = () => canOpen = true;
		// canOpen becomes true only through onDone, so the power-up screen opens only after the
		// deck check completes and is not declined.
		yield return behaviour.StartCoroutine(CheckBuildingDeck(behaviour, onArrangement, onDone));
		if (canOpen)
		{
			MBUIStateManager.Instance.PushBuildingCardPowerUp(nationCode, tabType);
		}
	}

}

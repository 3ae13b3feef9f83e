/*
 * Shows card-collection progress per nation group, along with collection milestone rewards. On
 * enable it sorts every non-material card that has a nation into one of five counters by group
 * index and orders each counter. After the tab's selector duration it turns the ring effects on
 * and calls UpdateListView, which rebuilds the collected sets from the user's card book and
 * redraws group counts and reward states. Clicking a group button opens a book popup whose grid
 * fills each cell through UpdateBook from the open book; CloseBook detaches that callback and
 * empties the grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MBUIBuildingTab_Collection : MonoBehaviour {

    /// <summary>
    /// Per-group tally: cards holds every card of the group and collectedCards the ones in the
    /// user's card book; the set keeps a card from counting twice.
    /// </summary>
    private class BookCounter {
        public List<MBCard> cards = new List<MBCard>();
        public HashSet<MBCard> collectedCards = new HashSet<MBCard>();

        public int collectionCnt {
            get {
                return collectedCards.Count;
            }
        }

        public int totalCnt {
            get {
                return cards.Count;
            }
        }
    }

    public MBUIBuildingTab buildingTab;
    public MBUIBinder[] m_listBtnUIs;

    public MBUIBinder[] m_rewardUIs;
    public UILabel m_labelProgress;

    public GameObject m_BookPopup;
    public UILabel m_bookName;
    public MBGridOptimized m_gridBook;
    public GameObject objHelpButton;

    /// <summary>
    /// Indexed by the int value of a card's nation group; only groups 0 to 4 get a counter.
    /// </summary>
    BookCounter[] listCounter = new BookCounter[5];
    /// <summary>
    /// Book currently open in the popup; UpdateBook does nothing while it is null.
    /// </summary>
    BookCounter _curBook;

    public void Awake() {
        for(int i=0;i<listCounter.Length;i++) {
            listCounter[i] = new BookCounter();
        }
    }

    /// <summary>
    /// Card lists are rebuilt on every enable, so changes to the global card list show up the next
    /// time the tab opens.
    /// </summary>
    public void OnEnable() {
        for(int i=0;i<listCounter.Length;i++) {
            if(listCounter[i] != null) {
                listCounter[i].cards.Clear();
                listCounter[i].collectedCards.Clear();
            }
        }

        for(int i=0;i<MBCard.s_listCard.Count;i++) {
            if(MBCard.s_listCard[i].m_isMaterial || MBCard.s_listCard[i].m_objNation == null) {
                continue;
            }

            int group = (int)MBCard.s_listCard[i].m_objNation.m_eGroup;
            // Groups outside the array, including negative values, are skipped.
            if(0 <= group && group < listCounter.Length) {
                listCounter[group].cards.Add(MBCard.s_listCard[i]);
            }
        }

        for(int i=0;i<listCounter.Length;i++) {
            listCounter[i].cards.Sort(CompareBook);
        }

        StartCoroutine(PlayEffect(buildingTab.selectorDuration));
    }

    IEnumerator PlayEffect(float delay) {
        // Effects are hidden first so they reappear only after the same delay as the tab's
        // selector duration.
        HideEffect();

        yield return new WaitForSeconds(delay);

        for(int i=0;i<m_listBtnUIs.Length;i++) {
            if(m_listBtnUIs[i].GetUI("ring_effect") != null)
                m_listBtnUIs[i].GetUI("ring_effect").SetActive(true);
        }

        UpdateListView();
    }

    public void HideEffect() {
        for(int i = 0; i < m_listBtnUIs.Length; i++) {
            if(m_listBtnUIs[i].GetUI("ring_effect") != null)
                m_listBtnUIs[i].GetUI("ring_effect").SetActive(false);
        }

        for(int i = 0; i < m_rewardUIs.Length; ++i) {
            if(m_rewardUIs[i].GetUI("selection") != null)
                m_rewardUIs[i].GetUI("selection").SetActive(false);
        }
    }

    /// <summary>
    /// Orders by description ID, then by grade within the same ID: IDs 3 and 5 give -2, so the
    /// first card sorts earlier; equal IDs with grades 1 and 0 give 1, so the lower grade comes
    /// first.
    /// </summary>
    private int CompareBook(MBCard a, MBCard b) {
        if(a.m_descriptionID == b.m_descriptionID) {
            return (int)a.m_eGrade - (int)b.m_eGrade;
        }
        return a.m_descriptionID - b.m_descriptionID;
    }

    public bool isPopupBook() {
        return m_BookPopup.activeSelf;
    }

    /// <summary>
    /// Undoes OpenBook: it clears _curBook, hides the popup, brings back the help button, detaches
    /// the grid callback and removes the grid's elements.
    /// </summary>
    public void CloseBook() {
        _curBook = null;
        m_BookPopup.SetActive(false);
        if(objHelpButton != null) {
            objHelpButton.SetActive(true);
        }
        m_gridBook.OnElementUpdate = null;
        m_gridBook.RemoveAll();
    }

    void OpenBook(BookCounter book, int groupId) {
        _curBook = book;

        m_BookPopup.SetActive(true);
        if(objHelpButton != null) {
            objHelpButton.SetActive(false);
        }

        // Picks the vertical title text key for the group that matches groupId.
        string nationGroupNameKey = string.Empty;
        switch(groupId) {
            case (int)MB_NATION_GROUP.NULL: {
                    nationGroupNameKey = MBText.collection_group_etc;
                }
                break;
            case (int)MB_NATION_GROUP.FIRST_LINE: {
                    nationGroupNameKey = MBText.collection_group_1;
                }
                break;
            case (int)MB_NATION_GROUP.SECOND_LINE: {
                    nationGroupNameKey = MBText.collection_group_2;
                }
                break;
            case (int)MB_NATION_GROUP.THIRD_LINE: {
                    nationGroupNameKey = MBText.collection_group_3;
                }
                break;
            case (int)MB_NATION_GROUP.FOURTH_LINE: {
                    nationGroupNameKey = MBText.collection_group_4;
                }
                break;
        }

        MBTextBinder.SetTextVertical(m_bookName, nationGroupNameKey);
        // The old callback is removed before RemoveAll and the new one is attached afterwards; one
        // grid element is then inserted per card in the book.
        m_gridBook.OnElementUpdate = null;
        m_gridBook.RemoveAll();
        m_gridBook.OnElementUpdate = new MBGridOptimized.ElementUpdateDelegate(UpdateBook);
        for(int i = 0; i < book.totalCnt; ++i) {
            m_gridBook.InsertObject(i, 0, false, 0.0f);
        }
            
        // Positions are reset and the grid scrolls to index 0, so each opened book starts at its
        // first cell.
        m_gridBook.resetPosAll();
        m_gridBook.SetScroll(0, false, false, 5.0f, null);
    }

    /// <summary>
    /// Grid fill callback: index is the card's position in the sorted book, and cards not in
    /// collectedCards are made untouchable.
    /// </summary>
    public void UpdateBook(int index, int type, GameObject obj) {
        if(_curBook == null) {
            return;
        }
        if(_curBook.totalCnt <= index) {
            return;
        }

        MBCardFrame cardFrame = obj.GetComponent<MBCardFrame>();
        MBCard card = _curBook.cards[index];
        cardFrame.id = card.m_nId;
        cardFrame.SetUnTouchable(!_curBook.collectedCards.Contains(card));
        cardFrame.SetCard(new MBInfoCard(card.m_nId));

        // Linear search of the user's building parts; only the first entry with the same card ID
        // sets the parts count.
        foreach(MBInfoCard info in MBUserInfo.Instance.listBuildingParts) {
            if(info.m_nId == card.m_nId) {
                if(cardFrame.cardFrameBuilding != null) {
                    cardFrame.cardFrameBuilding.objParts.SetActive(true);
                    cardFrame.cardFrameBuilding.SetPartsCount(info.partsCount, info.partsMaxCount);
                    cardFrame.SetState(CARDFRAME_STATE.NONE);
                }
                break;
            }
        }

        // Binds the click each time the cell is filled and passes the cell itself, so
        // OnClickBookCard can read the frame's ID.
        MBNGUIUtil.SetButtonCallback(obj, this, "OnClickBookCard", obj);
    }

    public void OnClickBookCard(GameObject obj) {
        MBCardFrame cardFrame = obj.GetComponent<MBCardFrame>();
        // Builds a fresh card info from the ID alone, priced with SetMinPrice, rather than using
        // the user's own copy.
        MBInfoCard cardInfo = new MBInfoCard((int)cardFrame.id);
        cardInfo.SetMinPrice();

        MBCardInfoPopupAdded popup = MBUIStateManager.Instance.PushCardInfoPopupAdded(cardInfo) as MBCardInfoPopupAdded;

        if(popup != null) {
            popup.SelectBtn(MBCardInfoPopupAdded.TYPE_BUTTON.none);
        }
    }

    public void UpdateListView(bool applyEffect = true) {
        // Collected sets are rebuilt from scratch on each call; a card-book entry with no nation
        // is skipped here but still counts toward uniqueCnt.
        for(int i=0;i<listCounter.Length;i++) {
            listCounter[i].collectedCards.Clear();
        }

        foreach(MBCard collected in MBUserInfo.Instance.setCardBook) {
            if(collected.m_objNation != null)
                listCounter[(int)collected.m_objNation.m_eGroup].collectedCards.Add(collected);
        }

        int uniqueCnt = MBUserInfo.Instance.setCardBook.Count;

        m_labelProgress.text = string.Format(MBText.unit_quantity, uniqueCnt);

        // Index of the first reward not yet reached, or -1 if every reward checked is reached; for
        // example, progress 10, 20, 30 with uniqueCnt 15 gives 1.
        int targetIdx = -1;

        // This loop reads one reward per reward UI and stops at the end of the reward list,
        // like the loop below.
        for(int i = 0; i < m_rewardUIs.Length; ++i) {
            if(MBUserInfo.Instance.listCardBookReward.Count <= i) {
                break;
            }

            MBCardBookReward reward = MBUserInfo.Instance.listCardBookReward[i];

            if(uniqueCnt < reward.progress) {
                targetIdx = i;
                break;
            }
        }

        // For each reward UI that has a matching list entry, sets the icon, amount and target
        // count, then the reached or unreached state.
        for(int i = 0; i < m_rewardUIs.Length; ++i) {
            if(MBUserInfo.Instance.listCardBookReward.Count <= i) {
                break;
            }

            MBCardBookReward reward = MBUserInfo.Instance.listCardBookReward[i];

            MBUISelector icon = m_rewardUIs[i].GetUI(0).GetComponent<MBUISelector>();
            icon.SetActiveUI(MBUtil.GetUINumByRewardType(reward.reward.itemType));
            m_rewardUIs[i].GetUI(1).GetComponent<UILabel>().text = MBUtil.NumberXFormat((int)reward.reward.amount);
            m_rewardUIs[i].GetUI(4).GetComponent<UILabel>().text = string.Format(MBText.unit_quantity, reward.progress);

            if(applyEffect && m_rewardUIs[i].GetUI(5) != null) {
                m_rewardUIs[i].GetUI(5).SetActive(targetIdx == i);
            }

            // Example with progress 10, 20, 30, 40 and uniqueCnt 25: entry 0 is reached and so is
            // 20, so only GetUI(3) is turned off; entry 1 is reached but 30 is not, so GetUI(2)
            // goes off and GetUI(3) on; entries 2 and 3 take the unreached branch.
            if(uniqueCnt >= reward.progress) {
                // For the first three milestones the claimed marker shows only while the next
                // milestone is still out of reach; the last entry has no next one.
                if(i < 3 && i + 1 < MBUserInfo.Instance.listCardBookReward.Count) {
                    if(uniqueCnt < MBUserInfo.Instance.listCardBookReward[i + 1].progress) {
                        if(m_rewardUIs[i].GetUI(2) != null)
                            m_rewardUIs[i].GetUI(2).SetActive(false);

                        if(m_rewardUIs[i].GetUI(3) != null)
                            m_rewardUIs[i].GetUI(3).SetActive(true);
                    }
                    else {
                        if(m_rewardUIs[i].GetUI(3) != null)
                            m_rewardUIs[i].GetUI(3).SetActive(false);
                    }
                }
                else {
                    if(m_rewardUIs[i].GetUI(2) != null)
                        m_rewardUIs[i].GetUI(2).SetActive(true);

                    if(m_rewardUIs[i].GetUI(3) != null)
                        m_rewardUIs[i].GetUI(3).SetActive(false);
                }

                m_rewardUIs[i].GetUI(7).SetActive(true);
                m_rewardUIs[i].GetUI(7).GetComponentInChildren<Animation>().playAutomatically = false;

                // The tag is stored per reward ID, so the animation plays only the first time a
                // reached reward is shown and is stopped on later calls.
                bool isTagged = EncryptedPlayerPrefs.GetInt("CARD_BOOK_REWARD_TAG_REWARDED" + reward.rewardId) > 0;

                if(!isTagged) {
                    EncryptedPlayerPrefs.SetInt("CARD_BOOK_REWARD_TAG_REWARDED" + reward.rewardId, 1);

                    m_rewardUIs[i].GetUI(7).GetComponentInChildren<Animation>().Play();
                }
                else {
                    m_rewardUIs[i].GetUI(7).GetComponentInChildren<Animation>().Stop();
                }

                m_rewardUIs[i].GetUI(7).SetActive(true);
            }
            else {
                m_rewardUIs[i].GetUI(7).SetActive(false);

                if(m_rewardUIs[i].GetUI(2) != null)
                    m_rewardUIs[i].GetUI(2).SetActive(true);

                if(m_rewardUIs[i].GetUI(3) != null)
                    m_rewardUIs[i].GetUI(3).SetActive(false);
            }
        }

        // Button i shows group i, bounded by both arrays; a group with no cards counts as
        // complete, since 0 >= 0 turns its effect on.
        for(int i = 0; i < m_listBtnUIs.Length && i < listCounter.Length; ++i) {
            var labelCnt = m_listBtnUIs[i].GetUI(0).GetComponent<UILabel>();
            var effect = m_listBtnUIs[i].GetUI(1);

            BookCounter counter = listCounter[i];
            if(counter.collectionCnt >= counter.totalCnt) {
                effect.SetActive(true);
            }
            else {
                effect.SetActive(false);
            }

            // The text reads collected/total, for example 3/12.
            labelCnt.text = string.Empty + counter.collectionCnt + "/" + counter.totalCnt;
        }
    }

    public void OnClickedCollectionRegion(GameObject clickedUi) {
        int selectIndex = -1;

        // The whole array is scanned, so if the same object appears twice the last index is used;
        // an unmatched click returns below.
        for(int i = 0; i < m_listBtnUIs.Length; ++i) {
            if(m_listBtnUIs[i].gameObject == clickedUi) {
                selectIndex = i;
            }
        }

        if(selectIndex < 0) {
            return;
        }

        MB_NATION_GROUP nationGroup = (MB_NATION_GROUP)selectIndex;

        // The button index serves both as the counter index and as the group ID for the title.
        OpenBook(listCounter[selectIndex], selectIndex);
    }
}

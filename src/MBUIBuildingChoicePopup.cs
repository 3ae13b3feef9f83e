/*
 * Shows a chosen card next to the deck cards of the same nation, lets the user pick one of them to
 * swap out, saves the new deck and closes. Awake caches the child widgets, and SetData then fills
 * the frames. OnClickedEquip builds the new deck list and hands it to UpdateSaveBuildingDeck. That
 * coroutine sets m_bUpdateInfo and goes through OnClickX into UpdateClose, which re-requests the
 * inventory, refreshes the land tab on m_objController and hides the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MBUIBuildingChoicePopup : MonoBehaviour
{
    public GameObject m_objController = null;

    UILabel m_lbTitle = null;
    UILabel m_lbBottom = null;

    UISprite m_sprArrow = null;

    /// <summary>
    /// Keys are child indices under "Change", so a child without a frame leaves a gap in the keys.
    /// </summary>
    Dictionary<int, MBCardFrame2> m_listChangeCardFrame = new Dictionary<int, MBCardFrame2>();
    MBCardFrame2 m_choiceCardFrame = null;

    MB_NATION m_emNation;

    bool m_bUpdateInfo = false;

    Transform m_root = null;

    void Awake()
    {
        m_root = transform.Find("Root");

        Transform bgListPanel = m_root.Find("BG");

        Transform changeListPanel = m_root.Find("Change");
        Transform choiceListPanel = m_root.Find("Choice");

        m_sprArrow = bgListPanel.Find("Sprite Arrow").GetComponent<UISprite>();

        m_lbTitle = bgListPanel.Find("Title Text").GetComponent<UILabel>();
        m_lbBottom = bgListPanel.Find("Bottom Text").GetComponent<UILabel>();

        for(int i=0;i<changeListPanel.childCount;i++) {
            MBCardFrame2 changeCardFrame = MBUtil.GetComponent<MBCardFrame2>(changeListPanel.GetChild(i).gameObject);
            if(changeCardFrame == null) {
                continue;
            }

            m_listChangeCardFrame.Add(i, changeCardFrame);
        }

        // Expects "Choice" to have at least one child.
        m_choiceCardFrame = MBUtil.GetComponent<MBCardFrame2>(choiceListPanel.GetChild(0).gameObject);

        m_bUpdateInfo = false;
    }

    
    void OnEnable()
    {
        if(m_root != null) {
            // Stopping any running tween first lets a reopened popup restart its slide cleanly.
            iTween.Stop(m_root.gameObject);

            // Starts 1000 units below and eases up to the local origin over 0.5 seconds.
            m_root.transform.localPosition = new Vector3(0f, -1000f, 0f);
            iTween.MoveTo(m_root.gameObject, iTween.Hash("position", Vector3.zero, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        }
    }

    public void SetData(MBInfoCard selectCard)
    {
        m_choiceCardFrame.SetCard(selectCard, 120);

        m_emNation = selectCard.nationCode;

        // Slots fill in order 0, 1, 2 and so on. If key 1 is missing, the index never moves past
        // 1, so only slot 0 is filled.
        int refreshCardSlotIndex = 0;

        for(int i=0;i<MBUserInfo.Instance.listCard.Count;i++) {
            MBInfoCard card = MBUserInfo.Instance.listCard[i];
            if(m_emNation != card.nationCode) {
                continue;
            }

            // A deck nation of 0 marks a card that is not placed in any deck.
            if(card.m_deckNation == 0) {
                continue;
            }

            if (m_listChangeCardFrame.ContainsKey(refreshCardSlotIndex)) {
                m_listChangeCardFrame[refreshCardSlotIndex].SetCard(card, 120);

                refreshCardSlotIndex++;
            }
        }
    }

    IEnumerator UpdateClose()
    {
        // Set only after a save. Awake is the only place that clears it, so it stays true on later
        // opens.
        if(m_bUpdateInfo == true) {
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuildingInven());
            MBUIBuildingTabLand landTap = m_objController.GetComponent<MBUIBuildingTabLand>();
            
            if(landTap != null) {
                landTap.ResetElements();
                landTap.UpdateElementData();
            }
            else {
                Debug.LogError("### Not Found MBUIBuildingTabLand.");
            }
        }
        else {
            yield return null;
        }
        
        MBUtilBuilding.ArrangementSolt_V2();
        gameObject.SetActive(false);
    }

    public void OnClickX()
    {
        StartCoroutine(UpdateClose());
    }

    IEnumerator UpdateSaveBuildingDeck(List<MBInfoCard> equipList)
    {
        yield return StartCoroutine(MBUtilBuilding.PlaySaveBuildingDeck2(this, equipList));

        // Tells UpdateClose to fetch the inventory and refresh the land tab before closing.
        m_bUpdateInfo = true;

        OnClickX();
    }

    public void OnClickedEquip(GameObject frame)
    {
        MBCardFrame2 refreshCardFrame = MBUtil.GetComponent<MBCardFrame2>(frame);
        
        if(refreshCardFrame != null) {
            List<MBInfoCard> equipList = new List<MBInfoCard>();
            for(int i=0;i<MBUserInfo.Instance.listCard.Count;i++)
            {
                MBInfoCard card = MBUserInfo.Instance.listCard[i];
                
                if(card == null) {
                    continue;
                }
                
                // The selected card is not yet in a deck. It gets the popup's nation here, on the
                // shared card object, before the save runs.
                if(card.m_deckNation == 0) {
                    if(m_choiceCardFrame.m_infoCard.m_i64InvenId == card.m_i64InvenId) {
                        card.m_deckNation = (int)m_emNation;
                        equipList.Add(card);
                    }
                }
                else {
                    // Leaving out the clicked frame's card is what swaps it for the selected one.
                    if(refreshCardFrame.m_infoCard.m_i64InvenId == card.m_i64InvenId) {
                        continue;
                    }
                    
                    equipList.Add(MBUserInfo.Instance.listCard[i]);
                }
            }

            MBUtilBuilding.ArrangementSolt_V2();

            StartCoroutine(UpdateSaveBuildingDeck(equipList));
        }
    }
}

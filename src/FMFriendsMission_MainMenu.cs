/*
 * Drives the main-menu friends-mission button, its dropdown list of missions and an all-done
 * popup. A click toggles whichever panel applies, plays an icon animation, then blocks further
 * clicks for half a second through co_BtnTimer. Opening the list first fetches the in-use
 * character's missions from the server. It then fills up to four list items by their table line
 * and sizes the background to the widest description. List items call FoldPopup back after a move.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FMFriendsMission_MainMenu : MonoBehaviour
{
    // Inspector UI.. ============================================================================
    public GameObject m_goFriendsMissionButton;
    public GameObject m_goFriendsMissionPopup;
    public GameObject m_donePopup;

    public FMFriendsMissionListItem[] m_FriendsMissionListItem = new FMFriendsMissionListItem[4];

    public Animator m_animator;
    public UISprite m_sprBg;
    public UIGrid m_grid;
    //===========================================================================================

    private bool m_isRequestCharacterMissionList;
    /// <summary>
    /// True while co_BtnTimer is waiting, so at most one timer runs at a time.
    /// </summary>
    private bool m_isActiveBtnCoroutine;

    /// <summary>
    /// Cleared after each handled click and set back by co_BtnTimer 0.5 seconds later.
    /// </summary>
    private bool m_isEnableClick = true;

    // Use this for initialization
    void Awake()
    {
        m_goFriendsMissionButton.SetActive(true);
        m_goFriendsMissionPopup.SetActive(false);
        m_donePopup.SetActive(false);
    }

    /// <summary>
    /// false hides everything. true shows only the button and runs SetIdle on the main frame's
    /// coroutine runner, when one exists, rather than on this component.
    /// </summary>
    public void InitUI(bool bActive)
    {
        if(bActive == false)
        {
            m_goFriendsMissionButton.SetActive(false);
            m_goFriendsMissionPopup.SetActive(false);
            m_donePopup.SetActive(false);
        }
        else
        {
            m_goFriendsMissionButton.SetActive(true);
            m_goFriendsMissionPopup.SetActive(false);
            m_donePopup.SetActive(false);

            if (MBGlobal.Instance().m_MainFrame != null)
                MBGlobal.Instance().m_MainFrame.StartCoroutine(SetIdle());
        }
    }

    /// <summary>
    /// Waits one frame at a time until the animator's object is active in the hierarchy, then plays
    /// idle.
    /// </summary>
    IEnumerator SetIdle()
    {
        bool bCheckActive = false;

        while (bCheckActive == false)
        {
            if (m_animator != null && m_animator.gameObject != null)
            {
                if (m_animator.gameObject.activeInHierarchy == false)
                    yield return null;
                else
                {
                    break;
                }

            }
            else
                yield return null;
        }

        m_animator.Play("idle");
    }

    public void onClickedFriendsMissionIcon()
    {
        // Clicks are ignored while the mission list request is in flight.
        if (m_isRequestCharacterMissionList)
            return;

        // A blocked click is dropped, but it makes sure a timer is running to re-enable clicks.
        if (!m_isEnableClick)
        {
            if(!m_isActiveBtnCoroutine)
                StartCoroutine(co_BtnTimer());

            return;
        }     

        // Both states are read before anything is toggled.
        bool bOpenFriendsMissionMiniPopup = m_goFriendsMissionPopup.activeInHierarchy;
        bool bDonePopup = m_donePopup.activeInHierarchy;

        if (bOpenFriendsMissionMiniPopup == false)
        {
            m_animator.Play("FriendsMission_icon_1_ani");

            // With the list closed, any unclaimed mission opens the list. When every mission is
            // claimed, the done popup is toggled instead.
            if (isAllClearFriendsMission() == false)
            {
                StartCoroutine(co_OpenFriendsMissionMiniPopup());
            }               
            else
            {
                if (bDonePopup == false)
                {
                    m_donePopup.SetActive(true);
                }
                else if(bDonePopup == true)
                {
                    m_animator.Play("FriendsMission_icon_2_ani");
                    m_donePopup.SetActive(false);
                }
            }
        }
        else if(bOpenFriendsMissionMiniPopup == true)
        {
            m_animator.Play("FriendsMission_icon_2_ani");
            m_goFriendsMissionPopup.SetActive(false);
        }
        else if (bDonePopup == true)
        {
            m_animator.Play("FriendsMission_icon_2_ani");
            m_donePopup.SetActive(false);
        }

        m_isEnableClick = false;

        if (!m_isActiveBtnCoroutine)
            StartCoroutine(co_BtnTimer());
    }

    public bool isOpen()
    {
        return m_goFriendsMissionPopup.activeInHierarchy;
    }

    IEnumerator co_BtnTimer()
    {
        m_isActiveBtnCoroutine = true;

        yield return new WaitForSeconds(0.5f);

        m_isActiveBtnCoroutine = false;
        m_isEnableClick = true;
    }

    /// <summary>
    /// Called by a list item after it navigates away.
    /// </summary>
    public void FoldPopup()
    {
        m_animator.Play("idle");
        m_goFriendsMissionPopup.SetActive(false);
    }

    IEnumerator co_OpenFriendsMissionMiniPopup()
    {
        m_isRequestCharacterMissionList = true;

        // Waits for the list request, then reads the in-use character's mission list.
        yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterMissionList(MBUserInfo.Instance.usingCharacter, false));

        List<FMFriendsMissionInfo> listFriendsMission = MBUserInfo.Instance.usingCharacter.m_listFriendsMissionInfo;

        // Slots are filled only for one to four missions; otherwise the popup opens with its
        // previous contents. Slots past the mission count are hidden.
        if (listFriendsMission.Count > 0 && listFriendsMission.Count <= 4)
        {
            for (int i = listFriendsMission.Count; i < 4; ++i)
            {
                m_FriendsMissionListItem[i].gameObject.SetActive(false);
            }

            float maxWidth = 0.0f;
            for (int i = 0; i < listFriendsMission.Count; ++i)
            {
                FMFriendsMissionData tableData = FMFriendsMissionData.GetDataById(listFriendsMission[i].m_nID);
                int indexListItem = tableData.m_nLine - 1;
                
                m_FriendsMissionListItem[indexListItem].SetData(MBUserInfo.Instance.usingCharacter, listFriendsMission[i], true, null, null, this);

                if (maxWidth < m_FriendsMissionListItem[indexListItem].m_lbInfo.printedSize.x)
                    maxWidth = m_FriendsMissionListItem[indexListItem].m_lbInfo.printedSize.x;
            }

            // For example, a widest label of 300 gives a width of 570, and three missions with
            // 60-pixel cells give a height of 210.
            m_sprBg.width = (int)maxWidth + 270;
            m_sprBg.height = (int)m_grid.cellHeight * listFriendsMission.Count + 30;
        }

        m_goFriendsMissionPopup.SetActive(true);

        m_isRequestCharacterMissionList = false;
    }

    // 전체 미션 완료 여부 확인
    public bool isAllClearFriendsMission()
    {
        // True only when every mission has REWARD status; an empty list also counts as all clear.
        List<FMFriendsMissionInfo> listFriendsMission = MBUserInfo.Instance.usingCharacter.m_listFriendsMissionInfo;

        for (int i = 0; i < listFriendsMission.Count; ++i)
        {
            if (listFriendsMission[i].m_nReward != (int)FMFriendsMissionInfo.CountStatus.REWARD)
                return false;
        }

        return true;
    }
}

/*
 * Runs the in-game mission popup: it picks the UI subtree for the current challenge type, fills
 * nation icons, titles, contents and reward labels from MissionLandInfo entries, and animates
 * per-land progress and group completion. SetNation builds m_listGroupOrder (one slot per nonzero
 * land id in each group), and SetContentsMission fills those slots with owners, rebuilds the
 * manager's m_listMissionKey and decides which groups are complete. PlayMainMision and
 * PlayFirstSuccessMainMision open the popup, wait on DelayFunc timers, close it and call
 * ActionFinishCheck, which may start a NOTOLL payout before the manager's current action is
 * finished. Much state lives on the MBGamePlayManager singleton (mission key list and key struct
 * array), and the result depends on the order in which these timed callbacks fire.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class MBInGameMission : MonoBehaviour {

    /// <summary>
    /// Phase flag for SetContentsMission and its follow-ups: FirstOn treats every slot as unowned
    /// and lays out mission keys, FirstOff evaluates finished groups and queues their success
    /// display, and Default is the ordinary update that can replay the whole popup.
    /// </summary>
    public enum FM_Mission_State
    {
        Default = 0,
        FirstOn = 1,
        FirstOff = 2
    }

    /// <summary>
    /// Replaced wholesale by ChangeData; SetNation and SetContentsMission index it by group number,
    /// so it must hold at least m_nGroupCnt entries or those loops throw.
    /// </summary>
    public List<MissionLandInfo> m_listLandInfo = new List<MissionLandInfo>();
    
	private GameObject m_objMainMissionParent;
	private GameObject m_objMainMission;
	private GameObject m_objSubMission;
	private GameObject m_objSuccessMission;
	private GameObject m_objMissionBtn;
	private GameObject m_objCloseBtn;
	/// <summary>
	/// While true in speed mode, PlaySubMission keeps the close-mission object hidden whatever the
	/// popup's visibility.
	/// </summary>
	private bool bReadyMission = false;
    public bool IsReadyMission
    {
        get { return bReadyMission; }
        set { bReadyMission = value; }
    }

    public int m_nOriCurType = 0;
    /// <summary>
    /// Challenge type compared against eChallengeType values; SetObjMainMission turns 0 into
    /// NATION_BIRTHDAY and uses the value to find the child "MissionType{n}", so 7 selects
    /// "MissionType7".
    /// </summary>
    public int m_nCurType = 0;
    /// <summary>
    /// Group count: SetNation reads this many land-info entries, and under DIFFRENT_NATION the
    /// mission ends once nEndCnt reaches it.
    /// </summary>
    public int m_nGroupCnt = 0;
    public int m_nMissionId = 0;
    /// <summary>
    /// Reward type, amount and order are read only by the default branch of ActionFinishCheck,
    /// where a NOTOLL reward makes m_nRewardOrder, cast to MB_CHESSMAN, the team anchor for
    /// MoneyToAllPlay.
    /// </summary>
    public int m_nRewardType = 0;
    public double m_dRewardAmount = 0;
    public int m_nRewardOrder = 0;
    /// <summary>
    /// Set by PlaySuccessMision; once true, that method clears every mission key and
    /// ActionFinishCheck may start a payout.
    /// </summary>
    public bool m_bMissionEnd = false;
    /// <summary>
    /// Indexed by slot position within a group (0 to 2, matching the three land-id fields); an
    /// entry becomes true once a NOTOLL payout for that position has been started.
    /// </summary>
    private bool[] m_bType3Success = new bool[3] { false, false, false };
    /// <summary>
    /// Outer list has one entry per group, inner list one entry per nonzero land id in that group;
    /// each entry holds the owning player's order or MB_CHESSMAN.NULL while unowned.
    /// </summary>
    public List<List<MB_CHESSMAN> > m_listGroupOrder;
    /// <summary>
    /// Counts PlaySuccessMision calls under DIFFRENT_NATION, success or failure alike.
    /// </summary>
    public int nEndCnt = 0;

    private Animator m_AnimPopup;
    private float fSuccessTime = 1f;
    /// <summary>
    /// Copied from the last PlaySuccessMision result for non-DIFFRENT_NATION types; the nation
    /// branch of ActionFinishCheck pays out only when it is true.
    /// </summary>
    private bool m_bMissionSuccess = false;
    private GameObject m_objEventTutorial = null;
    /// <summary>
    /// Pending star-icon changes: the two add fields and the remove list are applied and then reset
    /// by SetMissionStar, so a change queued here shows only when that method next runs.
    /// </summary>
    public MB_CHESSMAN eAddStarOrder = MB_CHESSMAN.NULL;
    public MB_CHESSMAN eAddStarOrder2 = MB_CHESSMAN.NULL;
    public List<MB_CHESSMAN> eRemoveStarOrders = new List<MB_CHESSMAN>();
    /// <summary>
    /// Assigned in the inspector or, in speed mode only, looked up under "Mission_Close" in Start;
    /// every use goes through SetCloseMission, which tolerates null.
    /// </summary>
    public GameObject m_objCloseMission;

    /// <summary>
    /// Returns true for types 4, 7, 8 and 9, the types that share the single-panel reward layout in
    /// SetRewardText and the success path in MissionEnd; type 5, for example, returns false.
    /// </summary>
    public bool IsUiTypeCheck()
    {
        bool bCheck = false;
        if (m_nCurType == 4 || m_nCurType == 7 || m_nCurType == 8 || m_nCurType == 9)
        {
            bCheck = true;
        }
        return bCheck;
    }

    /// <summary>
    /// Pairs a player order with a land id; AddSuccessMission fills one per owned land.
    /// </summary>
    public class SuccessMission
    {
        public int nOrder;
        public int nLandId;
    }
    /// <summary>
    /// Land ids whose owner was recorded in SetContentsMission; DeleteSuccessMissionIcon matches
    /// mission key slots against it. Created in Start, so calls before Start would hit a null list.
    /// </summary>
    private List<int> listSuccessLandId;

    /// <summary>
    /// True while a popup sequence plays; both click handlers return at once while it is set, so
    /// the player cannot toggle the popup mid-animation.
    /// </summary>
    private bool bMissionEffecting = false;
    public bool IsMissionEffecting
    {
        get { return bMissionEffecting; }
        set { bMissionEffecting = value; }
    }

    /// <summary>
    /// Caches the named children, hides every child, resets the group-order and star state, and
    /// moves the mission button out of this panel; transform.Find returns null for a missing name,
    /// so each .gameObject here throws if the prefab lacks that child.
    /// </summary>
    void Start()
    {
        bReadyMission = false;

        listSuccessLandId = new List<int>();

        m_objSuccessMission = transform.Find("SuccessMission").gameObject;
        m_objMissionBtn = transform.Find("MissionBtn").gameObject;
        // Sets the mission button panel's depth to 10 before it is moved to the parent below.
        m_objMissionBtn.GetComponent<UIPanel>().depth = 10; 
        m_objCloseBtn = transform.Find("X_btn").gameObject;
        m_objCloseBtn.SetActive( false );

        m_objEventTutorial = transform.Find("Event_1").gameObject;
        if(m_listGroupOrder == null)
        {
            m_listGroupOrder = new List<List<MB_CHESSMAN> >();
        }
        else
        {
            m_listGroupOrder.Clear();
        }

        // Runs before the button is re-parented, so the mission button, close button and tutorial
        // child all start hidden along with the mission type subtrees.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // Looks for the speed-mode close object only when the inspector left it empty; in other
        // modes the field keeps whatever was assigned.
        if( MBGlobal.Instance().IsSpeed && m_objCloseMission == null )
        {
            Transform missionClose = transform.Find( "Mission_Close" );
            if( missionClose != null )
            {
                m_objCloseMission = missionClose.gameObject;
            }
        }

        // When no game scene exists yet, m_AnimPopup stays null; PlaySubMission uses it when the
        // popup opens automatically.
        if ( MBGamePlayManager.Instance().m_SceneGame != null )
        {
            m_AnimPopup = MBGamePlayManager.Instance().m_SceneGame.m_objPopupMission.transform.GetComponent<Animator>();
        }
        // After this the button is no longer a child of this transform, so
        // transform.Find("MissionBtn") would miss it; it is reached only through the cached field
        // and MissionBtnOnOff.
        m_objMissionBtn.transform.parent = transform.parent;
        eAddStarOrder = MB_CHESSMAN.NULL;
        eAddStarOrder2 = MB_CHESSMAN.NULL;
        eRemoveStarOrders.Clear();
        SetCloseMission(false);
    }

    public void SetCloseMission( bool _bVisible )
    {
        if( m_objCloseMission != null )
        {
            m_objCloseMission.SetActive( _bVisible );
        }
    }

    /// <summary>
    /// Loads the shared tutorial balloon once onto the manager under the game UI, then on every
    /// call moves it to local zero; showing and hiding happen only when it carries
    /// FMBalloonEventTutorial, and showing also restarts its animation.
    /// </summary>
    public void ShowTutorialBalloon(bool bShow)
    {
        string strRes = MBGameDiceButton.GetEventTutorialResName();
        int zOrder = 0;

        if( MBGamePlayManager.Instance().m_objEventTutorial == null )
        {
            MBGamePlayManager.Instance().m_objEventTutorial = MBUtil.LoadPrefabInitTransform( strRes, MBGamePlayManager.Instance().m_SceneGame.m_objGameUI );
        }

        Vector3 vPos = Vector3.zero;

        MBGamePlayManager.Instance().m_objEventTutorial.transform.localPosition = vPos;
        
        FMBalloonEventTutorial tutorialClass = MBGamePlayManager.Instance().m_objEventTutorial.GetComponent<FMBalloonEventTutorial>();
        
        if( tutorialClass != null )
        {
            MBGamePlayManager.Instance().m_objEventTutorial.SetActive( bShow );
            if (bShow)
            {
                tutorialClass.PlayAnim(MB_POPUP_TYPE.NULL, 0);
            }
        }
    }

	/// <summary>
	/// Picks the "MissionType{m_nCurType}" subtree, turns on all of MainMission's children and then
	/// hides the inner markers, icons and texts so later calls (SetMissionImg, SetContentsMission,
	/// PlaySuccessMision) switch on only what applies. It must run before those calls because they
	/// use m_objMainMission.
	/// </summary>
	public void SetObjMainMission()
    {

        if (m_nCurType == 0)
        {
            m_nCurType = (int)eChallengeType.NATION_BIRTHDAY;
        }

        string strIndex = string.Format("MissionType{0}", m_nCurType);
        m_objMainMissionParent = transform.Find(strIndex).gameObject;

        m_objMainMission = transform.Find(strIndex + "/MainMission").gameObject;
        // Nation birthday and set share one layout: success marks, completion marks and nation
        // icons are hidden until ownership or results are known.
        if (m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || m_nCurType == (int)eChallengeType.NATION_SET)
        {
            for (int i = 0; i < m_objMainMission.transform.childCount; i++)
            {
                m_objMainMission.transform.GetChild(i).gameObject.SetActive(true);
            }

            GameObject objMissionSuccess = m_objMainMission.transform.Find("MissionSuccess").gameObject;
            GameObject objMissionComplete = m_objMainMission.transform.Find("MissionComplete").gameObject;
            for (int i = 0; i < objMissionSuccess.transform.childCount; i++)
            {
                objMissionSuccess.transform.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < objMissionComplete.transform.childCount; i++)
            {
                objMissionComplete.transform.GetChild(i).gameObject.SetActive(false);
            }

            GameObject objMissionImg = m_objMainMission.transform.Find("MissionImg").gameObject;
            for (int i = 0; i < objMissionImg.transform.childCount; i++)
            {
                objMissionImg.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        else if (m_nCurType == (int)eChallengeType.DIFFRENT_NATION)
        {
            for (int i = 0; i < m_objMainMission.transform.childCount; i++)
            {
                m_objMainMission.transform.GetChild(i).gameObject.SetActive(true);
            }
            
            // DIFFRENT_NATION lays groups out as Group1 to Group{m_nGroupCnt}; with m_nGroupCnt 2
            // only Group1 and Group2 are reset, and any other group keeps its prior state.
            for (int i = 0; i < m_nGroupCnt; i++)
            {
                string strGrpName = string.Format("Group{0}", i + 1);
                GameObject objMissionImg = m_objMainMission.transform.Find(strGrpName + "/MissionImg").gameObject;
                for (int k = 0; k < objMissionImg.transform.childCount; k++)
                {
                    objMissionImg.transform.GetChild(k).gameObject.SetActive(false);
                }
                GameObject objMissionText = m_objMainMission.transform.Find(strGrpName + "/MissionText").gameObject;
                for (int k = 0; k < objMissionText.transform.childCount; k++)
                {
                    objMissionText.transform.GetChild(k).gameObject.SetActive(false);
                }
                GameObject objMissionComplete = m_objMainMission.transform.Find(strGrpName + "/MissionComplete").gameObject;
                for (int k = 0; k < objMissionComplete.transform.childCount; k++)
                {
                    objMissionComplete.transform.GetChild(k).gameObject.SetActive(false);
                }
            }
        }
        else if( m_nCurType == (int)eChallengeType.PAY_MONEY || m_nCurType == (int)eChallengeType.LIVE_MONEY
            || m_nCurType == (int)eChallengeType.RECEIVE_TOLL || m_nCurType == (int)eChallengeType.GRAB_LAND
            || m_nCurType == (int)eChallengeType.REMOVE_LANDMARK || m_nCurType == (int)eChallengeType.REMOVE_BANK )
        {
            for (int i = 0; i < m_objMainMission.transform.childCount; i++)
            {
                m_objMainMission.transform.GetChild(i).gameObject.SetActive(true);
            }

            GameObject objMissionComplete = m_objMainMission.transform.Find("MissionComplete").gameObject;
            GameObject objMissionText = m_objMainMission.transform.Find("MissionText").gameObject;
            m_objMainMission.transform.Find("Bg1").gameObject.SetActive(true);

            for (int i = 0; i < objMissionComplete.transform.childCount; i++)
            {
                objMissionComplete.transform.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < objMissionText.transform.childCount; i++)
            {
                objMissionText.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    
    // MissionData 변경 하는 부분
    public void ChangeData(List<MissionLandInfo> _missionData)
    {
        m_listLandInfo = _missionData;
    }

	/// <summary>
	/// Reloads land info from the manager and rebuilds m_listGroupOrder: for each group it keeps
	/// only nonzero land ids, so ids (12, 0, 30) give lands [12, 30] and order slots [NULL, NULL].
	/// For other challenge types the group list is just cleared and SetMissionImg is not called.
	/// </summary>
	public void SetNation()
	{
		List<List<int> > m_listNation = new List<List<int>>();
        ChangeData(MBGamePlayManager.Instance().m_listMissionInfoData);

        if(m_listGroupOrder == null)
        {
            m_listGroupOrder = new List<List<MB_CHESSMAN> >();
        }
        else
        {
            m_listGroupOrder.Clear();
        }

        switch(m_nCurType)
        {
			case (int)eChallengeType.NATION_BIRTHDAY:
			case (int)eChallengeType.NATION_SET:
			case (int)eChallengeType.DIFFRENT_NATION:
			for (int i = 0; i < m_nGroupCnt; i++)
            {
                // Indexes by group, so m_listLandInfo needs at least m_nGroupCnt entries or this
                // throws ArgumentOutOfRangeException.
                MissionLandInfo landinfo = m_listLandInfo[i];
                List<int> list = new List<int>();
                List<MB_CHESSMAN> listOrder = new List<MB_CHESSMAN>();
                if (landinfo.nLandId1 != 0)
                {
                    list.Add(landinfo.nLandId1);
                }

                if (landinfo.nLandId2 != 0)
                {
                    list.Add(landinfo.nLandId2);
                }
                
                if (landinfo.nLandId3 != 0)
                {
                    list.Add(landinfo.nLandId3);
                }
           
                m_listNation.Add(list);

                for(int j = 0; j < list.Count; j++)
                {
                    listOrder.Add(MB_CHESSMAN.NULL);
                }
                m_listGroupOrder.Add(listOrder);
            }
            // Also replaces the manager's mission key list with a new empty one as its first step.
            SetMissionImg(m_listNation);
            break;
        }
    }

	/// <summary>
	/// Clears mission keys in two places: first the id list, turning off m_bMission on each keyed
	/// land, then every slot of the key struct array, which is set to land 0 and has its object
	/// destroyed. Land number 0 marks an empty slot, so no land lookup happens for it.
	/// </summary>
	public void AllMissionKeyDelete()
	{
		if(MBGamePlayManager.Instance().m_listMissionKey != null)
		{	
			for(int i = 0; i < MBGamePlayManager.Instance().m_listMissionKey.Count; i++)
			{
                // The land returned by GetLandById is used without a null check, so every id in
                // the key list must name an existing land.
                MBLand curLand = MBLandManager.Instance().GetLandById(MBGamePlayManager.Instance().m_listMissionKey[i]);
                curLand.m_bMission = false;
			}
			MBGamePlayManager.Instance().m_listMissionKey.Clear();
		}
		
		if (MBGamePlayManager.Instance().m_missionkeyStructArr != null)
		{
			for(int k = 0; k < MBGamePlayManager.Instance().m_missionkeyStructArr.Length; k++)
            {
                int nLandNum = MBGamePlayManager.Instance().m_missionkeyStructArr[k].GetLandNum();
                if( nLandNum != 0 )
                {
                    MBLand curLand = MBLandManager.Instance().GetLandById( nLandNum );
                    curLand.m_bMission = false;
                    
                }
                MBGamePlayManager.Instance().m_missionkeyStructArr[k].SetLandNum(0);
                MBGamePlayManager.Instance().m_missionkeyStructArr[k].DestoryObj();
            }
		}
	}

    /// <summary>
    /// Empties every key struct slot, then puts key i into slot i and loads its gold key object; a
    /// key with no slot (index at or past the array length) gets no object, so four keys and three
    /// slots leave the fourth unplaced.
    /// </summary>
    public void MissionKeySet(FM_Mission_State _emissionState = FM_Mission_State.Default)
    {
        Debug.Log1("MissionKeySet");

        if (MBGamePlayManager.Instance().m_listMissionKey != null)
        {
            //모두 0으로 초기화시킨다.
            if (MBGamePlayManager.Instance().m_missionkeyStructArr != null)
            {
                for (int i = 0; i < MBGamePlayManager.Instance().m_missionkeyStructArr.Length; i++)
                {
                    MBGamePlayManager.Instance().m_missionkeyStructArr[i].SetLandNum( 0 );
                    MBGamePlayManager.Instance().m_missionkeyStructArr[i].DestoryObj();
                }
            }

            List<int> listMissionkey = MBGamePlayManager.Instance().m_listMissionKey;
            for (int i = 0; i < listMissionkey.Count; i++)
            {
                int nLandId = listMissionkey[i];
                // 현재값이랑 같으면 안하고 다르면 한다. 중복 생성 방지를 위한....
                if( MBGamePlayManager.Instance().m_missionkeyStructArr.Length > i && MBGamePlayManager.Instance().m_missionkeyStructArr[i].GetLandNum() != nLandId )
                {
                    MBGamePlayManager.Instance().m_missionkeyStructArr[i].SetLandNum( nLandId );

                    MBLand curLand = MBLandManager.Instance().GetLandById( nLandId );

                    MBGamePlayManager.Instance().LoadGoldKeyObject( curLand, true, nLandId );
					// Only the Default state swaps the key texture to the land tile, and only for
					// nation birthday or set types; the type is read through the manager's
					// m_MissionClass rather than this instance.
					if (_emissionState == FM_Mission_State.Default) {
						if (MBGamePlayManager.Instance ().m_MissionClass.m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || MBGamePlayManager.Instance ().m_MissionClass.m_nCurType == (int)eChallengeType.NATION_SET) {
							MB_LAND_TILE curLandTile = MBLandManager.Instance ().GetLandTile (curLand);
							MBGamePlayManager.Instance ().m_missionkeyStructArr [i].SetChangeTexture (curLandTile);
						}
					}
                    
                }
            }
        }
    }
        
	/// <summary>
	/// Resets the manager's key list to a new empty list, then fills each nation icon sprite and
	/// label from the land's nation sprite and board name. Nation birthday and set address children
	/// by slot (Mission{j+1}); DIFFRENT_NATION addresses them by group, so every land of a group
	/// writes the same icon and label and the last land in the group is what shows.
	/// </summary>
	public void SetMissionImg(List<List<int> > listLand)
	{
        MBGamePlayManager.Instance().m_listMissionKey = new List<int>();
		switch(m_nCurType)
		{
			case (int)eChallengeType.NATION_BIRTHDAY:
			case (int)eChallengeType.NATION_SET:
			case (int)eChallengeType.DIFFRENT_NATION:
			for (int i = 0; i< listLand.Count; i++)
			{
                for (int j = 0; j < listLand[i].Count; j++)
                {
				    MBLand tempLand = MBLandManager.Instance().GetLandById(listLand[i][j]);
                
                    string strIcon = string.Empty;
                    string strText = string.Empty;

                    if (m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || m_nCurType == (int)eChallengeType.NATION_SET)
                    {
                        strIcon = string.Format("MissionImg/Mission{0}", j + 1 );
                        strText = string.Format("MissionImg/MissionText{0}", j + 1 );
                    }
                    else if (m_nCurType == (int)eChallengeType.DIFFRENT_NATION)
                    {
                        strIcon = string.Format("Group{0}/MissionImg/Mission", i + 1);
                        strText = string.Format("Group{0}/MissionText/NationName", i + 1);
                    }

				    // Find is called twice on the same path; both calls assume the icon exists
				    // under m_objMainMission, which SetObjMainMission must have set.
				    m_objMainMission.transform.Find(strIcon).gameObject.SetActive(true);
                    UISprite spr_Nation = m_objMainMission.transform.Find(strIcon).GetComponent<UISprite>();
                    spr_Nation.spriteName = tempLand.obj_LandData.m_objNation.m_strSpriteName;
					
                    UILabel nationName = m_objMainMission.transform.Find(strText).GetComponent<UILabel>();
                    nationName.text = tempLand.obj_LandData.str_BoardName;
                    nationName.gameObject.SetActive(true);
                    
                    if (m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || m_nCurType == (int)eChallengeType.NATION_SET)
                    {
                        m_objMainMission.transform.Find("MissionImg/bg1").gameObject.SetActive(true);
			        }
				}
            }
            break;
        }
    }

	/// <summary>
	/// Ignored while a sequence plays; raises the manager's close-clicked flag, lowers it again
	/// after one second through DelayFunc, and hides the popup without the auto effects.
	/// </summary>
	public void OnclickedMissionOff()
	{
		if(bMissionEffecting)
			return;

		MBGamePlayManager.Instance().m_bMissionCloseClicked = true;
		MBGlobal.Instance().DelayFunc(1f, delegate()
			{
				MBGamePlayManager.Instance().m_bMissionCloseClicked = false;
			});
        PlaySubMission(false, false);
    }

	/// <summary>
	/// Acts as a toggle keyed on Bg_Black: if that child is active the popup closes through the off
	/// handler, otherwise it opens as a clicked popup, which is the only path that shows the X
	/// button.
	/// </summary>
	public void OnclickedMissionOn()
	{
		if(bMissionEffecting)
			return;

        if (isOpenMissionPopup())
        {
            OnclickedMissionOff();
        }
        else
        {
            PlaySubMission(true, false, true);
        }
    }
    
    //MissionData가 바뀔때 순서도 바뀔 수 있기때문에...
    public void SetContentsText(int nTotalRewardType, int nTargetCnt)
    {
        string strText = string.Empty;
        string strCnt = string.Empty;
        switch (m_nCurType)
        {
            case (int)eChallengeType.PAY_MONEY:
                strText = MBText.ingame_popup_mission_content4;
                strCnt = MBText.ingame_popup_mission_content_count4;
                break;
            case (int)eChallengeType.RECEIVE_TOLL:
                strText = MBText.ingame_popup_mission_content7;
                strCnt = MBText.ingame_popup_mission_content_count7;
                break;
            case (int)eChallengeType.GRAB_LAND:
                strText = MBText.ingame_popup_mission_content8;
                strCnt = MBText.ingame_popup_mission_content_count8;
                break;
            case (int)eChallengeType.REMOVE_BANK:
                strText = MBText.ingame_popup_mission_content9;
                break;
        }

        //type9일때 별도로 그리는 부분

        if( nTotalRewardType == 9 )
        {
            UILabel lblcontents = m_objMainMission.transform.Find("MissionText/MissionContents_2").GetComponent<UILabel>();
            lblcontents.text = strText;
            lblcontents.gameObject.SetActive(true);
        }
        else
        {
            UILabel lblcontents1 = m_objMainMission.transform.Find("MissionText/MissionContents_1").GetComponent<UILabel>();
            lblcontents1.text = strText;
            lblcontents1.gameObject.SetActive(true);

            UILabel lblcontents1_num = m_objMainMission.transform.Find("MissionText/MissionContents_1/MissionContents_number").GetComponent<UILabel>();
            lblcontents1_num.text = string.Format(strCnt, nTargetCnt );
            lblcontents1_num.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Chooses the title by type; LIVE_MONEY, REMOVE_LANDMARK and any unlisted type all use title5.
    /// The label sits at Title/text under this panel.
    /// </summary>
    public void SetTitleText()
    {
        string strTitle = string.Empty;
        switch (m_nCurType)
        {
            case (int)eChallengeType.NATION_BIRTHDAY:
                strTitle = MBText.ingame_popup_mission_title1;
                break;
            case (int)eChallengeType.NATION_SET:
                strTitle = MBText.ingame_popup_mission_title2;
                break;
            case (int)eChallengeType.DIFFRENT_NATION:
                strTitle = MBText.ingame_popup_mission_title3;
                break;
            case (int)eChallengeType.PAY_MONEY:
                strTitle = MBText.ingame_popup_mission_title4;
                break;
            case (int)eChallengeType.LIVE_MONEY:
                strTitle = MBText.ingame_popup_mission_title5;
                break;
            case (int)eChallengeType.REMOVE_LANDMARK:
                strTitle = MBText.ingame_popup_mission_title5;
                break;
            case (int)eChallengeType.RECEIVE_TOLL:
                strTitle = MBText.ingame_popup_mission_title7;
                break;
            case (int)eChallengeType.GRAB_LAND:
                strTitle = MBText.ingame_popup_mission_title8;
                break;
            case (int)eChallengeType.REMOVE_BANK:
                strTitle = MBText.ingame_popup_mission_title9;
                break;
            default:
                strTitle = MBText.ingame_popup_mission_title5;
                break;            
        }

        Transform objTitle = transform.Find("Title").Find("text");
        objTitle.GetComponent<UILabel>().text = strTitle;
    }

    /// <summary>
    /// Three cases: types below 4 read rewards from each land-info entry, IsUiTypeCheck types use
    /// the totals passed in, and the rest (such as 5 or 6) change no label at all.
    /// </summary>
    public void SetRewardText( int _nTotalRewardType, double _dTotalRewardAmount )
    {
        if (m_nCurType < 4)
        {
            GameObject objMissonTextRoot = null;
            // Nation birthday and set hide every MissionText child first, then show only the
            // reward heading and bg2 before the reward line is filled.
            if (m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || m_nCurType == (int)eChallengeType.NATION_SET)
            {
                objMissonTextRoot = m_objMainMission.transform.Find("MissionText").gameObject;
                for (int k = 0; k < objMissonTextRoot.transform.childCount; k++)
                {
                    objMissonTextRoot.transform.GetChild(k).gameObject.SetActive(false);
                }

                m_objMainMission.transform.Find("MissionText/reward").gameObject.SetActive(true);
                m_objMainMission.transform.Find("MissionText/bg2").gameObject.SetActive(true);
            }
            else
            {
                // Iterates m_listLandInfo.Count rather than m_nGroupCnt, so every land-info entry
                // needs a matching Group{i+1}/MissionText or Find returns null and this throws.
                for (int i = 0; i < m_listLandInfo.Count; i++)
                {
                    objMissonTextRoot = m_objMainMission.transform.Find("Group" + (i + 1) + "/MissionText").gameObject;
                    for (int k = 0; k < objMissonTextRoot.transform.childCount; k++)
                    {
                        objMissonTextRoot.transform.GetChild(k).gameObject.SetActive(false);
                    }
                    objMissonTextRoot.transform.Find("NationName").gameObject.SetActive(true);
                }
            }

            for (int i = 0; i < m_listLandInfo.Count; i++)
            {

                // For nation birthday and set, every pass reads entry 0 and writes the same
                // labels, so the result is as if the loop ran once.
                if (m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || m_nCurType == (int)eChallengeType.NATION_SET)
                {
                    if (m_listLandInfo[0].nRewardType == (int)eMissionRewardType.CASH)
                    {
                        UILabel contents = m_objMainMission.transform.Find("MissionText/MissionReward_1").GetComponent<UILabel>();
                        contents.gameObject.SetActive(true);
                        contents.text = MBText.ingame_popup_mission_reward_text1;

                        UILabel contents_num = m_objMainMission.transform.Find("MissionText/MissionReward_1/MissionReward_number").GetComponent<UILabel>();
                        contents_num.gameObject.SetActive(true);
                        contents_num.text = string.Format(MBText.ingame_popup_mission_reward_count1, m_listLandInfo[0].dRewardAmount);
                    }
                    else
                    {
                        string strMsg = string.Empty;
                        string strMoneyText = string.Empty;
                        UILabel contents2 = m_objMainMission.transform.Find("MissionText/MissionReward_2").GetComponent<UILabel>();
                        contents2.gameObject.SetActive(true);
                        switch (m_listLandInfo[0].nRewardType)
                        {
                            case (int)eMissionRewardType.LAND:
                                // For a LAND reward the amount holds a land id: 21.0 is truncated
                                // to land 21, whose board name fills the message.
                                MBLand rewardLand = MBLandManager.Instance().GetLandById((int)m_listLandInfo[0].dRewardAmount);
                                string strLandName = rewardLand.obj_LandData.str_BoardName;
                                strMsg = string.Format(MBText.ingame_popup_mission_reward_text2, strLandName);
                                break;
                            case (int)eMissionRewardType.NOTOLL:
                                strMoneyText = MBUtil.GetMoneyStringTwoLayer(m_listLandInfo[0].dRewardAmount);
                                // The text and count format strings are joined before formatting,
                                // so the money string fills the placeholder wherever it sits in
                                // the combined string.
                                strMsg = string.Format(MBText.ingame_popup_mission_reward_text3 + MBText.ingame_popup_mission_reward_count3, strMoneyText);
                                break;
                            case (int)eMissionRewardType.RESET_CARD:
                                strMsg = string.Format(MBText.ingame_popup_mission_reward_text4, m_listLandInfo[0].dRewardAmount);  // 카드 재공급
                                break;
                        }
                        contents2.text = strMsg;
                    }
                }
                else if (m_nCurType == (int)eChallengeType.DIFFRENT_NATION)
                {
                    // Both reward labels of the group are hidden first so that exactly one of
                    // them, cash or other, ends up shown for group i+1.
                    UILabel contents2 = m_objMainMission.transform.Find("Group" + (i + 1) + "/MissionText/RewardText_2").GetComponent<UILabel>();
                    UILabel contents1 = m_objMainMission.transform.Find("Group" + (i + 1) + "/MissionText/RewardText_1").GetComponent<UILabel>();
                    contents2.gameObject.SetActive(false);
                    contents1.gameObject.SetActive(false);

                    if (m_listLandInfo[i].nRewardType == (int)eMissionRewardType.CASH)
                    {
                        
                        contents1.gameObject.SetActive(true);
                        contents1.text = MBText.ingame_popup_mission_reward_text1;

                        UILabel contents_num = m_objMainMission.transform.Find("Group" + (i + 1) + "/MissionText/RewardText_1/MissionReward_number").GetComponent<UILabel>();
                        contents_num.gameObject.SetActive(true);
                        contents_num.text = string.Format(MBText.ingame_popup_mission_reward_count1, m_listLandInfo[i].dRewardAmount);
                    }
                    else
                    {
                        contents2.gameObject.SetActive(true);
                        string strMsg     = string.Empty;
                        string strMoneyText = string.Empty;
                        switch (m_listLandInfo[i].nRewardType)
                        {
                            case (int)eMissionRewardType.LAND:
                                MBLand rewardLand = MBLandManager.Instance().GetLandById((int)m_listLandInfo[i].dRewardAmount);
                                string strLandName = rewardLand.obj_LandData.str_BoardName;

                                strMsg = string.Format(MBText.ingame_popup_mission_reward_text2, strLandName);
                                break;
                            case (int)eMissionRewardType.NOTOLL:
                                strMoneyText = MBUtil.GetMoneyStringTwoLayer(m_listLandInfo[i].dRewardAmount);
                                strMsg = string.Format(MBText.ingame_popup_mission_reward_text3 + MBText.ingame_popup_mission_reward_count3, strMoneyText);
                                break;
                            case (int)eMissionRewardType.RESET_CARD:
                                strMsg = string.Format(MBText.ingame_popup_mission_reward_text4, m_listLandInfo[i].dRewardAmount);   // 카드 재공급
                                break;
                        }
                        contents2.text = strMsg;
                    }
                }
            }
        }
        else if( IsUiTypeCheck() )
        {
            m_objMainMission.transform.Find("MissionText/reward").gameObject.SetActive(true);
            m_objMainMission.transform.Find("MissionText/bg2").gameObject.SetActive(true);

            // The totals path mirrors the per-entry path: cash shows the reward_1 pair, while
            // LAND, NOTOLL and RESET_CARD build a message for reward_2; an unlisted type leaves
            // that label empty.
            if( _nTotalRewardType == (int)eMissionRewardType.CASH )
            {
                UILabel contents = m_objMainMission.transform.Find("MissionText/MissionReward_1").GetComponent<UILabel>();
                contents.gameObject.SetActive(true);
                contents.text = MBText.ingame_popup_mission_reward_text1;

                UILabel contents_num = m_objMainMission.transform.Find("MissionText/MissionReward_1/MissionReward_number").GetComponent<UILabel>();
                contents_num.text = string.Format(MBText.ingame_popup_mission_reward_count1, _dTotalRewardAmount);
            }
            else
            {
                UILabel contents2 = m_objMainMission.transform.Find("MissionText/MissionReward_2").GetComponent<UILabel>();
                contents2.gameObject.SetActive(true);
                string strMsg = string.Empty;
                string strMoneyText = string.Empty;
                
                switch (_nTotalRewardType)
                {
                    case (int)eMissionRewardType.LAND:
                        MBLand rewardLand = MBLandManager.Instance().GetLandById((int)_dTotalRewardAmount);
                        string strLandName = rewardLand.obj_LandData.str_BoardName;
                        strMsg = string.Format(MBText.ingame_popup_mission_reward_text2, strLandName);
                        break;
                    case (int)eMissionRewardType.NOTOLL:
                        strMoneyText = MBUtil.GetMoneyStringTwoLayer(_dTotalRewardAmount);
                        strMsg = string.Format(MBText.ingame_popup_mission_reward_text3 + MBText.ingame_popup_mission_reward_count3, strMoneyText);
                        break;
                    case (int)eMissionRewardType.RESET_CARD:
                        strMsg = string.Format(MBText.ingame_popup_mission_reward_text4, _dTotalRewardAmount);   // 카드 재공급
                        break;
                }
                contents2.text = strMsg;
            }
        }
    }

	/// <summary>
	/// Clears the action state, then splits the players who are not bankrupt into eOrder's team and
	/// everyone else and hands both to PayMoneyMulty with the amount; the teammates list goes in
	/// the second argument, the others in the first.
	/// </summary>
	public void MoneyToAllPlay(MB_CHESSMAN eOrder, double dMoney)
	{
		MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.NULL);

		List<MBChessMan> list = MBChessManManager.Instance().GetChessManList();
		List<MB_CHESSMAN> listPayOrder = new List<MB_CHESSMAN>();
        List<MB_CHESSMAN> listCollectOrder = new List<MB_CHESSMAN>();
		for(int i = 0; i < list.Count; i++)
		{
            if( list[i].IsBankrupt )
            {
                continue;
            }
			if(MBUtil.IsSameTeam(eOrder, list[i].e_Order))
			{
				//자기팀
                listPayOrder.Add(list[i].e_Order);
			}
			else
			{
                listCollectOrder.Add(list[i].e_Order);
			}
		}
        MBGamePlayManager.Instance().m_SceneGame.m_objMoneyProcess.PayMoneyMulty(listCollectOrder, listPayOrder, dMoney);
    }

	/// <summary>
	/// Returns true when the caller should finish the current action itself and false once a NOTOLL
	/// payout has been started through PayMoneyMulty. nStart 3 returns true at once without paying.
	/// </summary>
	bool ActionFinishCheck(int nStart)
	{
        if (nStart == 3)
        {
            return true;
        }
        bool bCheck = true;
        switch(m_nCurType)
        {
            case (int)eChallengeType.NATION_BIRTHDAY:
            case (int)eChallengeType.NATION_SET:
                // 두개의 미션이 한 순간에 성공할 수 있기때문에....
                if (m_bMissionEnd)
                {
                    if (m_bMissionSuccess)
                    {
                        List<MBChessMan> list = MBChessManManager.Instance().GetChessManList();
                        List<MB_CHESSMAN> listPayOrder = new List<MB_CHESSMAN>();
                        List<MB_CHESSMAN> listCollectOrder = new List<MB_CHESSMAN>();

                        // Only a NOTOLL reward after a successful end pays; any other reward
                        // leaves bCheck true, so the caller finishes right away.
                        if (m_listLandInfo[0].nRewardType == (int)eMissionRewardType.NOTOLL)
                        {
                            bCheck = false;
                            if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
                            {
                                for (int i = 0; i < list.Count; i++)
                                {
                                    if (list[i].IsBankrupt )
                                    {
                                        continue;
                                    }
                                    // The team anchor is the first slot of the first group,
                                    // m_listGroupOrder[0][0].
                                    if (MBUtil.IsSameTeam(m_listGroupOrder[0][0], list[i].e_Order))
                                    {
                                        //자기팀
                                        listPayOrder.Add(list[i].e_Order);
                                    }
                                    else
                                    {
                                        listCollectOrder.Add(list[i].e_Order);
                                    }
                                }

                                // Team games split into one-versus-two or two-versus-one. In
                                // couple mode every collecting player must hold at least the
                                // reward in cash: with an amount of 500 and a collector holding
                                // 400, bMoneyOver is set, nothing is paid and bCheck goes back to
                                // true so the caller finishes.
                                if (listPayOrder.Count == 1 && listCollectOrder.Count == 2)
                                {
                                    if (MBGamePlayManager.Instance().IsCouple)
                                    {
                                        bool bMoneyOver = false;
                                        for (int j = 0; j < listCollectOrder.Count; j++)
                                        {
                                            MBChessMan user = MBChessManManager.Instance().GetChessManByOrder(listCollectOrder[j]);
                                            if (user.GetMoneyCash() < m_listLandInfo[0].dRewardAmount )
                                            {
                                                bMoneyOver = true;
                                                break;
                                            }
                                        }

                                        if (!bMoneyOver)
                                        {
                                            MBGamePlayManager.Instance().m_SceneGame.m_objMoneyProcess.PayMoneyMulty(listCollectOrder, listPayOrder, m_listLandInfo[0].dRewardAmount);
                                        }
                                        else
                                        {
                                            bCheck = true;
                                        }
                                    }
                                    else
                                    {
                                        MBGamePlayManager.Instance().m_SceneGame.m_objMoneyProcess.PayMoneyMulty(listCollectOrder, listPayOrder, m_listLandInfo[0].dRewardAmount);
                                    }
                                }
                                else if (listPayOrder.Count == 2 && listCollectOrder.Count == 1)
                                {
                                    if (MBGamePlayManager.Instance().IsCouple)
                                    {
                                        bool bMoneyOver = false;
                                        for (int j = 0; j < listCollectOrder.Count; j++)
                                        {
                                            MBChessMan user = MBChessManManager.Instance().GetChessManByOrder(listCollectOrder[j]);
                                            if (user.GetMoneyCash() < m_listLandInfo[0].dRewardAmount)
                                            {
                                                bMoneyOver = true;
                                                break;
                                            }
                                        }

                                        if (!bMoneyOver)
                                        {
                                            MBGamePlayManager.Instance().m_SceneGame.m_objMoneyProcess.PayMoneyMulty(listCollectOrder, listPayOrder, m_listLandInfo[0].dRewardAmount);
                                        }
                                        else
                                        {
                                            bCheck = true;
                                        }
                                    }
                                    else
                                    {
                                        MBGamePlayManager.Instance().m_SceneGame.m_objMoneyProcess.PayMoneyMulty(listCollectOrder, listPayOrder, m_listLandInfo[0].dRewardAmount);
                                    }
                                }
                                else if (MBGamePlayManager.Instance().IsCouple)
                                {
                                    bool bMoneyOver = false;
                                    for (int j = 0; j < listCollectOrder.Count; j++)
                                    {
                                        MBChessMan user = MBChessManManager.Instance().GetChessManByOrder(listCollectOrder[j]);
                                        if (user.GetMoneyCash() < m_listLandInfo[0].dRewardAmount)
                                        {
                                            bMoneyOver = true;
                                            break;
                                        }
                                    }

                                    if (!bMoneyOver)
                                    {
                                        MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.NULL);
                                        MBGamePlayManager.Instance().m_SceneGame.m_objMoneyProcess.PayMoneyMulty(listCollectOrder, listPayOrder, m_listLandInfo[0].dRewardAmount);
                                    }
                                    else
                                    {
                                        bCheck = true;
                                    }
                                }
                                else
                                {
                                    MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.NULL);
                                    MBGamePlayManager.Instance().m_SceneGame.m_objMoneyProcess.PayMoneyMulty(listCollectOrder, listPayOrder, m_listLandInfo[0].dRewardAmount);
                                }
                            }
                            else
                            {
                                // Outside team play the same split is built and paid with no cash
                                // check.
                                for (int i = 0; i < list.Count; i++)
                                {
                                    if (list[i].IsBankrupt)
                                    {
                                        continue;
                                    }
                                    if (MBUtil.IsSameTeam(m_listGroupOrder[0][0], list[i].e_Order))
                                    {
                                        //자기팀
                                        listPayOrder.Add(list[i].e_Order);
                                    }
                                    else
                                    {
                                        listCollectOrder.Add(list[i].e_Order);
                                    }
                                }
                                MBGamePlayManager.Instance().m_SceneGame.m_objMoneyProcess.PayMoneyMulty(listCollectOrder, listPayOrder, m_listLandInfo[0].dRewardAmount);
                            }
                        }
                    }
                }
                break;
            // Unlike the other cases this branch does not wait for m_bMissionEnd, so it can pay as
            // soon as a slot has an owner.
            case (int)eChallengeType.DIFFRENT_NATION:
                for (int i = 0; i < m_listGroupOrder.Count; i++)
                {
                    for(int j = 0; j < m_listGroupOrder[i].Count; j++)
                    {
                        // Reads landinfo by group i and pays as the slot's owner with that
                        // group's amount. m_bType3Success stops each slot
                        // paying twice.
                        if( m_listLandInfo[i].nRewardType == (int)eMissionRewardType.NOTOLL )
                        {
                            if ( m_listGroupOrder[i][j] != MB_CHESSMAN.NULL && m_bType3Success[j] == false )
                            {
                                m_bType3Success[j] = true;
                                bCheck = false;
                                MoneyToAllPlay(m_listGroupOrder[i][j], m_listLandInfo[i].dRewardAmount );
                            }
                        }
                    }
                }
                break;
            // Non-nation types pay from the single reward fields, anchored on m_nRewardOrder, only
            // after the mission ends.
            default:
                if (m_bMissionEnd)
                {
                    if (m_nRewardType == (int)eMissionRewardType.NOTOLL)
                    {
                        bCheck = false;
                        MoneyToAllPlay((MB_CHESSMAN)m_nRewardOrder, m_dRewardAmount);
                    }
                }
                break;
        }

		return bCheck;
	}

    /// <summary>
    /// FirstOn marks the sequence busy, zooms the camera and opens the popup with auto effects
    /// after 0.1 s; bMissionEffecting then stays true until a later call. Any other state waits 3
    /// s, then clears the busy flag, shows the button, resets camera and blocks, hides the popup
    /// and finishes INGAME_MISSION_INFO if ActionFinishCheck allows and an action is current.
    /// </summary>
    public void PlayFirstSuccessMainMision(FM_Mission_State _eMissionState)
    {
        if( _eMissionState == FM_Mission_State.FirstOn )
        {
            bMissionEffecting = true;
            MBGamePlayManager.Instance().GetObjCameraGame().OlympicZoomIn(MBConst.SELECTING_ZOOMIN_TIME, 0.85f);

            MBGlobal.Instance().DelayFunc(0.1f, delegate ()
            {
                PlaySubMission(true, true);
            });
        }
        else
        {
            MBGlobal.Instance().DelayFunc(3f, delegate ()
			{
				bMissionEffecting = false;

                MissionBtnOnOff(true);
                MBGamePlayManager.Instance().GetObjCameraGame().ResetCompulsionCamera(1.6f);
                PlaySubMission(false, false);
                MBLandManager.Instance().ChangeBlockToNormal();
                MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.NULL);
                if (ActionFinishCheck(0) == true)
                {
                    if (MBGamePlayManager.Instance().m_CurAction != null)
                    {
                        MBGamePlayManager.Instance().ActionFinish(MB_GAME_ACTION.INGAME_MISSION_INFO);
                    }
                }
            });
        }
    }

    /// <summary>
    /// Timeline with bInit true: zoom now, popup opens at 0.1 s, closes at 3.3 s, busy flag clears
    /// at 5.3 s; with bInit false it opens at once, closes at 3 s and clears at 5 s. In speed mode
    /// with bInit the panel sits at x 74 while shown and returns to x 0 0.1 s after closing.
    /// </summary>
    public void PlayMainMision( bool bInit, MB_GAME_ACTION stopType = MB_GAME_ACTION.NONE, int nStart = 0)
    {
		bMissionEffecting = true;
		Vector3 vPos = this.gameObject.transform.position;
       if (!MBGlobal.Instance().IsSpeed)
       {
           // The bright effect reads the manager's key list, so it highlights whatever keys exist
           // at this moment.
           PlayBrightEffect();       //전체조명 전에 실행
       }
		if(bInit)
		{
			MBGamePlayManager.Instance().GetObjCameraGame().OlympicZoomIn(MBConst.SELECTING_ZOOMIN_TIME, 0.85f);
			
			MBGlobal.Instance().DelayFunc(0.1f, delegate()
			{
			if(MBGlobal.Instance().IsSpeed)
			{
				this.gameObject.transform.localPosition = new Vector3(74f, 70f, vPos.z);
			}
				PlaySubMission(true, bInit);
			});
		}
		else
		{
			PlaySubMission(true, bInit);
		}

		float fDelay = 3f;
		if(bInit)
		{
			fDelay += 0.3f;
		}

		MBGlobal.Instance().DelayFunc(fDelay, delegate()
			{
				MBGlobal.Instance().DelayFunc(2f, delegate()
				{ 
					bMissionEffecting = false;
				});

				if(bInit)
				{
					MissionBtnOnOff(true);
					MBGamePlayManager.Instance().GetObjCameraGame().ResetCompulsionCamera(1.6f);
				}

				if(bInit && MBGlobal.Instance().IsSpeed)
				{
					MBGlobal.Instance().DelayFunc(0.1f, delegate()
					{
						this.gameObject.transform.localPosition = new Vector3(0f, 70f, vPos.z);
					});
				}
				PlaySubMission(false, bInit);
                MBLandManager.Instance().ChangeBlockToNormal();
                MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.NULL);
                // nStart is passed through, so a caller sending 3 forces the finish without any
                // payout.
                if (ActionFinishCheck(nStart) == true)
                {
                    if (MBGamePlayManager.Instance().m_CurAction != null)
                    {
                        MBGamePlayManager.Instance().ActionFinish(stopType);
                    }
                }
        });
    }

    /// <summary>
    /// Shows the mission icon for the queued add orders (the second only when the first is set),
    /// hides it for each queued removal, then resets the queue, so a second call in a row does
    /// nothing. Each order must map to an existing chessman.
    /// </summary>
    public void SetMissionStar()
    {
        MBChessMan user;
        if(eAddStarOrder != MB_CHESSMAN.NULL )
        {
            user = MBChessManManager.Instance().GetChessManByOrder( eAddStarOrder );
            user.obj_UserInfo.SetActiveMissionIcon( true, true );
            if(eAddStarOrder2 != MB_CHESSMAN.NULL )
            {
                user = MBChessManManager.Instance().GetChessManByOrder( eAddStarOrder2 );
                user.obj_UserInfo.SetActiveMissionIcon( true, true );
            }
        }
        for( int i = 0; i < eRemoveStarOrders.Count; i++ )
        {
            user = MBChessManManager.Instance().GetChessManByOrder( eRemoveStarOrders[i] );
            user.obj_UserInfo.SetActiveMissionIcon( false, true );
        }

        eAddStarOrder = MB_CHESSMAN.NULL;
        eAddStarOrder2 = MB_CHESSMAN.NULL;
        eRemoveStarOrders.Clear();
    }

    /// <summary>
    /// Works out a delay, then runs SetMissionStar and plays sound and animation on _obj. The delay
    /// is 1.5 s, or 1.8 s for a completion under nation birthday or set; in speed mode it is 0 for
    /// Default, and for other states 0 only when bComplete, so speed mode with FirstOn and a check
    /// mark waits 1.5 s.
    /// </summary>
    public void PlayAniObj( GameObject _obj, bool bComplete, bool _bSuccess = false, FM_Mission_State eState = FM_Mission_State.Default )
    {
		float fCompleteTime = 1.5f;
        if (bComplete)
        {
            if (m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || m_nCurType == (int)eChallengeType.NATION_SET)
            {
				fCompleteTime += 0.3f;
            }
        }

        if (MBGlobal.Instance().IsSpeed)
        {
            if (eState == FM_Mission_State.Default)
            {
                fCompleteTime = 0f;
            }
            else
            {
                if (bComplete)
                {
                    fCompleteTime = 0f;
                }
            }
        }

        MBGlobal.Instance().DelayFunc(fCompleteTime, delegate () {
            SetMissionStar();
        }); 

        Animator aniComplete = _obj.GetComponent<Animator>();
        MBGlobal.Instance().DelayFunc(fCompleteTime, delegate ()
        {
            if (bComplete)
            {
                if (_bSuccess)
                {
                    MBSoundManager.Instance().PlayOneShot("nar_mission_complete", 1f);
                }
                else
                {
                    MBSoundManager.Instance().PlayOneShot("nar_mission_fail", 1f);
                }
            }
            else
            {
                MBSoundManager.Instance().PlayOneShot("nar_mission_check", 1f);
            }

            // In speed mode only completions animate, and only when not a direct login; a check
            // mark has its animator disabled and its children hidden.
            if(MBGlobal.Instance().IsSpeed )
            {
                if (!MBGamePlayManager.Instance().bMissionDirectLogin && bComplete)
                {
                    aniComplete.Play("MissionComplete_ani");
                }
                else
                {
                    aniComplete.enabled = false;
                    for (int i = 0; i < _obj.transform.childCount; i++)
                    {
                        _obj.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
            else if (!MBGamePlayManager.Instance().bMissionDirectLogin)
            {
                aniComplete.Play("MissionComplete_ani");
            }
            else
            {
                aniComplete.enabled = false;
                for (int i = 0; i < _obj.transform.childCount; i++)
                {
                    _obj.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            // The object is activated after the animation choice, so a disabled animator leaves it
            // visible with its children hidden.
            _obj.SetActive(true);
            
            // The animator is disabled 1.5 s after the clip length that GetPlayTimeInAnimator
            // reports, 0 if none is given, and the null check covers an object destroyed in the
            // meantime.
            float fTime = MBUtil.GetPlayTimeInAnimator(aniComplete, "MissionComplete_ani", 0f);
            
            fTime += 1.5f;

            MBGlobal.Instance().DelayFunc(fTime, delegate () {
                if (aniComplete != null)
                {
                    aniComplete.enabled = false;
                }
            });
        });
        
    }

    /// <summary>
    /// For each key slot whose land is in listSuccessLandId: nation birthday and set swap the key
    /// texture to the land tile, while other types destroy the key object, empty the slot and drop
    /// that land id from the manager's key list. The break stops after the first matching id for
    /// each slot.
    /// </summary>
    void DeleteSuccessMissionIcon()
    {
        for (int k = 0; k < MBGamePlayManager.Instance().m_missionkeyStructArr.Length; k++)
        {
            for (int l = 0; l < listSuccessLandId.Count; l++)
            {
                if (MBGamePlayManager.Instance().m_missionkeyStructArr[k].GetLandNum() == listSuccessLandId[l])
                {
                    MBLand curLand = MBLandManager.Instance().GetLandById(listSuccessLandId[l]);
                    if (curLand != null)
                    {
						if (MBGamePlayManager.Instance ().m_MissionClass.m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || MBGamePlayManager.Instance ().m_MissionClass.m_nCurType == (int)eChallengeType.NATION_SET)
						{
							MB_LAND_TILE curLandTile = MBLandManager.Instance ().GetLandTile (curLand);
							MBGamePlayManager.Instance ().m_missionkeyStructArr [k].SetChangeTexture (curLandTile);
						}
						else
						{
							MBGamePlayManager.Instance ().m_missionkeyStructArr [k].DestoryObj ();
							MBGamePlayManager.Instance ().m_missionkeyStructArr [k].SetLandNum (0);
						
							for (int j = 0; j < MBGamePlayManager.Instance ().m_listMissionKey.Count; j++) {
								if (MBGamePlayManager.Instance ().m_listMissionKey [j] == curLand.n_Id) {
									MBGamePlayManager.Instance ().m_listMissionKey.RemoveAt (j);
								}
							}
                        }
					}
                    break;
                }
            }// Land Loop
        } // Missionkeystruct Loop
    }

    /// <summary>
    /// Only the land id is kept; it is appended even if already present, so an id can appear more
    /// than once.
    /// </summary>
    void AddSuccessMission(int nOrder, int nLandId)
    {
        SuccessMission ms = new SuccessMission();
        ms.nOrder = nOrder;
        ms.nLandId = nLandId;
        listSuccessLandId.Add(nLandId);
    }


    /// <summary>
    /// Goes through DelayFunc even with a delay of 0, so the enable happens in a later callback
    /// rather than at the call.
    /// </summary>
    void AnimatorOnOff(Animator _ani, float _fDelayTime, bool _bEnable)
    {
        MBGlobal.Instance().DelayFunc(_fDelayTime, delegate ()
        {
            _ani.enabled = _bEnable;
        });
    }

    /// <summary>
    /// Rebuilds ownership for every group slot, then the key list, the success marks and group
    /// completion, then schedules the next step. Owner 255 means unowned, and FirstOn (bSuccessOff)
    /// treats every slot as unowned. The tail sends FirstOn and FirstOff to
    /// PlayFirstSuccessMainMision and Default to key placement and PlayMainMision or a direct
    /// finish.
    /// </summary>
    public void SetContentsMission( bool binit, MB_GAME_ACTION stopType = MB_GAME_ACTION.NONE, int nChangeNum = 0, FM_Mission_State eMissionState = FM_Mission_State.Default )
    {
        if (MBGamePlayManager.Instance().m_listMissionKey == null)
        {
            MBGamePlayManager.Instance().m_listMissionKey = new List<int>();
        }
        else
        {
            MBGamePlayManager.Instance().m_listMissionKey.Clear();
        }

        bool bSuccessOff = false;
        if (eMissionState == FM_Mission_State.FirstOn)
        {
            bSuccessOff = true;
        }

        bool bAlreadyDone = false;
        bool bGroupSuccess = false;
        switch (m_nCurType)
        {
            case (int)eChallengeType.NATION_BIRTHDAY:
            case (int)eChallengeType.NATION_SET:
            case (int)eChallengeType.DIFFRENT_NATION:
                for (int i = 0; i < m_listGroupOrder.Count; i++)
                {
                    for (int j = 0; j < m_listGroupOrder[i].Count; j++)
                    {
                        bAlreadyDone = false;
                        MissionLandInfo landInfo = m_listLandInfo[i];

                        MBLand tempLand = null;
                        MBLand tempSuccessLand = null;
                        MB_CHESSMAN m_Order = MB_CHESSMAN.NULL;
                        // Slot index j is matched straight to the first, second or third land
                        // field, so only three slots per group are handled.
                        switch (j)
                        {
                            case 0:
                                if (landInfo.nLandOwner1 != 255 && !bSuccessOff)
                                {
                                    m_Order = (MB_CHESSMAN)landInfo.nLandOwner1;
                                    m_listGroupOrder[i][j] = m_Order;
                                    tempSuccessLand = MBLandManager.Instance().GetLandById(landInfo.nLandId1);
                                    tempSuccessLand.m_eMissonOrder = m_Order;
                                    // Records the owned land for DeleteSuccessMissionIcon; the
                                    // owner order is also written onto the land itself.
                                    AddSuccessMission(landInfo.nLandOwner1, landInfo.nLandId1);
                                }
                                else
                                {
                                    m_listGroupOrder[i][j] = MB_CHESSMAN.NULL;
                                    bAlreadyDone = true;
                                }
                                tempLand = MBLandManager.Instance().GetLandById(landInfo.nLandId1);
                                break;
                            case 1:
                                if (landInfo.nLandOwner2 != 255 && !bSuccessOff)
                                {
                                    m_Order = (MB_CHESSMAN)landInfo.nLandOwner2;
                                    m_listGroupOrder[i][j] = m_Order;
                                    tempSuccessLand = MBLandManager.Instance().GetLandById(landInfo.nLandId2);
                                    tempSuccessLand.m_eMissonOrder = m_Order;
                                    AddSuccessMission(landInfo.nLandOwner2, landInfo.nLandId2);
                                }
                                else
                                {
                                    m_listGroupOrder[i][j] = MB_CHESSMAN.NULL;
                                    bAlreadyDone = true;
                                }
                                tempLand = MBLandManager.Instance().GetLandById(landInfo.nLandId2);
                                break;
                            case 2:
                                if (landInfo.nLandOwner3 != 255 && !bSuccessOff)
                                {
                                    m_Order = (MB_CHESSMAN)landInfo.nLandOwner3;
                                    m_listGroupOrder[i][j] = m_Order;
                                    tempSuccessLand = MBLandManager.Instance().GetLandById(landInfo.nLandId3);
                                    tempSuccessLand.m_eMissonOrder = m_Order;
                                    AddSuccessMission(landInfo.nLandOwner3, landInfo.nLandId3);
                                }
                                else
                                {
                                    m_listGroupOrder[i][j] = MB_CHESSMAN.NULL;
                                    bAlreadyDone = true;
                                }
                                tempLand = MBLandManager.Instance().GetLandById(landInfo.nLandId3);
                                break;
                        }

                        if (m_nCurType == (int)eChallengeType.DIFFRENT_NATION)
                        {
                            if (!bSuccessOff)
                            {
                                // DIFFRENT_NATION keeps a key only on lands still unowned while
                                // the group result order is 255; in FirstOn every land gets a key.
                                // Nation birthday and set put a key on every land whatever its
                                // owner.
                                if (bAlreadyDone && landInfo.nResultOrder == 255 )
                                {
                                    MBGamePlayManager.Instance().m_listMissionKey.Add(tempLand.n_Id);
                                    tempLand.m_bMission = true;
                                }
                                else
                                {
                                    tempLand.m_bMission = false;
                                }

                            }
                            else
                            {
                                MBGamePlayManager.Instance().m_listMissionKey.Add(tempLand.n_Id);
                                tempLand.m_bMission = true;
                            }
                        }
						else if (m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || m_nCurType == (int)eChallengeType.NATION_SET) 
                        {
                            MBGamePlayManager.Instance().m_listMissionKey.Add(tempLand.n_Id);
                            tempLand.m_bMission = true;
                        }
                    }

                    if (m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || m_nCurType == (int)eChallengeType.NATION_SET)
                    {
                        // Redraws the group's mold marks from scratch: all are hidden, then each
                        // owned slot is shown with its owner's team or user color, and the
                        // matching nation text is recolored to match.
                        Transform group = m_objMainMission.transform.Find("MissionSuccess");
                        group.gameObject.SetActive(true);
                        for (int n = 0; n < group.childCount; n++)
                        {
                            group.GetChild(n).gameObject.SetActive(false);
                        }

                        for (int k = 0; k < m_listGroupOrder[i].Count; k++)
                        {
                            if (m_listGroupOrder[i][k] != MB_CHESSMAN.NULL && !bSuccessOff)
                            {
                                group.Find("MissionSuccess" + (k + 1)).gameObject.SetActive(true);
                                MBChessMan m_user = MBChessManManager.Instance().GetChessManByOrder(m_listGroupOrder[i][k]);

                                string strColorName = string.Empty;
                                if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
                                {
                                    strColorName = MBUtil.GetUserTeamColorName(m_user.e_Team);
                                }
                                else
                                {
                                    strColorName = MBUtil.GetUserColorName(m_user.nUserInfoIndex);
                                }
                                string resName = string.Format("img_nation_mold_{0}", strColorName);
                                UISprite sucSpr = (UISprite)group.Find("MissionSuccess" + (k + 1)).GetComponent<UISprite>();
                                sucSpr.spriteName = resName;

                                string strText = string.Format("MissionImg/MissionText{0}", k + 1);
                                UILabel missionText = m_objMainMission.transform.Find(strText).GetComponent<UILabel>();
                                if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
                                {
                                    missionText.color = MBUtil.GetMissionNationTextTeamColor(m_user.e_Team);
                                    missionText.effectColor = MBUtil.GetMissionLineTextTeamColor(m_user.e_Team);
                                }
                                else
                                {
                                    missionText.color = MBUtil.GetMissionNationTextColor(m_user.nUserInfoIndex);
                                    missionText.effectColor = MBUtil.GetMissionLineTextColor(m_user.nUserInfoIndex);
                                }

                                Animator aniSuccess = group.Find("MissionSuccess" + (k + 1)).GetComponent<Animator>();
								Debug.Log1("eMissionState : " + eMissionState);
                                //달성할때마다 매번 나오는 부분
                                if (!MBGlobal.Instance().IsSpeed)
                                {
                                    if (nChangeNum != 0 && k == nChangeNum - 1)
                                    {
                                        if (!aniSuccess.enabled)
                                        {
                                            AnimatorOnOff(aniSuccess, 0, true);
                                        }
                                    }
                                    if (aniSuccess.enabled == true)
                                    {
                                        float fTime = MBUtil.GetPlayTimeInAnimator(aniSuccess, "MissionSuccess_ani", 0f);
                                        fTime += 1.1f;
                                        AnimatorOnOff(aniSuccess, fTime, false);
                                    }
                                }
                                else
                                {
                                    if (eMissionState == FM_Mission_State.Default)
                                    {
                                        if (aniSuccess.enabled)
                                        {
                                            aniSuccess.enabled = false;
                                        }
                                    }
                                    else
                                    {
                                        if (nChangeNum != 0 && k == nChangeNum - 1)
                                        {
                                            if (!aniSuccess.enabled)
                                            {
                                                AnimatorOnOff(aniSuccess, 0, true);
                                            }
                                        }
                                        if (aniSuccess.enabled == true)
                                        {
                                            float fTime = MBUtil.GetPlayTimeInAnimator(aniSuccess, "MissionSuccess_ani", 0f);
                                            fTime += 1.1f;
                                            AnimatorOnOff(aniSuccess, fTime, false);
                                        }
                                    }
                                }

                                // bComplete false makes PlayAniObj play the check narration rather
                                // than complete or fail.
                                PlayAniObj(sucSpr.gameObject, false, true, eMissionState);

                            }
                            else
                            {
                                string strColorName = string.Empty;

                                group.Find("MissionSuccess" + (k + 1)).gameObject.SetActive(false);
                                string strText = string.Format("MissionImg/MissionText{0}", k + 1);
                                UILabel missionText = m_objMainMission.transform.Find(strText).GetComponent<UILabel>();
                                // An unowned slot's text goes back to white with a fixed outline
                                // color, and its animator is re-enabled so the next ownership
                                // plays from the start.
                                missionText.color = new Color(1f, 1f, 1f, 1f);
                                missionText.effectColor = new Color(31f/255f, 51f/255f, 73f/255f);
                                
                                Animator aniSuccess = group.Find("MissionSuccess" + (k + 1)).GetComponent<Animator>();
                                if(!aniSuccess.enabled )
                                {
                                    aniSuccess.enabled = true;
                                }

                                // Called once per unowned slot, so any queued star change is
                                // flushed here, before a completed group can queue a new one.
                                SetMissionStar();
                            }
                        }
                    }

                    bool bGoldenKey = false;
                    int nSameOrderCnt = 0;
                    // Counts slots owned by the first owner's team; the group is complete only
                    // when that count equals the slot count, so [A, B, NULL] with A and B
                    // teammates gives 2 of 3 and is not complete. Skipped in FirstOn.
                    if (m_listGroupOrder[i].Count > 0 && !bSuccessOff)
                    {
                        MB_CHESSMAN eTempOrder = MB_CHESSMAN.NULL;

                        for (int k = 0; k < m_listGroupOrder[i].Count; k++)
                        {
                            if (eTempOrder == MB_CHESSMAN.NULL && m_listGroupOrder[i][k] != MB_CHESSMAN.NULL)
                            {
                                eTempOrder = m_listGroupOrder[i][k];
                                nSameOrderCnt++;
                            }
                            else if (eTempOrder != MB_CHESSMAN.NULL && MBUtil.IsSameTeam(eTempOrder, m_listGroupOrder[i][k]))
                            {
                                nSameOrderCnt++;
                            }
                        }

                        if (m_listGroupOrder[i].Count == nSameOrderCnt)
                        {
                            // In FirstOff the winner goes into the first free star field; two
                            // fields allow two groups to complete in the same update.
                            if (eMissionState == FM_Mission_State.FirstOff)
                            {
                                float fDelaytime = 0f;
                                bGoldenKey = true;

                                if (eAddStarOrder == MB_CHESSMAN.NULL)
                                {
                                    eAddStarOrder = eTempOrder;
                                }
                                else
                                {
                                    eAddStarOrder2 = eTempOrder;
                                }
                                
                                SubPlaySuccessMision(i + 1, bGoldenKey, eTempOrder, fDelaytime, eMissionState);

                                // 확실히 성공했으므로 해당 전광판 대치 시켜준다.
                                if (m_nCurType == (int)eChallengeType.DIFFRENT_NATION)
                                {
                                    DeleteSuccessMissionIcon();
                                }
                            }
                            else
                            {
                                bGoldenKey = true;
                                // Outside FirstOff a completed group plays success directly with
                                // the Default state, so its completion animation is not delayed.
                                PlaySuccessMision(i + 1, bGoldenKey, eTempOrder, FM_Mission_State.Default);
                            }
                            bGroupSuccess = true;
                        }
                        else
                        {
                            if (eMissionState == FM_Mission_State.FirstOff)
                            {
                                DeleteSuccessMissionIcon();
                            }
                        }
                    }
                }
                break;
        }

        // For FirstOn this plays the position sound, refreshes the SP icon and places keys; for
        // FirstOff it asks the SP mission for a renewal. PlayFirstSuccessMainMision then runs
        // after 1.7 s for speed FirstOn, 1.4 s for speed FirstOff, or 1 s outside speed mode.
        float fStartTime = 1.4f;
        if (bSuccessOff || eMissionState == FM_Mission_State.FirstOff)
        {
            if (eMissionState != FM_Mission_State.FirstOff)
            {
                if (MBGamePlayManager.Instance().m_listMissionKey.Count > 0)
                {
                    if (MBGamePlayManager.Instance().m_missionkeyStructArr == null)
                    {
                        MBGamePlayManager.Instance().InitMissionKeyList(MBConst.INGAME_MISSON_TOTALCNT);
                    }

                    MBSoundManager.Instance().PlayOneShot("misson_position", 1f);

                    if (MBGamePlayManager.Instance().m_SPMissionClass != null)
                    {
                        MBGamePlayManager.Instance().m_SPMissionClass.SetIcon();
                    }

                    MissionKeySet(eMissionState);
                }
            }
            else
            {
                if (MBGamePlayManager.Instance().m_SPMissionClass != null)
                {
                    MBGamePlayManager.Instance().m_SPMissionClass.SetMissionRenewal( true );
                }
                
            }

            if( MBGlobal.Instance().IsSpeed )
            {
                if( eMissionState == FM_Mission_State.FirstOn )
                {
                    fStartTime = 0.3f + fStartTime;
                }
            }
            else
            {
                fStartTime = 1f;
            }

            MBGlobal.Instance().DelayFunc(fStartTime, delegate ()
            {
                PlayFirstSuccessMainMision(eMissionState);
            });


        }
        else
        {
			// Default path. On init, keys are placed after 1.4 s, or after 1 s for a direct login
			// or speed mode, and in speed mode the SP mission renews 2 s after that.
			float fSPMissionStartDelay = 2f;
            if (binit)
            {
				// Captured before any delayed callback because the direct-login branch below
				// clears the manager flag; the renewal therefore still sees the value from this
				// call.
				bool bDirect = MBGamePlayManager.Instance().bMissionDirectLogin;

                if (MBGamePlayManager.Instance().m_listMissionKey.Count > 0)
                {
                    if (MBGamePlayManager.Instance().m_missionkeyStructArr == null)
                    {
                        MBGamePlayManager.Instance().InitMissionKeyList(MBConst.INGAME_MISSON_TOTALCNT);
                    }

					if( MBGamePlayManager.Instance().bMissionDirectLogin )
					{
						fStartTime = 1f;
					}

                    if (MBGlobal.Instance().IsSpeed)
                    {
                        fStartTime = 1f;
                    }

                    MBGlobal.Instance().DelayFunc(fStartTime, delegate ()
                    {
                        if (!MBGamePlayManager.Instance().bMissionDirectLogin)
						{
							MBSoundManager.Instance().PlayOneShot("misson_position", 1f);
						}

                       MissionKeySet(FM_Mission_State.Default);

                       if (MBGlobal.Instance().IsSpeed && MBGamePlayManager.Instance().m_SPMissionClass != null)
                       {
                           MBGamePlayManager.Instance().m_SPMissionClass.SetIcon();
						   
						   MBGlobal.Instance ().DelayFunc( fSPMissionStartDelay, delegate() {
								MBGamePlayManager.Instance().m_SPMissionClass.SetMissionRenewal( !bDirect );
							});
                       }
                        
                    });
                }
                else
                {
                    if (MBGlobal.Instance().IsSpeed && MBGamePlayManager.Instance().m_SPMissionClass != null)
                    {
                        MBGamePlayManager.Instance().m_SPMissionClass.SetIcon();

                        MBGlobal.Instance ().DelayFunc( fSPMissionStartDelay, delegate() {
                            MBGamePlayManager.Instance().m_SPMissionClass.SetMissionRenewal( !bDirect );
                        });
                    }
                }
            }
            
            // Direct login skips replaying the popup: the action finishes 0.1 s after key
            // placement (1.1 s when keys exist, 1.5 s when none), the flag is cleared then, and
            // the button returns after 3 s.
            if (binit && MBGamePlayManager.Instance().bMissionDirectLogin )
            {
				fStartTime += 0.1f;
                MBGlobal.Instance().DelayFunc(fStartTime, delegate ()
                {
                    MBGamePlayManager.Instance().bMissionDirectLogin = false;
                    if (MBGamePlayManager.Instance().m_CurAction != null)
                    {
                        MBGamePlayManager.Instance().ActionFinish(stopType);
                    }
                });

				MBGlobal.Instance().DelayFunc(3f, delegate ()
				{
					MissionBtnOnOff(true);
				});
			}
			else
			{	
                // The replay waits 1 s, or 2 s plus the key delay in speed mode on init (3 s when
                // keys use 1 s). Speed mode replays only on init or when a group completed;
                // otherwise it finishes the action after 1 s.
                float fCheck = 1f;
                if (MBGlobal.Instance().IsSpeed && binit)
                {
                    fCheck = 2f + fStartTime;
                }
               
				if(MBGlobal.Instance().IsSpeed)
				{
					if(bGroupSuccess || binit)
					{
                        MBGlobal.Instance().DelayFunc(fCheck, delegate ()
						{
							PlayMainMision(binit);
						});
					}
					else
					{
						MBGlobal.Instance().DelayFunc(1f, delegate()
						{
							MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.NULL);
							if (MBGamePlayManager.Instance().m_CurAction != null)
							{
								MBGamePlayManager.Instance().ActionFinish(stopType);
							}
						});
					}
				}
				else
				{
                    MBGlobal.Instance().DelayFunc(fCheck, delegate ()
					{
                        PlayMainMision(binit);
                    });
				}
			}
            // Every Default call clears the manager's reconnect flag, whichever branch ran.
            MBGamePlayManager.Instance().ReconnectMission	 = false;
        }
    }

    public void MissionBtnOnOff(bool _bVisible)
    {
        if (m_objMissionBtn != null)
        {
            m_objMissionBtn.SetActive(_bVisible);
        }
    }

	/// <summary>
	/// Only the IsUiTypeCheck types react, playing a success for group 0.
	/// </summary>
	public void MissionEnd(MB_CHESSMAN e_order)
	{
		MB_CHESSMAN eLocalUserOrder = MBChessManManager.Instance().e_LocalUserOrder; ;
			
        if( IsUiTypeCheck() )
        {
            PlaySuccessMision(0, true);
        }

    }

    /// <summary>
    /// Marks every keyed land as bright, then recolors the board with false, so the highlight
    /// covers exactly the current key list.
    /// </summary>
    public void PlayBrightEffect()
    {
        for(int i = 0; i < MBGamePlayManager.Instance().m_listMissionKey.Count; i++  )
        {
            int nLandId = MBGamePlayManager.Instance().m_listMissionKey[i];
            MBLandManager.Instance().AddBirghtLand(nLandId );

        }
        MBLandManager.Instance().ChangeLandColorExceptBirghtLand(false);
    }
    
    /// <summary>
    /// Multiplies the cash reward amounts of entries whose result order is the current player,
    /// truncating each to int; entries with 2.0 and 3.0 give 6, and no match, an empty list or a
    /// null list gives 1.
    /// </summary>
    public int GetMissionValue(MBLand curLand)
    {
        if (m_listLandInfo == null || m_listLandInfo.Count == 0)
        {
            return 1;
        }

        int nValue = 1;

        MBChessMan currPlayer = MBGamePlayManager.Instance().GetCurrentChessMan();
        for (int i = 0; i < m_listLandInfo.Count; i++)
        {
            if (m_listLandInfo[i].nRewardType == (int)eMissionRewardType.CASH)
            {
                if (m_listLandInfo[i].nResultOrder == (int)currPlayer.e_Order)
                {
                    nValue *= (int)m_listLandInfo[i].dRewardAmount;
                }
            }
        }
        return nValue;
    }

    /// <summary>
    /// Shows or hides the popup parts together. Opening closes any select popup; an automatic open
    /// also rebinds and plays the popup animation, plays narration and the Fx-Get effect, and shows
    /// the tutorial balloon once per user key below the level limit by storing 1 in PlayerPrefs.
    /// The X button appears only for a clicked open.
    /// </summary>
    public void PlaySubMission(bool _bVisible, bool bAuto, bool bClcked = false)
    {
        if( _bVisible )
        {
            MBPopupManager.Instance().CloseSelectPopup( MB_POPUP_TYPE.NULL );
        }

        if (_bVisible && bAuto)
        {
            m_AnimPopup.Rebind();
            m_AnimPopup.Play("popup_mission");
            MBSoundManager.Instance().PlayOneShot("nar_mission_gen", 1f);

            int check = PlayerPrefs.GetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_EVENT_TUTORIAL.Mission), 0);////0이 아직 보지않은 상태
            if (MBConst.EVENT_TUTORIAL_ENABLE && check == 0 && MBUserInfo.Instance.nLevel.Val < MBConst.EVENT_TUTO_LIMIT_LV)
            {
                PlayerPrefs.SetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_EVENT_TUTORIAL.Mission), 1);
                ShowTutorialBalloon(true);
            }
            else
            {
                ShowTutorialBalloon(false);
            }
        }
        else
        {
            ShowTutorialBalloon(false);
        }

        transform.Find("Bg_Black").gameObject.SetActive(_bVisible);
        transform.Find("Title").gameObject.SetActive(_bVisible);

        if (m_objMainMissionParent != null)
            m_objMainMissionParent.SetActive(_bVisible);

        if( MBGlobal.Instance().IsSpeed && MBGamePlayManager.Instance().m_SceneGame.m_objSPMission != null )
        {
            MBGamePlayManager.Instance().m_SceneGame.m_objSPMission.gameObject.SetActive(_bVisible);
        }

        if(bAuto && _bVisible)
            transform.Find("Fx-Get").gameObject.SetActive(true);
        else
            transform.Find("Fx-Get").gameObject.SetActive(false);

        if(bClcked && _bVisible)
            m_objCloseBtn.SetActive(true);
        else
            m_objCloseBtn.SetActive(false);

        if ( MBGlobal.Instance().IsSpeed )
        {
            if( IsReadyMission )
            {
                SetCloseMission( false );
            }
            else
            {
                // In speed mode the close-mission object follows the popup's visibility unless the
                // mission is marked ready.
                SetCloseMission( _bVisible );
            }
        }

    }

    /// <summary>
    /// Reads Bg_Black's own active flag, which PlaySubMission sets together with the title and the
    /// type subtree.
    /// </summary>
    public bool isOpenMissionPopup()
    {
        return transform.Find("Bg_Black").gameObject.activeSelf;
    }

    /// <summary>
    /// Defers PlaySuccessMision by fDelay through DelayFunc, passing the arguments along unchanged.
    /// </summary>
    public void SubPlaySuccessMision( int nGroupIdx, bool _bSuccess, MB_CHESSMAN eOrder = MB_CHESSMAN.NULL, float fDelay = 0f, FM_Mission_State eState = FM_Mission_State.Default )
    {
        MBGlobal.Instance().DelayFunc(fDelay, delegate () {
            Debug.Log1( "SetMissionRenewalSub" );
            PlaySuccessMision(nGroupIdx, _bSuccess, eOrder, eState );
        });
    }

    /// <summary>
    /// Finds the completion root (per group for DIFFRENT_NATION) and picks its Success or Fail
    /// child. A DIFFRENT_NATION success also colors the MissionSuccess1 mold and the group name
    /// with the winner's color. The animation runs after 1 s for non-Default states, then the end
    /// state is updated and every mission key is cleared once the mission has ended.
    /// </summary>
    public void PlaySuccessMision(int nGroupIdx, bool _bSuccess, MB_CHESSMAN eOrder = MB_CHESSMAN.NULL, FM_Mission_State eState = FM_Mission_State.Default )
    {
        GameObject objMissionComplete = null;
        if (m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || m_nCurType == (int)eChallengeType.NATION_SET)
        {
            objMissionComplete = m_objMainMission.transform.Find("MissionComplete").gameObject;
        }
        else if (m_nCurType == (int)eChallengeType.DIFFRENT_NATION)
        {
            objMissionComplete = m_objMainMission.transform.Find("Group" + nGroupIdx + "/MissionComplete").gameObject;
        }
        else
        {
            objMissionComplete = m_objMainMission.transform.Find("MissionComplete").gameObject;
        }
        
        GameObject objSuceess = null;
        GameObject objSuccessStar = null;

        if (_bSuccess)
        {
            objSuceess = objMissionComplete.transform.Find("Success").gameObject;
            if(m_nCurType == (int)eChallengeType.DIFFRENT_NATION )
            {
                objSuccessStar = objMissionComplete.transform.Find( "MissionSuccess1" ).gameObject;
                Animator aniSuccess = objSuccessStar.GetComponent<Animator>();
                float fTime = MBUtil.GetPlayTimeInAnimator(aniSuccess, "MissionSuccess_ani", 0f);
                 // eOrder must name an existing chessman; the default NULL reaches this lookup
                 // whenever a caller passes no order.
                 MBChessMan m_user = MBChessManManager.Instance().GetChessManByOrder(eOrder);
                  int nOrder = m_user.nUserInfoIndex;
                  string strColorName = "";
                  if( MBGamePlayManager.Instance ().ePlayType == MB_TYPE_PLAY.TEAM )
                  {
                      strColorName = MBUtil.GetUserTeamColorName(m_user.e_Team);
                  }
                  else
                  {
                      strColorName = MBUtil.GetUserColorName(nOrder);
                  }
                string resName = string.Format( "img_nation_mold_{0}", strColorName );
                objSuccessStar.GetComponent<UISprite>().spriteName = resName;
                objSuccessStar.SetActive( true );
                
                if(!MBGlobal.Instance().IsSpeed)
                {
                    fTime += 1.5f;

                    MBGlobal.Instance().DelayFunc(fTime, delegate () {
                        if (aniSuccess != null)
                        {
                            aniSuccess.enabled = false;
                        }
                    });
                }
                else
                {
                    // In speed mode a Default call stops the mold animator at once; other states
                    // let it play and stop 1.5 s after its clip.
                    if( eState != FM_Mission_State.Default )
                    {
                        fTime += 1.5f;

                        MBGlobal.Instance().DelayFunc(fTime, delegate () {
                            if (aniSuccess != null)
                            {
                                aniSuccess.enabled = false;
                            }
                        });
                    }
                    else
                    {
                        aniSuccess.enabled = false;
                    }
                }

                UILabel missionText = m_objMainMission.transform.Find("Group" + nGroupIdx + "/MissionText/NationName").GetComponent<UILabel>();
                if( MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM )
                {
                    missionText.color = MBUtil.GetMissionNationTextTeamColor(m_user.e_Team);
                    missionText.effectColor = MBUtil.GetMissionLineTextTeamColor(m_user.e_Team);
                }
                else
                {
                    missionText.color = MBUtil.GetMissionNationTextColor(nOrder);
                    missionText.effectColor = MBUtil.GetMissionLineTextColor(nOrder);
                }
            }
            
        }
        else
        {
            objSuceess = objMissionComplete.transform.Find("Fail").gameObject;
        }

        if (MBGlobal.Instance().IsSpeed)
        {
            if (m_nCurType == (int)eChallengeType.NATION_BIRTHDAY || m_nCurType == (int)eChallengeType.NATION_SET)
            {
                if (eState != FM_Mission_State.FirstOff)
                {
                    // Speed mode with nation birthday or set queues the winner as the first star,
                    // replacing any earlier queued order, except in FirstOff, where
                    // SetContentsMission already queued it.
                    eAddStarOrder = eOrder;
                }
            }
        }

        float fDelay = 0f;
        if( eState != FM_Mission_State.Default )
        {
            fDelay = 1f;
        }

        MBGlobal.Instance().DelayFunc(fDelay, delegate ()
        {
            PlayAniObj(objSuceess, true, _bSuccess, eState);
        });
        
        if (m_nCurType == (int)eChallengeType.DIFFRENT_NATION)
        {
            if (_bSuccess)
            {
                nEndCnt++;
            }
            else
            {
                nEndCnt++;
            }

            // Under DIFFRENT_NATION the mission ends only after one result per group: with
            // m_nGroupCnt 3, the third call sets m_bMissionEnd.
            if (nEndCnt == m_nGroupCnt)
            {
                m_bMissionEnd = true;
            }
        }
        else
        {
            // Every other type ends on its first result, keeping whether it succeeded for
            // ActionFinishCheck.
            m_bMissionSuccess = _bSuccess;
            m_bMissionEnd = true;
        }

        if(m_bMissionEnd)
        {
            AllMissionKeyDelete();
        }
    }

    public int GetMultipleValue(int landID)
    {
		int nResult = 0;

        return nResult;
	}
}

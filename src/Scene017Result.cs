/*
 * Shows the end-of-game result screen. The static SetChessMan must run before the scene starts: it
 * builds the shared result list and picks the local player's entry, and Start reads both. Start
 * first fills every panel in its starting state, then plays the intro animator state and runs a
 * coroutine chain. That chain counts up experience, bonus, coins and win points, refreshes the
 * weekly ranking, and finally shows the reward card pack. The reward button's isEnabled flag marks
 * the phases: it is off while counting, on once counting is done, and off again after a click.
 * SkipAnimation and OnClickedReward both check it. Two flags stop the level-up and channel-change
 * popups from being pushed twice across these paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Scene017Result : MBSceneUIState
{
    #region 실행시 기본 표시되는 패널 이외 패널의 생성
    private MB_CHESSMAN my_order;
	private string myWeeklyRanking, myTotalWinPoint;
	private static MBResultData m_Me;
    protected override void Start()
    {
		// The intro animator is looked up before anything else. GetAniName picks its state, and
		// UpdateInfo polls this same state to learn when the intro has finished.
		m_ani = this.gameObject.transform.Find("Popup_Result/Root").GetComponent<Animator>();
		// The setup calls must run before PlayAnimation starts. The coroutines write into the
		// labels and button that these calls look up and hide.
		SetTopUI ();
		SetRankList();
		SetInfo ();
		SetWeeklyRanking();
		SetReward();
		// m_Me is assigned only in SetChessMan, so that method must already have run or this line
		// has no entry to read.
		SetCharacter(m_Me.CharacterData);

		Animator target_Animator = m_ani;
		target_Animator.Play (this.GetAniName());
		StartCoroutine (PlaySound ());

		StartCoroutine (PlayAnimation ());

        // Removes from the player's buff list every buff id recorded for this match. Ids that are
        // absent are skipped, so a duplicate or stale id is harmless.
        for (int i = 0; i < MBUserInfo.Instance.m_BuffList_INGAME.Count; i++)
        {
            int buffId = MBUserInfo.Instance.m_BuffList_INGAME[i];
            if (MBUserInfo.Instance.m_BuffList.Contains(buffId))
            {
                MBUserInfo.Instance.m_BuffList.Remove(buffId);
            }
        }
		// IsWin counts a result tutorial as a win and a bankrupt exit as a loss, so the win effect
		// follows those rules as well as rank.
		if (IsWin ())
			MBUtil.LoadPrefabOrigTransform (MBResConst.IN_GAME_PREFAB_PATH + "Win_FX", this.gameObject);
    }


	/// <summary>
	/// Shows the pre-game level and experience, so UpdateExp can animate the bar forward from there
	/// rather than from the final total.
	/// </summary>
	private void SetTopUI()
	{
		m_lableLevel = this.gameObject.transform.Find("Popup_Result/Root/LevelInfo/Level Bg/Level Text").GetComponent<UILabel>();
		m_prgExp = this.gameObject.transform.Find ("Popup_Result/Root/LevelInfo/Sprite Progress").GetComponent<UIProgressBar>();
		m_lableExp = this.gameObject.transform.Find ("Popup_Result/Root/LevelInfo/Exp Text").GetComponent<UILabel>();

		RefreshLevel (MBSceneManager.Instance ().m_nOldLevel);

		// Rebuilds the experience held before this match from the current total and this match's
		// gain, and clamps it at zero. For example, a total of 500 with 120 earned gives 380.
		int expVal = Mathf.Max (0, MBUserInfo.Instance.nExp.Val - m_Me.GetEarnEXP ());
		RefreshExp (expVal, MBSceneManager.Instance ().m_nOldLevel);
	}

	private void RefreshLevel (int level)
	{
		m_lableLevel.text = MBUtil.NumberFormat(level);
	}

	/// <summary>
	/// Fills the experience bar as progress between the thresholds of the given level and the next.
	/// It returns true only when progress reaches or passes the next threshold, and UpdateExp
	/// treats that as a level-up.
	/// </summary>
	public bool RefreshExp (int exp, int level)
	{
		int curLevel = level;
		int nextLevel = curLevel + 1;
		UserLevelData curData = null;
		UserLevelData nextData = null;
		if (MBUserLevelData.dicUserLevelData.ContainsKey (curLevel))
			curData = MBUserLevelData.dicUserLevelData [curLevel];
		if (MBUserLevelData.dicUserLevelData.ContainsKey (nextLevel))
			nextData = MBUserLevelData.dicUserLevelData [nextLevel];

		// If the table lacks the given level or the one after it, the bar and label are left
		// untouched and the method returns false.
		if (curData != null && nextData != null)
		{// 기준들이 모두 있을 때
			// Worked example: thresholds of 100 and 300 with exp 200 give e = 100 and t = 200, so
			// the rate is 0.5 and the label reads "50.0%".
			float e = System.Convert.ToSingle (exp - curData.exp);
			float t = System.Convert.ToSingle (nextData.exp - curData.exp);
			// A zero span is replaced by 1 so that equal thresholds do not divide by zero.
			float rate = e / (t == 0 ? 1f : t);
			if (rate < 0f)
				rate = 0f;
			// The bar value is clamped to the range 0 to 1. A negative rate has already been
			// raised to 0 on the line above.
			m_prgExp.value = rate >= 1f ? 1f : rate;
			m_lableExp.text = string.Format ("{0:F1}%", rate * 100f);
			if (rate >= 1f)
				return true;
		}
		return false;
	}

    /// <summary>
    /// Fills the rank table. In single play there is one row per entry in the shared list, already
    /// sorted by rank. In team play SetTeam lays out the two team panels. Only the panel for the
    /// current play type is left active.
    /// </summary>
    private void SetRankList()
    {
		GameObject personalInfo = gameObject.transform.Find("Popup_Result/Root/Rank_List/Rank_personal").gameObject;
		UILabel top = gameObject.transform.Find ("Popup_Result/Root/main_Title/winCount").GetComponent<UILabel> ();
		if (top != null)
			top.text = m_Me.byEndDataWinstreak < 1 ? string.Empty : m_Me.byEndDataWinstreak + MBText.successive_victoryes;
		
        if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.SINGLE)
		{// 개별전
			// Rows Char_0 onward get the entries in rank order. This relies on SetChessMan having
			// sorted the list in single play.
			for (int i=0; i<datas.Count; ++i)
			{
				GameObject itemObj = personalInfo.transform.Find("Char_"+i).gameObject;
				itemObj.SetActive (true);
                SetColumn(datas[i], itemObj);
			}
			// The layout has four rows. Rows past the number of players are hidden, so with three
			// players Char_3 is hidden.
			for (int i=datas.Count; i<4; ++i)
				personalInfo.transform.Find("Char_"+i).gameObject.SetActive (false);
        }
        else
        {// 팀전
            SetTeam();
        }
		
		personalInfo.SetActive (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.SINGLE);
		gameObject.transform.Find("Popup_Result/Root/Rank_List/Rnak_Team").gameObject.SetActive (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM);
    }

    /// <summary>
    /// Sets each reward label to "0" and hides it. AnimateAddNum and UpdateExp make a label visible
    /// only when its count starts, and SkipAnimation does so when it writes the final values.
    /// </summary>
    private void SetInfo()
    {
		m_userPointLabel = gameObject.transform.Find("Popup_Result/Root/info/User_ex/U_point/userPoint").GetComponent<UILabel>();
		if( null != m_userPointLabel)
		{
			m_userPointLabel.text = "0";			
			m_userPointLabel.gameObject.SetActive(false);
		}

		m_charPointLabel = gameObject.transform.Find("Popup_Result/Root/info/Cha_ex/Ch_point/charPoint").GetComponent<UILabel>();
		if( null != m_charPointLabel)
		{
			m_charPointLabel.text = "0";			
			m_charPointLabel.gameObject.SetActive(false);
		}

		m_coinLabel = gameObject.transform.Find("Popup_Result/Root/info/Coin/Co_point/coin").GetComponent<UILabel>();
		if( null != m_coinLabel)
		{
			m_coinLabel.text = "0";			
			m_coinLabel.gameObject.SetActive(false);
		}

		m_winPointLabel = gameObject.transform.Find("Popup_Result/Root/info/Win_Point/W_point/winPoint").GetComponent<UILabel>();
		if( null != m_winPointLabel )
		{			
			m_winPointLabel.text = "0";			
			m_winPointLabel.gameObject.SetActive(false);
		}

		GameObject icon = gameObject.transform.Find ("Popup_Result/Root/info/Cha_ex/icon_cha/Profile_Bg").gameObject;
		if( icon != null )
		{
			// The character thumbnail in the info panel uses the local player's character grade
			// and thumbnail file.
			MBGlobal.SetCharacter (icon, (int)m_Me.CharacterData.m_eGrade, m_Me.CharacterData.m_strThumbFile);
		}
    }

	/// <summary>
	/// Shows the ranking and score held before this match. UpdateWeeklyRanking replaces them after
	/// it fetches fresh values.
	/// </summary>
	private void SetWeeklyRanking()
	{
		m_rankLabel = gameObject.transform.Find("Popup_Result/Root/Rank_Weekly/Edit_ranking").GetComponent<UILabel>();
		if(m_rankLabel != null)
		{
			long nGlobalRank = MBUserInfo.Instance.nGlobalRanking;
			m_rankLabel.text = nGlobalRank.ToString();
		}

		m_pointLabel = gameObject.transform.Find("Popup_Result/Root/Rank_Weekly/Edit_point").GetComponent<UILabel>();
		if(m_pointLabel != null)
		{
			double dScore = MBUserInfo.Instance.dScore;
			m_pointLabel.text = dScore.ToString();
		}
	}

	/// <summary>
	/// Picks the card pack look for the reward button and then hides the button until UpdateReward
	/// shows it at the end of the animation chain.
	/// </summary>
	private void SetReward()
	{	
		m_btnGameReward = gameObject.transform.Find("Popup_Result/Root/ButtonReward/Root").GetComponent<UIButton>();
        m_cardAni = gameObject.transform.Find("Popup_Result/Root/ButtonReward").GetComponent<UnityEngine.Animation>();

        // The pack type is written into the local player's result data. OpenRewardPopup later
        // sends this same value to the server when it requests the pack.
        m_Me.cardType = 2;
        if(MBTutorialManager.Instance().IsResultTutorial)
        {
            // 튜토리얼이라면 얻는 배경을 일반으로 설정
            m_Me.cardType = 1;
        }

		// GetItemType maps 2 to the premium pack and any other value to the normal pack. The three
		// sprites below switch their look on that result.
		MB_SHOP_TYPE_ITEM nCardType = GetItemType(m_Me.cardType);
		UISprite pic = m_btnGameReward.gameObject.transform.Find("Sprite_cap").GetComponent<UISprite>();
		if( pic != null )
		{
            pic.spriteName = nCardType == MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_PREMIUM ? "BuildingPack_spacial_2" : "BuildingPack_normal_2";
		}
		pic = m_btnGameReward.gameObject.transform.Find("Sprite_pack").GetComponent<UISprite>();
        if (pic != null)
        {
            pic.spriteName = nCardType == MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_PREMIUM ? "BuildingPack_spacial_1" : "BuildingPack_normal_1";
        }
		
		pic = m_btnGameReward.gameObject.transform.Find("back_Glow/Glow").GetComponent<UISprite>();
		if (pic != null) {
            // Color channels are written as 0–255 values divided by 255, because Unity's Color
            // takes components from 0 to 1.
            pic.color = nCardType == MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_PREMIUM ? new Color(255f / 255f, 109f / 255f, 184f / 255f) : new Color(247f / 255f, 255f / 255f, 109f / 255f);
		}

		m_btnGameReward.gameObject.SetActive(false);
	}
    
    /// <summary>
    /// Loads the given character's model under the result screen's character root. The rest of the
    /// setup runs in the loader's callback after the model exists.
    /// </summary>
    public void SetCharacter(MBCharacterData characterData)
	{
        // 캐릭터                
        GameObject characterRoot = gameObject.transform.Find("Popup_Result/Root/layerChar/Orc Pivot/Orc/MainCharacterRoot").gameObject;
		Transform transCharFrame = this.gameObject.transform.Find("Popup_Result/Root/layerChar/Orc Pivot/Orc");
		Transform shadow = null;
        // The parent's scale and position are read before the null check, and the callback
        // captures them.
        Vector3 srcCharScale = transCharFrame.parent.localScale;
        Vector3 srcCharPosition = transCharFrame.parent.localPosition;

		// With no character data nothing is loaded, so m_chessmanCurrent and m_charAnimator stay
		// unset.
		if(characterData == null)
			return;
		StartCoroutine( MBUtil.LoadChessmanObject(characterData, characterRoot, (MBChessMan chessMan)=>
            {
                m_chessmanCurrent = chessMan; 
				// The chessman component is disabled so the model only displays here.
				m_chessmanCurrent.enabled = false;
				m_chessmanCurrent.transform.localRotation = Quaternion.Euler( Vector3.zero );
                // Measures how far the screen's aspect ratio lies from the base game aspect, as a
                // fraction of the gap between the base aspect and 4:3.
                float ratio = ((float)Screen.width / (float)Screen.height - (MBConst.GAME_WIDTH / MBConst.GAME_HEIGHT));
                ratio /= (4f / 3f - (MBConst.GAME_WIDTH / MBConst.GAME_HEIGHT));
                transCharFrame.parent.localScale = Vector3.Lerp(srcCharScale, srcCharScale, ratio);
                transCharFrame.parent.localPosition = Vector3.Lerp(srcCharPosition, srcCharPosition, ratio);

                shadow = m_chessmanCurrent.transform.Find("Shadow");
                // The shadow's layer is set by name, so it follows whatever layer the named mask
                // resolves to.
                shadow.gameObject.layer = LayerMask.NameToLayer("MainMenuUI_Others");

				m_charAnimator = m_chessmanCurrent.GetComponent<Animator>();
                StartCoroutine(AnimateChar(m_chessmanCurrent.CharacterData.m_nId));
                
            }, false) );
    }
    
	/// <summary>
	/// Waits one frame after the model loads, then on a loss plays the character's "bad" voice line
	/// by character id.
	/// </summary>
	private IEnumerator AnimateChar(int id)
    {
        yield return null;
        
        if (IsWin())
        {
        }
        else
        {    
            MBSoundManager.Instance().PlayCharacterVoice(id, "bad", 0);
            yield return null;
        }
    }

	/// <summary>
	/// Times the result sounds against the intro: result_01 plays at 1.16 s, then at 2.5 s
	/// result_02 plays on a win or result_03 on a loss.
	/// </summary>
	private IEnumerator PlaySound()
	{
		yield return new WaitForSeconds (1.16f);
        MBSoundManager.Instance().PlayOneShot("result_01", 1.0f);
        yield return new WaitForSeconds (1.34f);
        if (IsWin())
        {
            MBSoundManager.Instance().PlayOneShot("result_02", 1.0f);
        }
        else
        {
            MBSoundManager.Instance().PlayOneShot("result_03", 1.0f);
        }
	}

	[SerializeField]private Animator m_ani;
	private Animation m_cardAni;
	/// <summary>
	/// Set once the level-up popup has been pushed, so that UpdateExp and CheckPop never both push
	/// it.
	/// </summary>
	private bool m_checkLevelUp = false;
	/// <summary>
	/// Set once the channel-change popup has been handled, so that UpdateInfo, UpdateExp and
	/// CheckPop do not push it more than once.
	/// </summary>
	private bool m_checkChangeChannel = false;

	/// <summary>
	/// Jumps the result screen to its final state. It is ignored once the reward button is enabled,
	/// which means counting has already finished.
	/// </summary>
	public void SkipAnimation()
	{
		if (m_btnGameReward.isEnabled == true)
			return;

		// The end pose uses the intro state's name plus "_End", so for example "Pers_Win" becomes
		// "Pers_Win_End".
		string animStateName = GetAniName() + "_End";
		m_ani.Play(animStateName);

		if (aniCoroutine != null) 
		{
			StopCoroutine (aniCoroutine);
		}

		// Writes each final value straight into its label and shows it, in place of the count-up
		// that AnimateAddNum and UpdateExp would run.
		if (m_userPointLabel != null) 
		{
			m_userPointLabel.gameObject.SetActive (true);
			m_userPointLabel.text = m_Me.GetEarnEXP ().ToString ();
		}

		if (m_charPointLabel != null) 
		{
			m_charPointLabel.gameObject.SetActive (true);
			m_charPointLabel.text = m_Me.nBonusEarnEXP.ToString ();
		}

		if (m_coinLabel != null) 
		{
			m_coinLabel.gameObject.SetActive (true);
			m_coinLabel.text = m_Me.GetEarnGold ().ToString ();
		}

		if (m_winPointLabel != null) 
		{
			m_winPointLabel.gameObject.SetActive (true);
			m_winPointLabel.text = m_Me.GetWinPoint ().ToString ();
		}
		// Runs the popups that the count-up would have shown. The flags keep any popup that was
		// already shown from repeating.
		StartCoroutine (CheckPop());
	}


	/// <summary>
	/// Shows the level-up popup if the level rose during the match and it has not been shown yet.
	/// It waits for that popup to close, then does the same for a pending channel change.
	/// </summary>
	private IEnumerator CheckPop()
	{
		if (MBSceneManager.Instance ().m_nOldLevel < MBUserInfo.Instance.nLevel.Val
			&& false == m_checkLevelUp)
		{
			m_checkLevelUp = true;

			Popup_UserLevelUp levelupPop = MBUIStateManager.Instance.PushPopupUserLevelUp(true);
			yield return StartCoroutine(MBPopupLayer.ClosePopup(levelupPop));
		}

		if (MBSceneManager.Instance ().m_bChannelChange
			&& false == m_checkChangeChannel) 
		{
			m_checkChangeChannel = true;

			Popup_ChannelChange pop;

			// The popup is told the change was upward when the old channel lies below the channel
			// level now open.
			bool bUp = MBSceneManager.Instance().m_nOldChannel < MBGamePlayManager.Instance().OpenChannelLevel;
			pop = MBUIStateManager.Instance.PushPopupChannelChange(bUp, MBSceneManager.Instance().m_nOldChannel);
			// The pending flag is cleared before waiting, so later checks do not see the change
			// again.
			MBSceneManager.Instance().m_bChannelChange = false;
			yield return StartCoroutine(MBPopupLayer.ClosePopup(pop));
		}        
	}

    // 숫자 증가 애니메이션
	IEnumerator AnimateAddNum(UILabel label, int start, int end)
	{
        int originalFontSize = label.fontSize;
		int fontSizeDelta = Convert.ToInt32(15);
        label.fontSize += fontSizeDelta;
        label.gameObject.SetActive(true);

        float time = 0f;
        int value = 0;
        // Mathf.Lerp clamps time to 1, so value reaches end exactly and the loop exits. If start
        // equals end, the loop does not run at all.
        while (value != end)
        {
			value = (int)Mathf.Lerp(start, end, time);
			// Time grows by 10/6 per second, so a full count takes 0.6 s. At 0.3 s with an end of
			// 200, the label shows 100.
			time += Time.deltaTime * 10f / 6f;

			label.text = value.ToString();
            
            yield return null;
        }

		label.text = end.ToString();
        label.fontSize = originalFontSize;
	}

	/// <summary>
	/// Runs the three stages strictly in sequence. The reward pack appears only after the counts
	/// and the ranking update have finished.
	/// </summary>
	private IEnumerator PlayAnimation()
	{
		yield return StartCoroutine( UpdateInfo() );
		yield return StartCoroutine( UpdateWeeklyRanking() );
		yield return StartCoroutine( UpdateReward() );
	}
    
	/// <summary>
	/// Refreshes user info from the server, except in the result tutorial. It then waits for the
	/// intro to finish and counts each reward in turn while the reward button is disabled.
	/// </summary>
	private IEnumerator UpdateInfo()
	{
		if( !MBTutorialManager.Instance().IsResultTutorial )    // 튜토리얼에서는 실행하지 않음
        {
            // The request runs as a coroutine on the main frame object and not on this component,
            // and this method waits for it to complete.
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(null));
        }
		// Waits while the animator's base layer is still in the intro state, so the counting
		// starts only after the intro ends.
		while (m_ani.GetCurrentAnimatorStateInfo(0).IsName(GetAniName()))
		{
			yield return null;
		}

		// Turning the button off marks the counting phase. SkipAnimation is allowed to act during
		// it, and OnClickedReward is blocked.
		m_btnGameReward.isEnabled = false;

		if(m_userPointLabel != null)
		{			
			yield return StartCoroutine(UpdateExp());
		}
       
		if(m_charPointLabel != null)
		{			
			yield return StartCoroutine(AnimateAddNum(m_charPointLabel, 0, m_Me.nBonusEarnEXP));
		}
        
		if(m_coinLabel != null)
		{			
			yield return StartCoroutine(AnimateAddNum(m_coinLabel, 0, m_Me.GetEarnGold()));
		}
        
		if(m_winPointLabel != null)
		{			
			yield return StartCoroutine(AnimateAddNum(m_winPointLabel, 0, m_Me.GetWinPoint()));
		}

		// Handles a channel change here only if neither UpdateExp's level-up path nor CheckPop has
		// already taken it. Unlike CheckPop, it does not wait for the popup to close.
		if (MBSceneManager.Instance ().m_bChannelChange
            && false == m_checkChangeChannel) 
		{
			m_checkChangeChannel = true;

			Popup_ChannelChange pop;

			bool bUp = MBSceneManager.Instance().m_nOldChannel < MBGamePlayManager.Instance().OpenChannelLevel;
			pop = MBUIStateManager.Instance.PushPopupChannelChange(bUp, MBSceneManager.Instance().m_nOldChannel);
            MBSceneManager.Instance().m_bChannelChange = false;
		}        

        // Re-enabling the button ends the counting phase. From now on SkipAnimation returns early
        // and OnClickedReward is allowed to act.
        m_btnGameReward.isEnabled = true;
    }
    
    /// <summary>
    /// Counts the earned experience up on its label while the bar moves from the pre-game
    /// experience. The level is raised each time RefreshExp reports that a threshold was crossed.
    /// </summary>
    private IEnumerator UpdateExp()
    {
        int start = 0;
        int end = m_Me.GetEarnEXP();

        int originalFontSize = m_userPointLabel.fontSize;
		int fontSizeDelta = Convert.ToInt32(15);
		m_userPointLabel.fontSize += fontSizeDelta;
        m_userPointLabel.gameObject.SetActive(true);

        // This must match SetTopUI's starting value, so the bar continues from where the screen
        // first showed it.
        int oldExp = Mathf.Max(0, MBUserInfo.Instance.nExp.Val - m_Me.GetEarnEXP());

        int level = MBSceneManager.Instance().m_nOldLevel;
        float time = 0f;
        float value = 0f; 
        bool isLevelupPop = false;
        while (value != end)
        {
            value = Mathf.Lerp(start, end, time);
			time += Time.deltaTime * 10f / 6f;

			m_userPointLabel.text = ((int)value).ToString();
			// The bar is fed the old experience plus the amount counted so far. Once a threshold
			// is crossed, the level goes up by one and later frames measure against the new
			// level's thresholds.
			if (RefreshExp(oldExp + (int)value, level))
			{// 레벨업
                level++;
                RefreshLevel(level);
                // A star effect is loaded under the level label for each level gained and is
                // centered on the label.
                GameObject eff = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_PREFAB_PATH + "particle_star_gage", 
                    this.m_lableLevel.gameObject);
                eff.transform.localPosition = Vector3.zero;
                isLevelupPop = true;
			}
            
            yield return null;
        }
        
        // Redraws the bar from the true current total, so the final frame matches the user info
        // and not the counted value.
        this.RefreshExp(MBUserInfo.Instance.nExp.Val, level);
		m_userPointLabel.text = end.ToString();
        m_userPointLabel.fontSize = originalFontSize;

		if (isLevelupPop && false == m_checkLevelUp)
		{// 팝업창 층을 더 위로 올리기 위하여
			m_checkLevelUp = true;

			// Both flags are set because the popup's close callback handles any channel change.
			// This keeps UpdateInfo and CheckPop from showing their own channel popup.
			m_checkChangeChannel = true;

            // The level-up popup is pushed without waiting. Its callback pushes the channel-change
            // popup after it, if a change is still pending.
            Popup_UserLevelUp pop = MBUIStateManager.Instance.PushPopupUserLevelUp(true, () =>
            {
                if (MBSceneManager.Instance().m_bChannelChange)
                {
                    UIPopupBase changePop;

                    bool bUp = MBSceneManager.Instance().m_nOldChannel < MBGamePlayManager.Instance().OpenChannelLevel;
                    changePop = MBUIStateManager.Instance.PushPopupChannelChange(bUp, MBSceneManager.Instance().m_nOldChannel);
                }
            });

		}
    }
    
	/// <summary>
	/// Keeps the old rank and score, requests the player's ranking, and polls every frame until the
	/// request leaves the Attempting state.
	/// </summary>
	private IEnumerator UpdateWeeklyRanking()
	{
		long oldRank = MBUserInfo.Instance.nGlobalRanking;
		double oldScore = MBUserInfo.Instance.dScore;

		LeaderBoardForKakao.GetMyRanking(MBUserInfo.Instance);
		while (LeaderBoardForKakao.LoadMyRankState == LeaderBoardForKakao.GetMyRankState.Attempting)
		{// 랭킹 불러오기 대기
			yield return null;
		}

		// A smaller rank number means a better position, so an effect marks the label when the new
		// rank number is lower than the old one.
		if (oldRank > MBUserInfo.Instance.nGlobalRanking && m_rankLabel != null)
		{// 랭킹이 올랐다
			GameObject eff = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_PREFAB_PATH + "particle_star_Weekly", 
				this.m_rankLabel.gameObject);
			eff.transform.localPosition = new Vector3(24f, 8f);
		}

		if (m_rankLabel != null)
		{
			m_rankLabel.text = MBUserInfo.Instance.nGlobalRanking.ToString();
		}

		if (m_pointLabel != null)
		{
			// The refreshed score is shown through the two-layer money formatter, not the raw
			// number that SetWeeklyRanking used.
			m_pointLabel.text = MBUtil.GetMoneyStringTwoLayer (MBUserInfo.Instance.dScore, false);
		}
	}
    
	/// <summary>
	/// Shows the reward pack button one frame after the counts finish. It plays the pack's creation
	/// clip and adds a finger prompt.
	/// </summary>
	private IEnumerator UpdateReward()
	{
		yield return null;

        m_btnGameReward.gameObject.SetActive(true);
        m_cardAni.clip = m_cardAni["Popup_OpenPackBuilding3_pack_creat"].clip;
        m_cardAni.Play();

		// 튜토리얼용 손가락 눌러 보세요
		Finger = MBUtil.LoadPrefabInitTransform(MBResConst.IN_GAME_PREFAB_PATH + "finger", m_btnGameReward.gameObject);
		Finger.transform.localPosition = new Vector3( 10f, -135f );
		Finger.transform.localScale = new Vector3( 900f, 900f );
		Quaternion rot = new Quaternion();
		rot.y = 180f;
		Finger.transform.localRotation = rot;
        
        MBSoundManager.Instance().PlayOneShot("result_04", 1.0f);

        // In the result tutorial, the tutorial is moved on to its next step once the pack appears.
        if (MBTutorialManager.Instance().IsResultTutorial)
        {
            MBTutorialManager.Instance().ProcessCurrentTutorial();
        }
	}
    
    /// <summary>
    /// Lays out the team results. The local player's team always sits in the upper panel, and the
    /// two opponents sit in the lower panel.
    /// </summary>
    private void SetTeam()
    {
        GameObject teamInfo = gameObject.transform.Find("Popup_Result/Root/Rank_List/Rnak_Team").gameObject;
        UISprite teamUpInfo = teamInfo.transform.Find("Team_Up/UpTeam").GetComponent<UISprite>();
        UISprite teamDownInfo = teamInfo.transform.Find("Team_Down/DownTeam").GetComponent<UISprite>();

        // Treats TEAM_NULL the same as TEAM_A_2. This matches IsSameTeam, which groups those two
        // values as one team.
        if (m_Me.team == MB_TEAM.TEAM_NULL || m_Me.team == MB_TEAM.TEAM_A_2)
        {
            teamUpInfo.transform.Find("text1").gameObject.SetActive(true);
            teamUpInfo.transform.Find("text2").gameObject.SetActive(false);
            
            teamDownInfo.transform.Find("text1").gameObject.SetActive(false);
            teamDownInfo.transform.Find("text2").gameObject.SetActive(true);
        }
        else
        {
            teamUpInfo.transform.Find("text1").gameObject.SetActive(false);
            teamUpInfo.transform.Find("text2").gameObject.SetActive(true);
         
            teamDownInfo.transform.Find("text1").gameObject.SetActive(true);
            teamDownInfo.transform.Find("text2").gameObject.SetActive(false);
        }

       
        // A rank of NULL, ORDER_0 or ORDER_1 counts as a team win. This is the same rule
        // GetAniName and IsWin use for team play.
        if (m_Me.m_rank == MB_CHESSMAN.NULL || m_Me.m_rank == MB_CHESSMAN.ORDER_0 || m_Me.m_rank == MB_CHESSMAN.ORDER_1)
        {
            teamUpInfo.transform.Find("Win").gameObject.SetActive(true);
            teamUpInfo.transform.Find("Lose").gameObject.SetActive(false);

            teamDownInfo.transform.Find("Win").gameObject.SetActive(false);
            teamDownInfo.transform.Find("Lose").gameObject.SetActive(true);
            
            MBSoundManager.Instance().StopBGM();
            MBSoundManager.Instance().PlayOneShot("BGM_result_win", 1.0f);

            MBSoundManager.Instance().PlayOneShot("result_firework", 1.0f);
        }
        else
        {
         	teamUpInfo.transform.Find("Win").gameObject.SetActive(false);
            teamUpInfo.transform.Find("Lose").gameObject.SetActive(true);
           
            teamDownInfo.transform.Find("Win").gameObject.SetActive(true);
            teamDownInfo.transform.Find("Lose").gameObject.SetActive(false);
            
            MBSoundManager.Instance().StopBGM();
            MBSoundManager.Instance().PlayOneShot("BGM_result_lose", 1.0f);
        }	

   
        // The order of this list fixes the slots: Char_0 is the local player, Char_1 is a
        // teammate, and Char_2 and Char_3 are the two opponents.
        List<GameObject> listTeamMember = new List<GameObject>();
        listTeamMember.Add(this.gameObject.transform.Find("Popup_Result/Root/Rank_List/Rnak_Team/Team_Up/UpTeam/Char_0").gameObject);
        listTeamMember.Add(this.gameObject.transform.Find("Popup_Result/Root/Rank_List/Rnak_Team/Team_Up/UpTeam/Char_1").gameObject);
        listTeamMember.Add(this.gameObject.transform.Find("Popup_Result/Root/Rank_List/Rnak_Team/Team_Down/DownTeam/Char_2").gameObject);
        listTeamMember.Add(this.gameObject.transform.Find("Popup_Result/Root/Rank_List/Rnak_Team/Team_Down/DownTeam/Char_3").gameObject);
        
        MBResultData eotData = null;
		GameObject m_personalInfo = this.gameObject.transform.Find("Popup_Result/Root").gameObject;
        for (int i = 0; i < listTeamMember.Count; ++i)
        {
            // Reads the slot number from the characters after the "Char_" prefix. For example,
            // "Char_2" gives "2".
            string grade = listTeamMember[i].name.Substring(5);
            if(string.Compare(grade, "1") == 0)
            {
                // Takes the first other entry that IsSameTeam reports as a teammate.
                foreach(MBResultData d in datas)
                {
                    if(d == m_Me)
                        continue;
                    if(IsSameTeam(d, m_Me))
                    {
                        eotData = d;
                        break;
                    }
                }

                SetColumn(eotData, listTeamMember[i]);
            }
            else if(string.Compare(grade, "2") == 0)
            {
                MB_TEAM oppoTeam;
                // The opponent slots look up the other side by team value. Char_2 takes B_1 or
                // A_1, and Char_3 takes B_2 or A_2.
                if (m_Me.team == MB_TEAM.TEAM_NULL || m_Me.team == MB_TEAM.TEAM_A_2)
                    oppoTeam = MB_TEAM.TEAM_B_1;
                else
                    oppoTeam = MB_TEAM.TEAM_A_1;

                foreach(MBResultData d in datas)
                {
                    if(d.team == oppoTeam)
                    {
                        eotData = d;
                        break;
                    }
                }

                SetColumn(eotData, listTeamMember[i]);
            }
            else if(string.Compare(grade, "3") == 0)
            {
                MB_TEAM oppoTeam;
                if (m_Me.team == MB_TEAM.TEAM_NULL || m_Me.team == MB_TEAM.TEAM_A_2)
                    oppoTeam = MB_TEAM.TEAM_B_2;
                else
                    oppoTeam = MB_TEAM.TEAM_A_2;

                foreach(MBResultData d in datas)
                {
                    if(d.team == oppoTeam)
                    {
                        eotData = d;
                        break;
                    }
                }

                SetColumn(eotData, listTeamMember[i]);
            }
            else if (string.Compare(grade, "0") == 0)
            {
                SetColumn(m_Me, listTeamMember[i]);
            }
        }        
    }
    
    /// <summary>
    /// Compares two players by chessman order. A NULL order is never on a team, and equal orders
    /// always are. Outside team play, different orders are never on the same team. Otherwise both
    /// orders are resolved through GetDataByOrder and their results are compared.
    /// </summary>
    public bool IsSameTeam(MB_CHESSMAN order1, MB_CHESSMAN order2)
    {
        if(order1 == MB_CHESSMAN.NULL || order2 == MB_CHESSMAN.NULL)
            return false;

        if (order1 == order2)
            return true;

        if (MBGamePlayManager.Instance().ePlayType != MB_TYPE_PLAY.TEAM)
            return false;

        MBResultData chessMan1 = GetDataByOrder(order1);
        MBResultData chessMan2 = GetDataByOrder(order2);

        return IsSameTeam(chessMan1, chessMan2);
    }

    /// <summary>
    /// Finds the result entry whose order matches. NULL_OUTOFGAME is treated as NULL first, and
    /// numeric values outside 0 to 3 return null.
    /// </summary>
    public MBResultData GetDataByOrder(MB_CHESSMAN e_Order)
    {
        if(e_Order == MB_CHESSMAN.NULL_OUTOFGAME)
            e_Order = MB_CHESSMAN.NULL;

        if ((int)e_Order < 0 || (int)e_Order >= 4)
            return null;

        for (int i = 0; i < datas.Count; ++i)
        {
            // The scan stops at the first null entry, so any entry after a null is never checked.
            if (datas[i] == null)
                return null;

            if (datas[i].order == e_Order)
                return datas[i];
        }

        return null;
    }

	/// <summary>
	/// Null entries never match, and the same entry always matches itself. Outside team play,
	/// different entries never match. Otherwise the answer comes from their team values.
	/// </summary>
	public bool IsSameTeam(MBResultData chessMan1, MBResultData chessMan2)
	{
		if(chessMan1 == null || chessMan2 == null)
			return false;
		
		if (chessMan1 == chessMan2)
			return true;
		
		if (MBGamePlayManager.Instance().ePlayType != MB_TYPE_PLAY.TEAM)
			return false;
		
		return IsSameTeam(chessMan1.team, chessMan2.team);
	}
	
	/// <summary>
	/// Team values match when they are equal. Two extra pairs also match: TEAM_NULL with TEAM_A_2,
	/// and TEAM_B_1 with TEAM_B_2, in either order.
	/// </summary>
	public bool IsSameTeam(MB_TEAM emTeamType1, MB_TEAM emTeamType2)
	{
		if (MBGamePlayManager.Instance().ePlayType != MB_TYPE_PLAY.TEAM)
			return false;
		
		if (emTeamType1 == emTeamType2) return true;
		
		if (emTeamType1 == MB_TEAM.TEAM_NULL && emTeamType2 == MB_TEAM.TEAM_A_2) return true;
		if (emTeamType1 == MB_TEAM.TEAM_A_2 && emTeamType2 == MB_TEAM.TEAM_NULL) return true;
		
		if (emTeamType1 == MB_TEAM.TEAM_B_1 && emTeamType2 == MB_TEAM.TEAM_B_2) return true;
		if (emTeamType1 == MB_TEAM.TEAM_B_2 && emTeamType2 == MB_TEAM.TEAM_B_1) return true;
		
		return false;
	}

	/// <summary>
	/// Builds the static result list from the chessman manager and records which entry is the local
	/// player. It must run before the scene's Start, which reads both.
	/// </summary>
	public static void SetChessMan()
	{
		List<MBChessMan> ChessMans = MBChessManManager.Instance().GetChessManList();
		// Clearing first means a new match never carries entries over from the previous result
		// screen.
		datas.Clear ();

		int me = 0;
		for (int i=0; i<MBGamePlayManager.Instance().n_ChessManNumber; ++i)
		{
			MBChessMan cm;
			
			if( MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.SINGLE )
			{
				// Single play fetches each chessman by its order. Team play takes the manager's
				// list by index.
				cm = MBChessManManager.Instance().GetChessManByOrder ((MB_CHESSMAN)i);
			}
			else
			{
				cm = ChessMans [i];
			}
			
			SMBChessManEndData endData = cm.GetEndData ();
			MBResultData initData = new MBResultData (cm);
			datas.Add (initData);
			
			if (MBChessManManager.Instance().e_LocalUserOrder == cm.e_Order)
				me = i;
		}
        
		// If no chessman matches the local user's order, me stays 0 and the first entry is used.
		m_Me = datas[me];

		if( MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.SINGLE )
			datas.Sort(ComparePlayer);
	}
    
    /// <summary>
    /// Orders entries by the numeric value of their rank, smallest first.
    /// </summary>
    private static int ComparePlayer(MBResultData obj_1, MBResultData obj_2)
    {
        return obj_1.m_rank.CompareTo(obj_2.m_rank);
    }

    /// <summary>
    /// Fills one rank-table row from a result entry. This covers rank, background, character,
    /// profile picture, name, friend button, win points and cards, plus markers for the local
    /// player, bankrupt exits, bankruptcy and monopoly wins.
    /// </summary>
    private void SetColumn(MBResultData data, GameObject obj)
    {
        UILabel obj_1 = obj.transform.Find("RankNum_Normal/RankNum_1").GetComponent<UILabel>();
		// The rank shown is the rank's numeric value plus one, so a rank value of 2 is displayed
		// as 3.
		int displayRank = ((int)data.m_rank) + 1;
        if (obj_1 != null)
        {
            obj_1.text = displayRank.ToString();
        }

		MBNGUIUtil.SetSpriteName (obj.transform.Find("Bg_1").gameObject, MBUtil.GetResultWin4Bg_1SpriteName (data.nUserInfoIndex));
		// The first-place row shows the win rank badge, and every other row shows the normal
		// number.
		obj.transform.Find("RankNum_Win").gameObject.SetActive(data.m_rank == MB_CHESSMAN.ORDER_0);
		obj.transform.Find("RankNum_Normal").gameObject.SetActive(data.m_rank != MB_CHESSMAN.ORDER_0);

		MBGlobal.SetCharacter(obj.transform.Find("Profile_Bg").gameObject, data.CharGrade, data.CharacterData.m_strThumbFile);

		// A profile URL is requested only when it is longer than two characters. The helper is
		// given the default profile image to use as well.
		if (data.m_strUserPicURL != null && data.m_strUserPicURL.Length > 2)
		{
			UITexture profile = obj.transform.Find("KakaoProfile/Profile").GetComponent<UITexture>();
			MBImageDownload.Instance.RequestProfileFromURLOrCache(profile, 64, 64, TextureFormat.RGB565, data.m_strUserPicURL, MBImageDownload.Instance.GetDefaultProfile());
		}

		UILabel nameLabel = obj.transform.Find("Edit_1").gameObject.GetComponent<UILabel>();
		if (nameLabel != null)
		{
			nameLabel.text = data.str_Name;
		}

		UIButton addFriend = obj.transform.Find("friend_button").gameObject.GetComponent<UIButton>();
		if (addFriend != null)
		{
			MBFriendInfo friendInfo = MBUserInfo.Instance.listGameFriends.Find((MBFriendInfo friend) => friend.strUID.Equals(data.str_uid));
			// The add-friend button is shown only for other players who are not already game
			// friends and have no recorded friend request.
			addFriend.gameObject.SetActive(!MBUserInfo.Instance.strUID.Equals(data.str_uid)
				&& friendInfo == null
				&& !MBUserInfo.Instance.friendRequestTimeRecord.HasRecord(data.str_uid));

			MBNGUIUtil.SetButtonCallback(addFriend.GetComponent<UIButton>(), () =>
			{
				// The button sends a friend request for that row. On success it hides itself, so
				// the same player cannot be requested twice from this screen.
				MBUtil.AddFriendRequestOrAccept(data.str_uid, data.str_Name, MBNetworkHTTP.FRIEND_ACTION_TYPE.REQUEST, data.isAi, (bool success, MBPopupLayer openPopup) =>
				{
					if (success)
						addFriend.gameObject.SetActive(false);
				});
			});
		}

		UILabel winPointLabel = obj.transform.Find("Edit_5").gameObject.GetComponent<UILabel>();
		if (winPointLabel != null)
		{
			winPointLabel.text = data.GetWinPointStr();
		}

		UILabel cardCountLabel = obj.transform.Find("Edit_9").gameObject.GetComponent<UILabel>();
		if (cardCountLabel != null)
		{
			cardCountLabel.text = data.cardCnt.ToString();
		}

		UISprite rewardIcon = obj.transform.Find("Edit_9").gameObject.GetComponent<UISprite>();
		if (rewardIcon != null)
		{
			rewardIcon.spriteName = MBGlobal.GetRewardIconSpriteName(GetItemType(data.cardType));
		}

		// Marks the local player's row. The reward button's tag shows this player's card count
		// here.
		if (m_Me.nUserInfoIndex == data.nUserInfoIndex)
		{// 본인
			UILabel tagLabel = this.transform.Find("Popup_Result/Root/ButtonReward/Root/tag/Edit_1").GetComponent<UILabel>();
			// In either tutorial, the card count comes from the user's actual card list, and it
			// replaces the entry's own count in both labels.
			if (MBTutorialManager.Instance().IsResultTutorial || MBTutorialManager.Instance().IsIngameTutorial)
			{
				int nCardCount = MBUserInfo.Instance.listCard.Count;
				tagLabel.text = nCardCount.ToString();
				cardCountLabel.text = nCardCount.ToString();
			}
			else
			{
				tagLabel.text = data.cardCnt.ToString();
			}

			if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.SINGLE)
			{
				// Single play adds an arrow as well as the highlight line. Team play adds only the
				// line, with a slightly shorter height.
				GameObject arrow = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Me_arrow", obj, true, 1);
				arrow.transform.localPosition = new Vector3(-627f, -50f);

				GameObject line = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Line_Me", obj, true, 1);
				line.transform.localPosition = new Vector3(3.4f, -49.1f);
				line.GetComponent<UISprite>().width = 2330;
				line.GetComponent<UISprite>().height = 230;
			}
			else
			{
				GameObject line = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Line_Me", obj, true, 1);
				line.transform.localPosition = new Vector3(3f, -50f);
				line.GetComponent<UISprite>().width = 2330;
				line.GetComponent<UISprite>().height = 216;
			}
		}
		else if (MBGamePlayManager.Instance().m_bBankruptExit)
		{
			if (winPointLabel != null)
				winPointLabel.gameObject.SetActive(false);

			GameObject playing = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Game_play", obj, true, 1);
			playing.transform.localPosition = new Vector3(250f, -50f, 0f);

			if (cardCountLabel != null)
				cardCountLabel.gameObject.SetActive(false);

			GameObject bg = obj.transform.Find("Bg_6").gameObject;
			if (bg != null)
				bg.SetActive(false);
		}

		if (data.bEndDataBankrupt)
		{// 파산
			// The bankrupt badge sprite is given depth 1200 so it draws above the row.
			GameObject bankrupt = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "bankrupt", obj, true, 1);
			bankrupt.transform.localPosition = new Vector3(-48f, -43.4f, 0f);
			bankrupt.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			UISprite bankruptSprite = bankrupt.transform.Find("bankrupt").GetComponent<UISprite>();
			if (bankruptSprite != null)
				bankruptSprite.depth = 1200;
		}

		// Either a combo or a carnival ending adds the monopoly badge. Its label is drawn at depth
		// 1500, above the badge sprite at 1300.
		if (data.bEndDataCombo || data.bEndDataCarnival)
		{// 독점 승리
			GameObject monopoly = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Monopoly", obj, true, 1);
			UILabel victoryTxt = monopoly.transform.Find("Label").GetComponent<UILabel>();
			SetVictoryTxt(victoryTxt, data);
			monopoly.transform.localPosition = new Vector3(350f, 0f);
			victoryTxt.depth = 1500;
			monopoly.GetComponent<UISprite>().depth = 1300;
		}
    }
    
	/// <summary>
	/// Maps a card pack byte to a shop item type: 2 gives the premium pack, and 1 or any other
	/// value gives the normal pack.
	/// </summary>
	private MB_SHOP_TYPE_ITEM GetItemType(byte data)
	{
		if (data == 1)
			return MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK;
        else
        {
            if (data == 2)
                return MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_PREMIUM;
            else
                return MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK;
        }
	}
    
    /// <summary>
    /// When both flags are set, the carnival text takes priority over the combo text.
    /// </summary>
    private void SetVictoryTxt(UILabel victoryTxt, MBResultData endData)
    {
        if (endData.bEndDataCarnival)
        {
            victoryTxt.text = MBText.result_MonopolyFestival;
        }
        else if (endData.bEndDataCombo)
        {
            victoryTxt.text = MBText.result_MonopolyCombo;
        }
        else
        {
            victoryTxt.text = string.Empty;
        }
    }

	/// <summary>
	/// Chooses the intro state by play type and rank: first place alone wins in single play, and
	/// ORDER_0 or ORDER_1 wins in team play. Unlike IsWin, it ignores the tutorial and
	/// bankrupt-exit cases.
	/// </summary>
	private string GetAniName()
	{
		if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.SINGLE)
        {
            return m_Me.m_rank == MB_CHESSMAN.ORDER_0 ? "Pers_Win" : "Pers_Lose";
        }
        else
        {
            return m_Me.m_rank == MB_CHESSMAN.ORDER_0 || m_Me.m_rank == MB_CHESSMAN.ORDER_1  ? "Team_Win" : "Team_Lose";
        }
	}
	
	/// <summary>
	/// Decides win or loss for sounds and effects. The result tutorial always counts as a win, and
	/// a bankrupt exit always counts as a loss. Otherwise rank decides, by the same rule as
	/// GetAniName.
	/// </summary>
	public bool IsWin()
	{
		if (MBTutorialManager.Instance().IsResultTutorial)
			return true;
		
		if (MBGamePlayManager.Instance().m_bBankruptExit)
			return false;
		
		if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.SINGLE)
		{
			return m_Me.m_rank == MB_CHESSMAN.ORDER_0?true:		false;
		}
		else
		{
			return m_Me.m_rank == MB_CHESSMAN.ORDER_0 || m_Me.m_rank == MB_CHESSMAN.ORDER_1 ?true:false;
		}
	}

    #endregion

	/// <summary>
	/// Opens the reward pack. It only acts while the button is enabled, and it disables the button
	/// at once so a second tap does nothing.
	/// </summary>
	public void OnClickedReward()
	{
        if (m_btnGameReward.isEnabled != true)
            return;

		m_btnGameReward.isEnabled = false;
		m_cardAni.clip = m_cardAni["Popup_OpenPackBuilding3_pack_start_1"].clip;
		MBSoundManager.Instance().PlayOneShot("result_05", 1.0f);
		m_cardAni.Play();

        m_isCharSound = false;

		// 튜토리얼용 손가락 눌러 보세요 삭제
		if (Finger != null)
			DestroyImmediate(Finger);
		
		// The pack popup opens only after the opening clip has finished, because the clip's length
		// is passed in as the delay.
		StartCoroutine(OpenRewardPopup (m_cardAni.clip.length));
	}

	/// <summary>
	/// When the tutorial is left early, the open pack popup is closed through its Done handler, if
	/// one was opened.
	/// </summary>
	public void ExitTutorial()
	{
		// 강제로 빠져 나올때..
		if (cardPack != null)
			cardPack.OnClickedDone ();
	}

	/// <summary>
	/// Shows the tutorial reward by opening the building pack popup with a copy of every card the
	/// user already holds. No request is sent to the server.
	/// </summary>
	public void TutorialReward()
	{
		int nCardCount = MBUserInfo.Instance.listCard.Count;
		List<MBInfoCard> listCard = new List<MBInfoCard>();
		for (int i=0; i<nCardCount; ++i)
		{
			listCard.Add (MBUserInfo.Instance.listCard[i]);
		}
		MBOpenPackPopup.receivePackType = MBOpenPackPopup.PACK_TYPE.BUILDING; 
		this.cardPack = MBUIStateManager.Instance.PushOpenPackBuildingPopup(MBOpenPackPopup.receivePackType, listCard);

		this.cardPack.gameObject.SetActive (true);
	}

    /// <summary>
    /// After the delay, the tutorial opens the local card popup, and a normal game sends the pack
    /// type to the server instead.
    /// </summary>
    private IEnumerator OpenRewardPopup(float delay)
    {
        yield return new WaitForSeconds(delay);

		if( MBTutorialManager.Instance().IsResultTutorial )
		{
			TutorialReward();
		}
		else
		{
			MBNetworkTCP.SendGameResultRewardPack(m_Me.cardType);
		}

		m_btnGameReward.isEnabled = false;
    }

	private MBChessMan m_chessmanCurrent;
    private MBOpenPackPopup cardPack;
	/// <summary>
	/// Shared by the static SetChessMan and every instance method. It holds one entry per player,
	/// and in single play it is sorted by rank.
	/// </summary>
	private static List<MBResultData> datas = new List<MBResultData>();

	#region member variable
	private Coroutine aniCoroutine;

	// top UI
	private UILabel m_lableLevel;
	private UIProgressBar m_prgExp;
	private UILabel m_lableExp;

	// left bottom UI
	private UILabel m_userPointLabel;
	private UILabel m_charPointLabel;
	private UILabel m_coinLabel;
	private UILabel m_winPointLabel;

	// right bottom UI
	private UILabel m_rankLabel;
	private UILabel m_pointLabel;

	private Animator m_charAnimator;
    private GameObject Finger;

	/// <summary>
	/// Besides being the pack button, its isEnabled flag gates SkipAnimation and OnClickedReward
	/// through the counting and reward phases.
	/// </summary>
	public UIButton m_btnGameReward;
	#endregion
    private bool m_isCharSound = true;
}

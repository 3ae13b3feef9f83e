/*
 * Runs the competition result popup for the local player. StartInitData reads the local chessman's
 * result data and sets the win or lose, max-level and max-trophy views, fills the point,
 * experience and trophy labels, schedules the bonus icon animations, places the optional event
 * objects and starts CheckEvents. CheckEvents refreshes user info over HTTP. It then either pushes
 * a level-up popup, whose OK callback OnclckedOk unlocks touch, or unlocks touch directly.
 * OnClickedBackGround ignores taps until touch is unlocked, then resets and disconnects the TCP
 * manager and changes to the competition scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FMComResultPopup : MonoBehaviour {

	public GameObject objRoot = null; 
	public GameObject objWin = null;
	public GameObject objLose = null;

	public UILabel labelWinPoint = null;
	public UILabel labelAddWinPoint = null;

	public UILabel labelExp = null;
	public UILabel labelPercentBonusExp = null;

	public UILabel labelTrophyTitle = null;
	public UILabel labelTrophy = null;
	public UILabel labelBonusTrophy = null;
	public GameObject objExpEvent = null;
	public GameObject objTrophyEvent = null;
	public GameObject objMax = null;
	public UISprite iconUp = null;
	public GameObject objTrophyMax = null;


	public Animator m_animBonusExp = null;
	public Animator m_animBonusTrophy = null; 

	/// <summary>
	/// Set only by CheckEvents when a level-up popup is pushed; OnClickedBackGround starts closing
	/// it if it exists.
	/// </summary>
	private Popup_UserLevelUp 	levelupPop;

	/// <summary>
	/// Both times are set to 1.5 in StartInitData, and the bonus animations fire 0.3 of this after
	/// m_fStartActionDelay: 0.2 + 0.45 = 0.65 seconds.
	/// </summary>
	private float m_fBonusExpActionTime = 0f;
	private float m_fBonusTrophyActionTime = 0f;

	/// <summary>
	/// Decided in StartInitData before CheckEvents starts; CheckEvents reads it only after its HTTP
	/// request finishes.
	/// </summary>
	private bool isLevelupPop = false;
	/// <summary>
	/// Gate for background taps, raised either by CheckEvents when there is no level-up or by
	/// OnclckedOk from the level-up popup.
	/// </summary>
	private bool bResultTouchPossible = false;

	float m_fStartActionDelay = 0.2f;

	public GameObject m_objOptionKeyEvent = null;

	public GameObject m_objDropObjEvent = null;
	public UILabel m_labelDropObjText = null;

	/// <summary>
	/// Cached by StartInitData; CheckMaxTrophy reads the result data through it, so it must be set
	/// first.
	/// </summary>
	MBChessMan m_chessman = null;

	/// <summary>
	/// Hides the win, lose and event views and disables both bonus animators; StartInitData and the
	/// delayed animation callbacks turn them back on.
	/// </summary>
	public void Init()
	{
		if (objWin != null)
		{
			objWin.SetActive(false);
		}
		if (objLose != null)
		{
			objLose.SetActive(false);
		}

		if (objExpEvent != null)
		{
			objExpEvent.SetActive(false);
		}
		if (objTrophyEvent != null)
		{
			objTrophyEvent.SetActive(false);
		}
			
		if (m_animBonusExp != null)	m_animBonusExp.enabled = false;
		if (m_animBonusTrophy != null)	m_animBonusTrophy.enabled = false;
	}

	/// <summary>
	/// With no result data it returns before CheckEvents starts, so bResultTouchPossible stays
	/// false and background taps keep being ignored.
	/// </summary>
	public void StartInitData()
	{
		m_chessman = MBChessManManager.Instance().GetLocalUser();

		MBChessMan.ComResultData resultData = m_chessman.GetComResultData();

		if (resultData == null)
		{
			return;
		}

		// Rank 0 shows the win view; any other rank shows the lose view.
		if (resultData.nRank == 0)
		{
			if (objWin != null)
				objWin.SetActive(true);
		}
		else
		{
			if (objLose != null)
				objLose.SetActive(true);
		}

		// At or above the max level the exp label is hidden and objMax shown, and both the bonus
		// exp animation and the level-up check are skipped.
		bool bMax = MBUserInfo.Instance.nLevel.Val >= MBMainFrame.s_nUserMaxLevel;

		if (null != objMax)
			objMax.SetActive(bMax);
		if (null != labelExp)
			labelExp.gameObject.SetActive(!bMax);

		// Set before the animation methods run because their delayed callbacks read these fields
		// when they fire.
		m_fBonusTrophyActionTime = 1.5f;
		m_fBonusExpActionTime = 1.5f;

		if (!bMax)
			StartBonusExpAnimation(resultData.nBonusExp);

		StartBonusTrophyAnimation(resultData.nBonusTrophy);

		if (labelWinPoint != null)
		{
			string count = string.Format("총{0}점", resultData.nWinPoint);
			labelWinPoint.text = count;
		}
		if (labelAddWinPoint != null)
		{
			// The sign picks the up or down icon and the label shows only the magnitude; for
			// example -5 gives icon_down and "5)".
			if (resultData.nAddWinPoint < 0)
			{
				iconUp.spriteName = "icon_down";
			}
			else
			{
				iconUp.spriteName = "icon_up";
			}
			labelAddWinPoint.text = string.Format("{0})", Mathf.Abs(resultData.nAddWinPoint));
		}

		// Total shown as gained experience; for example base 100 plus bonus 20 shows 120.
		int nResultAddExp = resultData.nAddExp + resultData.nBonusExp;
		
		if (!bMax)
		{
			if (resultData.nAddExp != 0)
			{
				if (labelExp != null)
					labelExp.text = nResultAddExp.ToString();
				
				if (resultData.nBonusExp > 0)
				{
					// Integer percent of bonus over base experience: 20 * 100 / 100 gives 20%, 15
					// * 100 / 120 gives 12%. The nAddExp != 0 branch keeps this from dividing by
					// zero.
					int nExp = (resultData.nBonusExp * 100) / resultData.nAddExp;
					string text = string.Format("{0}%", nExp.ToString());
					labelPercentBonusExp.text = text;
				}
				
			}
			else
			{
				if (labelExp != null)
					labelExp.text = "0";
				if (labelPercentBonusExp != null)
					labelPercentBonusExp.text = "0%";
			}
		}
		
		int ntrophy = resultData.nAddTrophy + resultData.nBonusTrophy;
		if (labelTrophy != null)
		{
			labelTrophy.text = ntrophy.ToString();
		}

		// The bonus label is written only for a positive bonus; otherwise it keeps whatever text
		// it had.
		if (resultData.nBonusTrophy > 0)
		{
			int Trophy = resultData.nBonusTrophy;
			string text = string.Format("+{0}", Trophy.ToString());
			labelBonusTrophy.text = text.ToString();
		}
		
		// Runs after labelTrophy is written because in the max case it blanks that label again.
		CheckMaxTrophy();

		if (!bMax)
		{
			int curLev = MBUserInfo.Instance.nLevel.Val;
			// The level GetLvInfo returns for the gained experience is compared with the current
			// level, and a higher one makes CheckEvents push the level-up popup.
			MBFriendInfo.MBUserLevInfo tarLev =  MBUserInfo.Instance.GetLvInfo(nResultAddExp);
			if (curLev < tarLev.m_lv)
				isLevelupPop = true;
		}
		

		StartCoroutine(CheckEvents());
		
		MBGamePlayManager.Instance().m_SceneGame.OnClickEmoCloseBtn();
		MBGamePlayManager.Instance().m_SceneGame.EmoticonBalloon = false;
		MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.RESULT);

		MBSoundManager.Instance().StopBGM();
		if (resultData.nRank == 0)
		{
			MBSoundManager.Instance().PlayOneShot("BGM_result_win");
		}
		else
		{
			MBSoundManager.Instance().PlayOneShot("BGM_result_lose");
		}

		UnityEngine.Vector3 posDropObj = Vector3.zero;
		if (m_objDropObjEvent != null)
		{
			posDropObj = m_objDropObjEvent.transform.localPosition;
		}
		
		// Default Y for the drop object; it becomes 122 only when the option event image is shown.
		// X and Z keep the object's existing local position.
		float nDropObjY = -243f;

		if (m_objOptionKeyEvent != null)
		{
			eKaKaoEventType keyEvent = eKaKaoEventType.gameplay_event_icon_competition;
			
			m_objOptionKeyEvent.SetActive(false);
			if (MBUtil.IsKaKaoEventTimeForEvent(keyEvent))
			{
				KakaoOptionParam mapParam = MBUtil.GetKakaoParamsForEvent(keyEvent);
				if (mapParam != null)
				{
					int nTapAdd = 1;
					if (mapParam.keyUrl.ContainsKey(nTapAdd.ToString()) 
					    && mapParam.mapData.ContainsKey(nTapAdd.ToString()))
					{
						string strTarTab = mapParam.mapData[nTapAdd.ToString()];
						string[] strArr = strTarTab.Split(',');
						
						List<int> tabInfo = new List<int>();
						
						for (int i = 0; i < strArr.Length; i++)
						{
							tabInfo.Add(System.Convert.ToInt32(strArr[i]));
						}
						
						bool bAddCorrect = tabInfo.Contains(1);
						if (bAddCorrect)
						{
							UITexture texture = m_objOptionKeyEvent.GetComponent<UITexture>();
							
							string addUrl = mapParam.keyUrl[nTapAdd.ToString()];
							
							if (addUrl != "http://")
							{
								nDropObjY = 122f;
								// The image download runs as a coroutine on the main frame rather
								// than on this popup.
								MBGlobal.Instance().m_MainFrame.StartCoroutine(MBUtil.co_ImageDownLoad(texture, addUrl));
								
								m_objOptionKeyEvent.SetActive(true);
							}
							else
							{
								Debug.Log("Url Null");
							}
						}
					}
				}
			}
		}
				
				
				
		// The drop object and its count label appear only when the local chessman collected event
		// balls; otherwise the object is hidden.
		if (m_chessman != null && m_chessman.EventBallCnt > 0)
		{
			if (m_objDropObjEvent != null)
			{
				m_objDropObjEvent.gameObject.SetActive(true);
				m_objDropObjEvent.transform.localPosition = new Vector3(posDropObj.x, nDropObjY, posDropObj.z);
			}
			if (m_labelDropObjText != null)
			{
				m_labelDropObjText.text = string.Format("{0}개 획득", m_chessman.EventBallCnt);
			}
		}
		else
		{
			if (m_objDropObjEvent != null)
				m_objDropObjEvent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Closes any level-up popup, resets and disconnects TCP, then leaves for the competition
	/// scene.
	/// </summary>
	public void OnClickedBackGround()
	{
		if (bResultTouchPossible == false)
			return;

		if (levelupPop!=null)
			levelupPop.CloseStart();

		MBNetworkTcpManager.Instance().Init();
		MBNetworkTcpManager.Instance().Disconnect();

		MBSceneManager.Instance().ChangeScene(MB_SCENE._030_COMPETITION);
	}

	/// <summary>
	/// Does nothing for a zero or negative bonus. Otherwise two nested delays, 0.2 and then 0.3 ×
	/// 1.5, play the icon animation; the animator is checked only when the callback fires.
	/// </summary>
	void StartBonusTrophyAnimation(int bonusTrophy)
	{
		if (bonusTrophy > 0)
		{
			MBGlobal.Instance().DelayFunc(m_fStartActionDelay, ()=> {
				MBGlobal.Instance().DelayFunc(m_fBonusTrophyActionTime * 0.3f, ()=> {
					if(m_animBonusTrophy != null)
					{
						m_animBonusTrophy.enabled = true;
						m_animBonusTrophy.Play("Popup_Result_Icon_ani");
					}
				});
			});
		}
	}

	/// <summary>
	/// Compares the design-data trophy count plus the earned trophies with max_trophy. For example
	/// 95 + 10 ≥ 100 shows the max marker and blanks both the title and the trophy label; below the
	/// max the title gets the trophy text.
	/// </summary>
	void CheckMaxTrophy()
	{
		MBChessMan.ComResultData resultData = m_chessman.GetComResultData();
		int ntrophy = resultData.nAddTrophy + resultData.nBonusTrophy;

		if (MBDesignData.m_CompetitionDesign.trophy + ntrophy >= MBDesignData.m_CompetitionDesign.max_trophy)
		{
			objTrophyMax.SetActive(true);
			if (labelTrophyTitle != null)
			{
				labelTrophyTitle.text = string.Empty;
			}
			
			MBUtil.SetTextMultiLabel(labelTrophy.gameObject, string.Empty);
		}
		else
		{
			if (labelTrophyTitle != null)
			{
				labelTrophyTitle.text = MBText.trophy;
			}
			objTrophyMax.SetActive(false);
		}
	}
	/// <summary>
	/// Same nested-delay timing as the trophy animation, skipped when the bonus exp is not
	/// positive.
	/// </summary>
	void StartBonusExpAnimation(int bonusExp)
	{
		if (bonusExp > 0)
		{
			MBGlobal.Instance().DelayFunc(m_fStartActionDelay, ()=> {
				MBGlobal.Instance().DelayFunc(m_fBonusExpActionTime * 0.3f, ()=> {
					if(m_animBonusExp != null)
					{
						m_animBonusExp.enabled = true;
						m_animBonusExp.Play("Popup_Result_Icon_ani");
					}
				});
			});
		}
	}

	/// <summary>
	/// Passed as the level-up popup's callback, so touch unlocks only after that popup is
	/// confirmed.
	/// </summary>
	public void OnclckedOk()
	{
		bResultTouchPossible = true;
	}
	
	IEnumerator CheckEvents()
	{
		// Waits for the user info refresh before any popup logic.
		yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(null));
		
		if (isLevelupPop)
		{
			yield return new WaitForSeconds(1f);
			MBSoundManager.Instance().PlayOneVoice("nar_level_up");
			
			levelupPop = MBUIStateManager.Instance.PushPopupUserLevelUp(true, OnclckedOk, 0);

			// Sends a level event to the analytics SDK only when the new level is exactly 10.
			if (MBUserInfo.Instance.nLevel.Val == 10)
			{
				SingularSDK.Event("Level",new object[] { "NUMBER","10" });
			}
			
			bool bEnableReviewPopup = true;
			if(bEnableReviewPopup == true)
			{
				// The PlayerPrefs key per UID (an empty suffix when the UID is null) lets the
				// review prompt show at most once. The key is set only after a push, which needs
				// an active option and a level between nLvMin and nLvMax inclusive.
				string keyUID = string.Format("ReviewPopup_{0}", MBUserInfo.Instance.strUID != null ? MBUserInfo.Instance.strUID : string.Empty);
				int launchPopupAlreadyShown = PlayerPrefs.GetInt( keyUID, 0);
				if(launchPopupAlreadyShown == 0)
				{
					KakaoOptionParamReview reviewOption = MBUtil.GetKakaoParamsForReview(eKaKaoEventType.review_link);
					if(reviewOption != null)
					{
						if(reviewOption.bActive)
						{
							if(MBUserInfo.Instance.nLevel.Val >= reviewOption.nLvMin &&
							   MBUserInfo.Instance.nLevel.Val <= reviewOption.nLvMax)
							{
								MBUIStateManager.Instance.PushReview(string.Empty, reviewOption.desc,
								                                     null, null,
								                                     () => {
									Application.OpenURL(reviewOption.url);
								}, 
								                                     ()=>{
									// 닫기
								});
								
								PlayerPrefs.SetInt(keyUID, 1);
							}
						}
					}
				}
			}
			
		}
		else
		{
			bResultTouchPossible = true;
		}

		// Needs an SNS connection, a player ID and no in-game tutorial. The stored reward status
		// defaults to -1, and the request is sent only for status 0 or -1.
		if (Kakao3.IS_SNS_CONNECT && !string.IsNullOrEmpty(MBUserInfo.Instance.KakaoPlayerID) && !MBTutorialManager.Instance().IsIngameTutorial) 
		{
			if (MBUtil.IsKaKaoEventTime(eKaKaoEventType.open_Limited2)) 
			{
				MBUserInfo.Instance.emoticon_reward_status = PlayerPrefs.GetInt(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, FMPopupEvent2.EventKeyV4), -1);
				{
					if ((MBUserInfo.Instance.emoticon_reward_status == 0) || (MBUserInfo.Instance.emoticon_reward_status == -1))
					{
						yield return MBGlobal.Instance().m_MainFrame.StartCoroutine (MBNetworkHTTP.Instance ().RequestFuncKaKaoEmotion_V3 ( MBUserInfo.Instance.KakaoPlayerID, null, null, null ));
					}
				}
			}
		}
	}
}

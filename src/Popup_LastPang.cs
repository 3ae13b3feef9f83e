/*
 * Shows the last-round choice popup and updates it whenever the game state changes.
 * SetLastPangInfo takes a state byte and a list of per-player entries, finds the local user's
 * entry by turn order, and uses its rank to decide whether this player picks OK/Cancel or waits.
 * The method returns how many seconds the popup's animation takes. OK and Cancel send 1 or 0 to
 * the server. For a rank-0 player with zero experience, a tutorial path turns the buttons'
 * colliders on and off through m_bTutoBtnClick, m_bMeFirstGrade and m_bTouchPossible. Awake must
 * run first, because every other method uses the children it looks up.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Popup_LastPang
/// </summary>
public class Popup_LastPang : MBInGamePopupUi
{

	/// <summary>
	/// One entry per player: order is matched against the local user's e_Order, and only rank is
	/// then read, compared with MILGI_RANK_0.
	/// </summary>
	public class LastPangData
	{
		public MB_CHESSMAN order;
		public MB_CHESSMAN rank;
		public eLAST_PANG_GAMETYPE state;
	}

	/// <summary>
	/// The last state applied. A call with the same state returns 0 and changes nothing, so a first
	/// call whose byte is the enum's zero value also does nothing.
	/// </summary>
	eLAST_PANG_GAMETYPE eState;

	private UISprite m_sprBg;
	private UISprite m_sprTitle;
	private UILabel  m_lbSubTitle;
	private UIButton m_btnOK;
	private UIButton m_btnCancle;

	//플레이 관련( ui가 상/하 등장 후 , 등장 )
	private MBChessMan		m_meChessman;//내 캐릭터
	private GameObject		m_playPopup;

	private GameObject		m_objTutoBtnEffect;

	/// <summary>
	/// Set from outside through SetSelect, then handed to auto-play as its only choice when the
	/// local user is the one choosing.
	/// </summary>
	private int m_nSelect = 0;

	/// <summary>
	/// Set once the tutorial step has run, which stops OnClickedTutoBackGround from running it
	/// again.
	/// </summary>
	private bool m_bTutoBtnClick;

	private bool m_bMeFirstGrade;

	/// <summary>
	/// Becomes true 1.5 seconds after the tutorial path starts, so a background tap before then is
	/// ignored.
	/// </summary>
	private bool m_bTouchPossible;

	public UISprite	m_btnOkImg;
	public UISprite m_btnCancelImg;

	public GameObject m_objTaxInfo;
	public UILabel m_labelTaxRank;

	void Awake()
	{

		// Children are found by fixed names under UIRoot; if one is renamed in the prefab, Find
		// returns null and the GetComponent call after it throws.
		Transform tUiRoot = this.transform.Find("UIRoot");

		// UI States. 
		m_sprBg 		= tUiRoot.Find("Sprite_0").GetComponent<UISprite>();
		m_sprTitle 		= tUiRoot.Find("Sprite_1").GetComponent<UISprite>();
		m_lbSubTitle 	= tUiRoot.Find("Edit_1").GetComponent<UILabel>();
		m_btnOK 		= tUiRoot.Find("Button_2").GetComponent<UIButton>();
		m_btnCancle = tUiRoot.Find("Button_1").GetComponent<UIButton>();
		m_playPopup 	= tUiRoot.Find("popup").gameObject;

		m_objTutoBtnEffect = m_btnOK.transform.Find("Tutorial_Effect").gameObject;

		// The play panel stays hidden until the PLAY state turns it on.
		m_playPopup.SetActive(false); 

	}

	public void SetSelect(int _nSelect)
	{
		m_nSelect = _nSelect;
	}

	public void OnClickedTutoBackGround()
	{
		// All three must hold: the tutorial step hasn't run yet, the local user took the rank-0,
		// zero-experience path, and the 1.5-second delay has passed.
		if (!m_bTutoBtnClick && m_bMeFirstGrade && m_bTouchPossible)
		{
			LastPangNextTuto();
		}
	}
	public void LastPangNextTuto()
	{
		// Turns the colliders back on after SetAllBtnDisable turned them off.
		SetBtnEnable();

		m_bTutoBtnClick = true;

		ShowTutorialBalloon(true, 1);

	}

	public void SetAllBtnDisable()
	{
		// Only the colliders are turned off, so the buttons stay visible but get no touches.
		m_btnOK.transform.GetComponent<BoxCollider>().enabled = false;
		m_btnCancle.transform.GetComponent<BoxCollider>().enabled = false;
	}

	public void SetBtnEnable()
	{
		m_btnCancle.transform.GetComponent<BoxCollider>().enabled = true;
		m_btnOK.transform.GetComponent<BoxCollider>().enabled = true;

	}


	public void TutoBtnEffectOn()
	{
		m_objTutoBtnEffect.SetActive(true);
	}


	protected override void Start()
	{
		base.Start();
		m_objTutoBtnEffect.SetActive(false);
	}

	public void SetBtn(bool _bActive)
	{
		// This toggles the UIButton components, not the colliders or the GameObjects that the
		// other methods switch.
		m_btnOK.enabled = _bActive;
		m_btnCancle.enabled  = _bActive;
	}

	public override void CloseStart()
	{
		RemovePopup();
	}

	public void SetTaxView(bool bVisible, int nRank)
	{
		if (m_objTaxInfo != null)
		{
			m_objTaxInfo.SetActive(bVisible);
		}
		// nRank goes in as the format argument, and the label is updated even when bVisible is
		// false.
		string strTaxInfo = MBText.ingame_popup_milgi_warning;
		if (m_labelTaxRank != null)
		{
			m_labelTaxRank.text = string.Format(strTaxInfo, nRank); 
		}
	}

	public float SetLastPangInfo(byte state, List<LastPangData> listData)
	{
		// A repeated state returns early, so the delays, sounds and close calls below run once per
		// state change.
		if (eState == (eLAST_PANG_GAMETYPE)state)
		{
			return 0;
		}

		eState = (eLAST_PANG_GAMETYPE)state;

		LastPangData meData = null;

		// Linear search by turn order. The two wait states read meData.rank, so in those states
		// the list must hold the local user.
		for (int i = 0; i < listData.Count; i++)
		{
			if (MBChessManManager.Instance().GetLocalUser().e_Order == listData[i].order)
			{
				meData = listData[i];
				break;
			}
		}

		// 0 for READY/YES/NO/GAME_END and repeats, 1.5 for LEADER_WAIT, 2.0 for PLAY.
		float fRet = 0; //< return value means playing UI activate animation.

		switch (eState)
		{
		// These states only clear the subtitle and hide the buttons; the title and background keep
		// whatever state they had.
		case eLAST_PANG_GAMETYPE.LAST_PANG_GAMETYPE_READY:
		case eLAST_PANG_GAMETYPE.LAST_PANG_GAMETYPE_YES:
		case eLAST_PANG_GAMETYPE.LAST_PANG_GAMETYPE_NO:
			{
				m_lbSubTitle.text = string.Empty;

				m_btnOK.gameObject.SetActive(false);
				m_btnCancle.gameObject.SetActive(false);

			}
			break;
		// The rank-0 player chooses and everyone else waits.
		case eLAST_PANG_GAMETYPE.LAST_PANG_GAMETYPE_LEADER_WAIT:
			{
				m_sprTitle.gameObject.SetActive(true);
				m_sprBg.gameObject.SetActive(true);
				m_playPopup.SetActive(false); 

				if (meData.rank == MB_CHESSMAN.MILGI_RANK_0)
				{

					// On the first pass m_bTutoBtnClick is false, so LastPangNextTuto runs right
					// away and turns back on the colliders just turned off. On a later pass with
					// the flag already set, they stay off.
					if (MBUserInfo.Instance.nExp.Val == 0)
					{
						SetAllBtnDisable();

						m_bMeFirstGrade = true;
						MBGlobal.Instance().DelayFunc(1.5f, () =>
							{
								m_bTouchPossible = true;
							});

						if (!m_bTutoBtnClick)
						{
							LastPangNextTuto();
						}

					}					


					// 내가 1등
					m_lbSubTitle.text = MBText.ingame_popup_milgi_first_select;
					m_btnOK.gameObject.SetActive(true);
					m_btnCancle.gameObject.SetActive(true);

					// Starts the local selection gauge at LASTPANG_SELECT_TIME, turns off the
					// player's own turn, and gives auto-play a one-item list holding m_nSelect,
					// starting at step 0.
					MBChessManManager.Instance().GetLocalUser().obj_UserInfo.SetTurnGaugeStart(true, MBConst.LASTPANG_SELECT_TIME, FM_GAUGE_TYPE.Null);
					MBChessManManager.Instance().GetLocalUser().obj_UserInfo.setUseMyTurn(false);
					MBAutoPlay.Instance().SetAutoData(MB_AUTOPLAYTYPE.LAST_PANG, MBChessManManager.Instance().GetLocalUser(), true);

					MBAutoPlay.Instance().SetStep(0);

					var selectList =new List<int>() { m_nSelect };

					MBAutoPlay.Instance().SetInfoData(selectList, null,null);
				}
				else
				{
					// 내가 2등 이하
					m_lbSubTitle.text = MBText.ingame_popup_milgi_second_wait;
					m_btnOK.gameObject.SetActive(false);
					m_btnCancle.gameObject.SetActive(false);
				}

				fRet = 1.5f;
			}

			break;
		// The roles are the reverse of LEADER_WAIT: the rank-0 player waits and everyone else
		// chooses.
		case eLAST_PANG_GAMETYPE.LAST_PANG_GAMETYPE_JOINER_WAIT:
			{
				m_sprTitle.gameObject.SetActive(true);
				m_sprBg.gameObject.SetActive(true);
				m_playPopup.SetActive(false); 

				//첫 등기면 기다려!!!
				if (meData.rank == MB_CHESSMAN.MILGI_RANK_0)
				{
					// 내가 1등
					m_lbSubTitle.text = MBText.ingame_popup_milgi_first_wait;
					m_btnOK.gameObject.SetActive(false);
					m_btnCancle.gameObject.SetActive(false);
				}
				else
				{
					// 내가 2등 이하
					m_lbSubTitle.text = MBText.ingame_popup_milgi_second_select;
					m_btnOK.gameObject.SetActive(true);
					m_btnCancle.gameObject.SetActive(true);
				}
			}

			break;
		// Swaps the title and background for the play panel, stops the selection gauge, gives the
		// turn back, and closes after 2 seconds, which matches the returned 2.0.
		case eLAST_PANG_GAMETYPE.LAST_PANG_GAMETYPE_PLAY:
			{

				m_lbSubTitle.text = string.Empty;

				m_btnOK.gameObject.SetActive(false);
				m_btnCancle.gameObject.SetActive(false);

				m_sprTitle.gameObject.SetActive(false);
				m_sprBg.gameObject.SetActive(false);

				MBGamePlayManager.Instance().SetTurnBG(true);


				m_playPopup.SetActive(true);

				MBSoundManager.Instance().PlayOneVoice("nar_lastpang_start");

				ShowTutorialBalloon(false, 0);

				if (MBAutoPlay.Instance().IsAction() == false)
				{
					MBAutoPlay.Instance().ActionEnd();
				}

				MBChessManManager.Instance().GetLocalUser().obj_UserInfo.SetTurnGaugeStart(false, 20f, FM_GAUGE_TYPE.Null);
				MBChessManManager.Instance().GetLocalUser().obj_UserInfo.setUseMyTurn(true);

				MBGlobal.Instance().DelayFunc(2.0f, () =>
					{
						CloseStart();
					});

				fRet = 2.0f;
			}
			break;
		// Same cleanup as PLAY, but closes at once and shows no play panel.
		case eLAST_PANG_GAMETYPE.LAST_PANG_GAMETYPE_GAME_END:
			{
				m_lbSubTitle.text = string.Empty;


				m_btnOK.gameObject.SetActive(false);
				m_btnCancle.gameObject.SetActive(false);

				if (MBAutoPlay.Instance().IsAction() == false)
				{
					MBAutoPlay.Instance().ActionEnd();
				}

				MBChessManManager.Instance().GetLocalUser().obj_UserInfo.SetTurnGaugeStart(false, 20f, FM_GAUGE_TYPE.Null);
				MBChessManManager.Instance().GetLocalUser().obj_UserInfo.setUseMyTurn(true);

				CloseStart();

			}
			break;
		}

		return fRet;
	}


	/// <summary>
	/// Raises the clicked OK event.
	/// </summary>
	public void OnClickedOK()
	{
		ShowTutorialBalloon(false, 0);

		// The buttons are hidden before sending, so a second tap can't send a second choice.
		m_btnOK.gameObject.SetActive(false);
		m_btnCancle.gameObject.SetActive(false);

		MBNetworkTCP.Send_LastPang_Select(1);
	}

	/// <summary>
	/// Raises the clicked cancle event.
	/// </summary>
	public void OnClickedCancle()
	{
		ShowTutorialBalloon(false, 0);

		m_btnOK.gameObject.SetActive(false);
		m_btnCancle.gameObject.SetActive(false);


		MBNetworkTCP.Send_LastPang_Select(0);
	}
}

/*
 * Runs one player's in-game info panel: name, money, rank, character card or profile photo, skill
 * icons, mission stars, turn gauge and chat-block controls. InitUserInfo is the entry point. It
 * stores the chess man and runs Enable, except on a re-game start. Enable finds child objects by
 * path and caches them in fields, then the labels and colors are filled; most later calls rely on
 * those cached fields. Update polls the chess man every frame for bankruptcy and advances the turn
 * gauge, calling TimeOver when it runs out. Skill balloons, money effects and mission-star layouts
 * are spawned or refreshed through MBGlobal.DelayFunc callbacks that fire seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

//---------------------------------------------------------------------
//	유저 인포 정보
//---------------------------------------------------------------------
public class MBGameUserInfo : MonoBehaviour
{
	/// <summary>
	/// Four screen corners that GetPos returns for a panel's display order; SetRandomItem uses them
	/// to pick a UI root and an offset. GetPos does not return Null or Max.
	/// </summary>
	public enum BalloonPos
    {
        Null = -1,
        LeftTop,
        LeftBottom,
        RightTop,
        RightBottom,
        Max
    }

	/// <summary>
	/// Tracks whether the panel shows the profile photo (Pic) or the character card (Img).
	/// SetChangeUrl writes it, and OnclickdedChProfile reads it to flip to the other mode.
	/// </summary>
	public enum FM_PicChangeType { Pic = 0, Img };
	private FM_PicChangeType m_eImgType = FM_PicChangeType.Img;
	/// <summary>
	/// Tracks which photo size is visible; OnclickedImgSize flips it between Small and Big.
	/// </summary>
	public enum FM_PicSize { Small = 0, Big };
	private FM_PicSize m_eImgSize = FM_PicSize.Small;

	/// <summary>
	/// Child path that Enable uses to find the character card; nothing in this class reassigns it,
	/// so the small card is the one wired up.
	/// </summary>
	private string frameName = "N_CardCharacter_Small"; //처음은 작은 캐릭카드

	public GameObject m_objTax;
	public UILabel m_labelTax;

	public GameObject m_objLastTurn; //라스트턴 표시
	public UISprite m_sprLastTurn;

	private Vector2 v_MainSpriteSize;

	private GameObject obj_Bankrupt; 
	private UISprite spr_CharBack1; 
	private UISprite spr_CharBack2; 
	private UISprite spr_bg;
	private GameObject obj_characterProfile; 
	private GameObject obj_Photo; 
	private GameObject obj_MoneyAll; 
	private GameObject obj_MoneyPossess; 
	private GameObject obj_MoneyAllText; 
	private GameObject obj_MoneyPossessText; 
	private GameObject obj_Name; 
	private GameObject obj_Rank;
	private GameObject obj_RankText;
	private GameObject obj_Current;
	private GameObject obj_Off; 
	private UISprite spr_CharGradeBg; 
	private GameObject obj_CharGradeText; 
	private GameObject obj_CharLvText; 
	private UISprite spr_CharNationImg;
	private GameObject skillObj;
	private GameObject obj_turnGauge; 
	private GameObject obj_bestRank;
	private GameObject objGoldEffect;
	/// <summary>
	/// Font size of the total-money label, captured when AnimFontBounce starts and written back by
	/// SizeUpEnd when the last bounce tween completes.
	/// </summary>
	private int m_nDefaultFontSize;

	private GameObject obj_Team; 
	private MBChessMan m_ChessMan;

	private BoxCollider m_SelectBoxCollider;
	private UISprite m_UISprite;

	private GameObject m_obj_LastSkillBalloon;
	private GameObject m_obj_LastDiceBalloon;

	private UISprite turnGaugeSprite;
	private UISprite rankBG;
	private UISprite nameBG;
	private UISprite turnGaugeBGSprite;

	public FM_MoneyPos m_eMoneyPos;
	public bool m_bSetTutoPosition;

    public static MB_CHESSMAN s_curShowUserInfoPopupOrder = MB_CHESSMAN.NULL;

	public GameObject m_objChatOffParent;
	public GameObject m_objBanMark;

	public GameObject m_objBlockParent;
	public GameObject m_objBlockNormal;
	public GameObject m_objBlockBan;
	public GameObject m_objOffChat;

	private UIWidget m_uiWidgetBuff;
	private UILabel m_labelSpMissionCnt;
	/// <summary>
	/// Every child of "mission_icon", added in child order by Enable. List index is the slot order
	/// that SetActiveMissionIcon and SortMissionIcon fill from the front.
	/// </summary>
	private List<GameObject> m_listMissionIcon = new List<GameObject>();

	private float fPicDeltaTime;
	private float fPicChangeTime;
	public bool[] m_bDownLoadFinish;


	/// <summary>
	/// The pause and resume helpers do nothing when no balloon has been recorded, so they can be
	/// called at any time.
	/// </summary>
	public void PauseLastSkillBalloon()
	{
		if(m_obj_LastSkillBalloon == null)
			return;
		MBWidgetUtil.PauseAnimation(m_obj_LastSkillBalloon);
	}

	public void ResumeLastSkillBalloon()
	{
		if(m_obj_LastSkillBalloon == null)
			return;
		MBWidgetUtil.ResumeAnimation(m_obj_LastSkillBalloon);
	}

	public void PauseDiceSkillBalloon()
	{
		if(m_obj_LastDiceBalloon == null)
			return;
		MBWidgetUtil.PauseAnimation(m_obj_LastDiceBalloon);
	}

	/// <summary>
	/// After resuming, the reference is cleared. SetUserSkillBalloonText and
	/// ShowCharacterBonusBalloon record a new dice balloon only while this field is null, so
	/// clearing it lets the next tutorial balloon be tracked.
	/// </summary>
	public void ResumeDiceSkillBalloon()
	{
		if(m_obj_LastDiceBalloon == null)
			return;
		MBWidgetUtil.ResumeAnimation(m_obj_LastDiceBalloon);
		m_obj_LastDiceBalloon = null;
	}


    //-------------------------------------------------------------------
	public MBChessMan UserChessMan { get { return m_ChessMan; } }

    /// <summary>
    /// For the local player, InitUserInfo copies these from MBUserInfo. ShowUserinfo sends a server
    /// request instead of opening the popup while either of them is null.
    /// </summary>
    [HideInInspector]
	public MBInfoCharacterData m_usingCharacter;

    [HideInInspector]
	public MBInfoDiceData m_usingDiceData;

    [HideInInspector]
	public List<MBInt> m_listBuffCount = new List<MBInt>();
    
    [HideInInspector]
	public Color m_colorUser;

	//-------------------------------------------------------------------
	public Color GetUIColor()
	{
		return m_colorUser;
	}

    //-------------------------------------------------------------------
	private GameObject m_obj_MoneyUp;
	private GameObject m_obj_MoneyDown;

	public void SetMoneyEffect(bool bUp, bool bView)
	{
	}

	/// <summary>
	/// Returns the money-up or money-down effect object that Enable found and renamed; it is null
	/// before Enable has run.
	/// </summary>
	public GameObject GetMoneyWrapperUI(bool up)
	{
		if (up)
			return m_obj_MoneyUp;
		return m_obj_MoneyDown;
	}
	
	/// <summary>
	/// Hides both money effect objects; each is null-checked, so this can run before Enable.
	/// </summary>
	public void RestartGameHideObj()
	{
		if(m_obj_MoneyUp != null)
			m_obj_MoneyUp.SetActive(false);
		if(m_obj_MoneyDown != null)
			m_obj_MoneyDown.SetActive(false);
	}

	/// <summary>
	/// Deactivates the panel as soon as it loads, so it stays hidden until other code activates it.
	/// Unity runs Start only after the object becomes active.
	/// </summary>
	private void Awake()
	{
		gameObject.SetActive (false);
	}

	//-------------------------------------------------------------------
	private void Start ()
	{
		// m_objLastTurn is an inspector field and is not null-checked here or in SetLastTurn, so
		// it must be assigned.
		SetLastTurn (false);
		if(null == m_uiWidgetBuff)
			m_uiWidgetBuff = gameObject.GetComponent<UIWidget>();
	}

	public void SetLastTurn(bool bVisible)
	{
		m_objLastTurn.SetActive(bVisible);
	}


	//#region 차단기능
	public void SetBlockBtn()
	{
		// Sets up two optional children. "chatOff_new" holds a ban mark and is hidden.
		// "chatOff_new2" is the block button with three state icons (normal, banned, chat off).
		// The button is wired to OnclickedBlockBtn, all three icons are hidden, and then
		// SetBlockPlayer picks one from the ban list. With no chess man yet, the normal icon is
		// shown. Enable calls this after InitUserInfo has set m_ChessMan.
		Transform traObj;
		traObj = gameObject.transform.Find("chatOff_new");
		if(traObj != null)
		{
			m_objChatOffParent = gameObject.transform.Find("chatOff_new").gameObject;
			m_objBanMark = gameObject.transform.Find("chatOff_new/mark").gameObject;
			if(m_objChatOffParent != null)
				m_objChatOffParent.gameObject.SetActive(false);

			if(m_objBanMark != null)
				m_objBanMark.gameObject.SetActive(false);
		}

		traObj = gameObject.transform.Find("chatOff_new2");
		if(traObj != null)
		{
			m_objBlockParent = gameObject.transform.Find("chatOff_new2").gameObject;
			if(m_objBlockParent != null)
			{
				UIButton btn = m_objBlockParent.GetComponent<UIButton>();
				if(null != btn)
					MBNGUIUtil.AddButtonCallback(btn, OnclickedBlockBtn);

				m_objBlockParent.SetActive(true);

				// The three icons are read with transform.Find(...).gameObject, so they must exist
				// under the button for this line to succeed.
				m_objBlockNormal = m_objBlockParent.transform.Find("NormalChat").gameObject;
				m_objBlockBan = m_objBlockParent.transform.Find("BanChat").gameObject;
				m_objOffChat = m_objBlockParent.transform.Find("OffChat").gameObject;

				if(m_objOffChat != null)
					m_objOffChat.SetActive(false);

				if(m_objBlockNormal != null)
					m_objBlockNormal.SetActive(false);

				if(m_objBlockBan != null)
					m_objBlockBan.SetActive(false);
			}

			if(m_ChessMan != null)
			{
				string badUID = m_ChessMan.str_uid;
				if(FMChatBanData.Instance.IsBanPlayer(badUID))
					SetBlockPlayer(true);
				else
					SetBlockPlayer(false);

			}
			else
			{
				if(m_objBlockNormal != null)
					m_objBlockNormal.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Toggles the block state of this panel's player. If the player is banned, unblocking is
	/// refused with a 2.5-second auto-closing notice when the player was also reported; otherwise
	/// the ban is removed and the icon is reset. If the player is not banned, it plays a touch
	/// sound and opens the block popup, which makes the decision.
	/// </summary>
	public void OnclickedBlockBtn()
	{
		// Reaching the banned branch implies m_ChessMan is set, because IsBanPlayer returns false
		// when there is no chess man.
		if(IsBanPlayer())
		{
			// 차단해제
			if(FMChatBanData.Instance.IsReportPlayer(m_ChessMan.str_uid))
			{
				MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose_Ingame(string.Empty, MBText.ingame_report_unlock, true, 2.5f);
				return;
			}

			if(m_ChessMan != null)
			{
				string badUID = m_ChessMan.str_uid;
				FMChatBanData.Instance.RemoveBanList(badUID);
			}

			SetBlockPlayer(false);
		}
		else
		{
			// 차단 팝업
			MBSoundManager.Instance().PlayOneEffect("touch");
			MBPopupManager.Instance().AddBlockPopup(m_ChessMan);
		}
		Debug.Log1("OnclickedBlockBtn");
	}

	/// <summary>
	/// Returns false when no chess man is bound; otherwise it checks the ban list by the chess
	/// man's uid.
	/// </summary>
	public bool IsBanPlayer()
	{
		bool result = false;

		if(m_ChessMan != null)
		{
			string badUID = m_ChessMan.str_uid;
			if(FMChatBanData.Instance.IsBanPlayer(badUID))
				result = true;
			else
				result = false;
		}
		 
		return result;
	}

	/// <summary>
	/// Hides all three block icons first, so at most one is visible afterwards. Blocked shows the
	/// ban icon. Unblocked shows the chat-off or normal icon according to GetChattingOn for the
	/// uid, and shows the normal icon when there is no chess man.
	/// </summary>
	public void SetBlockPlayer(bool _bBlock)
	{
		if(m_objBlockNormal != null)
			m_objBlockNormal.SetActive(false);

		if(m_objBlockBan != null)
			m_objBlockBan.SetActive(false);

		if(m_objOffChat != null)
			m_objOffChat.SetActive(false);

		if(_bBlock)
		{
			if(m_objBlockBan != null)
				m_objBlockBan.SetActive(true);
		}
		else
		{
			if(m_ChessMan != null)
			{
				bool bChat = MBChessManManager.Instance().GetChattingOn(m_ChessMan.str_uid);
				if(m_objOffChat != null)
					m_objOffChat.SetActive(!bChat);

				if(m_objBlockNormal != null)
					m_objBlockNormal.SetActive(bChat);
			}
			else
			{
				if(m_objOffChat != null)
					m_objOffChat.SetActive(false);

				if(m_objBlockNormal != null)
					m_objBlockNormal.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Re-applies the chat on/off icon after chat state changes. Banned players are left alone so
	/// their ban icon stays, and the local player's own panel is skipped. Otherwise it uses the
	/// same chat-off versus normal toggle as SetBlockPlayer.
	/// </summary>
	public void RefreshChatOnOff()
	{
		Debug.Log("### 게임유저정보 채팅아이콘 ON,OFF 리프레쉬");

		if(IsBanPlayer ())
		{
			Debug.Log("### 밴된 유저");
			return;
		}

		if(m_ChessMan != null)
		{
			if(m_ChessMan.str_uid == MBUserInfo.Instance.strUID)
			{
				Debug.Log("### 나 자신이면 채팅아이콘 안띄움.");
				return;
			}

			bool bChat = MBChessManManager.Instance().GetChattingOn(m_ChessMan.str_uid);
			Debug.Log("### 채팅ON,OFF 변경: " + bChat.ToString());
			if(m_objOffChat != null)
				m_objOffChat.SetActive(!bChat);

			if(m_objBlockNormal != null)
				m_objBlockNormal.SetActive(bChat);

		}
		else
		{
			Debug.Log("### m_ChessMan == null");
			if(m_objBlockNormal != null)
				m_objBlockNormal.SetActive(true);
			
			if(m_objOffChat != null)
				m_objOffChat.SetActive(false);
		}

	}


	/// <summary>
	/// Toggles this player's membership in the ban list and shows or hides the mark to match.
	/// m_ChessMan must be set, because its uid is read without a check.
	/// </summary>
	public void OnClickedBanChat()
	{
		string badUID = m_ChessMan.str_uid;
		if(FMChatBanData.Instance.IsBanPlayer(badUID))
		{
			if(m_objBanMark != null)
				m_objBanMark.SetActive(false);
			FMChatBanData.Instance.RemoveBanList(badUID);
		}
		else
		{
			if(m_objBanMark != null)
				m_objBanMark.SetActive(true);
			FMChatBanData.Instance.AddBanList(badUID);
		}
	}

	//#endregion

	//-------------------------------------------------------------------
	private void SetUserInfoUi(bool bUp, bool left)
	{
		// Lays out the money labels for a panel at the top (bUp) or bottom, and on the left or
		// right. For example, top-left puts the total at y 4, the possessed cash at y -60, both
		// captions at x 170 and the name at y 62. Right-side panels mirror the captions to x -170
		// and right-align the values. Bottom panels swap the vertical order: possessed at y 61,
		// name at y -62.
		UILabel labelAll = obj_MoneyAll.GetComponent<UILabel>();
		UILabel labelPossess = obj_MoneyPossess.GetComponent<UILabel>();
		UILabel labelAllText = obj_MoneyAllText.GetComponent<UILabel>();
		UILabel labelPossessText = obj_MoneyPossessText.GetComponent<UILabel>();

		labelAll.fontSize = 38;
		labelPossess.fontSize = 48;
		labelAllText.fontSize = 30;
		labelPossessText.fontSize = 31;

		Vector3 allPos = Vector3.zero;
		Vector3 posPos = Vector3.zero;
		Vector3 allTextPos = Vector3.zero;
		Vector3 posTextPos = Vector3.zero;

		Vector3 vNamePos = obj_Name.transform.localPosition;

		if (bUp)
		{
			allPos = new Vector3(0, 4f, 0f);
			posPos = new Vector3(0, -60f, 0f);

			if (left)
			{
				labelAll.alignment = NGUIText.Alignment.Left;
				labelPossess.alignment = NGUIText.Alignment.Left;

				allTextPos = new Vector3(170f, -2f, 0f);
				posTextPos = new Vector3(170f, -62, 0f);
			}
			else
			{
				labelAll.alignment = NGUIText.Alignment.Right;
				labelPossess.alignment = NGUIText.Alignment.Right;

				allTextPos = new Vector3(-170f, -2f, 0f);
				posTextPos = new Vector3(-170f, -62, 0f);
			}
			obj_Name.transform.localPosition = new Vector3( vNamePos.x, 62f, vNamePos.z);
		}
		else
		{
			allPos = new Vector3(0, -4f, 0f);
			posPos = new Vector3(0, 61f, 0f);

			if (left)
			{
				labelAll.alignment = NGUIText.Alignment.Left;
				labelPossess.alignment = NGUIText.Alignment.Left;

				allTextPos = new Vector3(170f, -2f, 0f);
				posTextPos = new Vector3(170f, 61f, 0f);
			}
			else
			{
				labelAll.alignment = NGUIText.Alignment.Right;
				labelPossess.alignment = NGUIText.Alignment.Right;

				allTextPos = new Vector3(-170f, -2f, 0f);
				posTextPos = new Vector3(-170, 61f, 0f);
			}
			obj_Name.transform.localPosition = new Vector3(vNamePos.x, -62f, vNamePos.z);
		}

		labelAll.gameObject.transform.localPosition = allPos;
		labelPossess.gameObject.transform.localPosition = posPos;
		labelAllText.gameObject.transform.localPosition = allTextPos;
		labelPossessText.gameObject.transform.localPosition = posTextPos;
	}

	/// <summary>
	/// Reports whether the first-place highlight is active; false when the highlight object was not
	/// found.
	/// </summary>
	private bool GetBestEffectVisible()
	{
		if(obj_bestRank != null)
		{			
			return obj_bestRank.activeSelf;
		}

		return false;
	}

	/// <summary>
	/// Showing the first-place highlight is skipped on VERY_LOW or LOW Android performance levels.
	/// Hiding is applied whatever the level, as long as the object exists.
	/// </summary>
	private void SetBestEffectVisible(bool bVisible)
	{
		if(bVisible && MBGlobal.Instance().m_MainFrame != null)
		{
			if(    MBGlobal.Instance().m_MainFrame.m_androidPerformanceLevel == AND_PERFORMANCE_LEVEL.VERY_LOW
				|| MBGlobal.Instance().m_MainFrame.m_androidPerformanceLevel == AND_PERFORMANCE_LEVEL.LOW
				)
				return;
		}

		if(obj_bestRank != null)
		{
			obj_bestRank.SetActive(bVisible);
		}
	}
	/// <summary>
	/// Couple-mode rule popup, loaded on the first CoupleRuleInfo call with bView true and
	/// destroyed by a call with bView false.
	/// </summary>
	public GameObject m_objCpRuleInfoPop;

	//커플모드 우측 아이콘 생성
	public void CoupleRuleInfo(bool bView)
	{
		// Only runs in couple play. It loads the rule popup under this panel if there is none,
		// shifts it by a per-order offset, then either shows it or destroys it.
		if(MBGamePlayManager.Instance().IsCouple == false) return;

		if(m_objCpRuleInfoPop == null)
		{
			string strBalloonRes = MBResConst.IN_GAME_PREFAB_PATH + "popup_couple_explain"; 
			m_objCpRuleInfoPop = MBUtil.LoadPrefabOrigTransform(strBalloonRes, this.gameObject);
		}

		if(m_objCpRuleInfoPop != null)
		{
			float fAddPosX = 0;
			float fAddPosY = 0;

			Vector3 vPos = m_objCpRuleInfoPop.transform.localPosition;

			// Offset by display order. For example, ORDER_2 moves the popup +105 in x and -180 in
			// y from its loaded position; orders outside the four cases leave it unmoved.
			switch(m_ChessMan.e_UserInfoOrder)
			{
			case MB_CHESSMAN_USERINFO.ORDER_0:
				fAddPosX = -76;
				fAddPosY = -180;
				break;
			case MB_CHESSMAN_USERINFO.ORDER_1:
				fAddPosX = -67;
				fAddPosY = -180;
				break;
			case MB_CHESSMAN_USERINFO.ORDER_2:
				fAddPosX = 105;
				fAddPosY = -180;
				break;
			case MB_CHESSMAN_USERINFO.ORDER_3:
				fAddPosX = -76;
				fAddPosY = 170;
				break;
			}

			m_objCpRuleInfoPop.transform.localPosition = new Vector3(vPos.x+fAddPosX, vPos.y+fAddPosY, vPos.z);

			if(bView)m_objCpRuleInfoPop.SetActive(bView);
			else Destroy(m_objCpRuleInfoPop);
		}
	}


	//생성되는 부모 오브젝트
	private GameObject m_objProfileParent;
	//배틀하는 유저 사진 로드
	private UITexture m_texSmallProfileImg;
	//인물 주변 프레임
	private UISprite m_sprSmallFrame;
	private UISprite m_sprSmallBg;
	//작은 프로필
	private GameObject m_objSmallProfile;
	//큰 프로필
	private GameObject m_objBigProfile;
	//큰 사진
	private UISprite  m_sprBigFrame;
	private UISprite m_sprBigBg;
	private UITexture  m_texBigProfileImg;
	//부모쪽 캐릭터 정보
	private GameObject m_objParentCharInfo;
	//터치
	private GameObject m_objUserInfoTouch;

	private UISprite  m_objSprProBtn;
	private UILabel  m_objLabProBtn;

	/// <summary>
	/// Requests a 128x128 RGB565 texture for the chess man's picture URL, from cache or network,
	/// with the default profile as the fallback image. m_imgDownloader is the ImageDownloader found
	/// on the small photo texture in Enable, and it is used for both sizes.
	/// </summary>
	public void DownLoadBigImg()
	{
		string strUrl = m_ChessMan.m_strUserPicURL;
		m_imgDownloader.RequestProfileFromURLOrCache(m_texBigProfileImg, 128, 128, TextureFormat.RGB565, strUrl, MBImageDownload.Instance.GetDefaultProfile());

	}

	/// <summary>
	/// Same request as DownLoadBigImg, written into the small photo texture.
	/// </summary>
	public void DownLoadSmallImg()
	{
		string strUrl = m_ChessMan.m_strUserPicURL;
		m_imgDownloader.RequestProfileFromURLOrCache(m_texSmallProfileImg, 128, 128, TextureFormat.RGB565, strUrl, MBImageDownload.Instance.GetDefaultProfile());
	}

	/// <summary>
	/// Set only in Enable's non-local branch, so it stays null on the local player's panel.
	/// </summary>
	ImageDownloader m_imgDownloader;
	UITexture m_texProfileImg;

	/// <summary>
	/// Resets the photo area to the small profile with the big one hidden, but only when the
	/// downloader and both textures were found. The download itself happens later in
	/// DownLoadSmallImg or DownLoadBigImg, from the chess man's URL.
	/// </summary>
	public void SetUrlImg(string strUrl)
	{
		if(m_imgDownloader != null && m_texBigProfileImg != null && m_texSmallProfileImg != null )
		{
			m_objSmallProfile.gameObject.SetActive(true);     
			m_objBigProfile.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Switches the panel between character card (false) and profile photo (true). It does nothing
	/// unless Enable found both the profile parent and the card parent; those are only found on
	/// other players' panels. The first-turn image moves to y -24 in card mode or y -44 in photo
	/// mode. Its depth and the last-turn sprite's depth go to 905 or 916 respectively. Entering
	/// photo mode also starts the small photo download.
	/// </summary>
	public void SetChangeUrl(bool bViewPicture)
	{
		if(m_objProfileParent != null && m_objParentCharInfo != null)
		{
			Vector3 vImgPos = Vector3.one;
			if(m_objfirstImg != null)
				vImgPos = m_objfirstImg.transform.localPosition;
		
			// vImgPos is only used when m_objfirstImg exists, so its Vector3.one default never
			// reaches a position.
			if(bViewPicture == false)
			{
				if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
				{
					obj_Team.SetActive(true);
				}

				if(m_objfirstImg != null)
					m_objfirstImg.transform.localPosition = new Vector3(vImgPos.x, -24, vImgPos.z);

				m_eImgType = FM_PicChangeType.Img;
				if(m_objLabProBtn != null)
					m_objLabProBtn.text = MBText.ingame_profile_photo;	

				if(m_sprLastTurn != null)
					m_sprLastTurn.depth = 905;

				if(m_objfirstImg != null)
					m_objfirstImg.depth = 905;
			}
			else //사진 버튼
			{
				// In team play the team emblem is hidden in photo mode and shown again in card
				// mode.
				m_eImgType = FM_PicChangeType.Pic;
				if(m_objfirstImg != null)
					m_objfirstImg.transform.localPosition = new Vector3(vImgPos.x, -44, vImgPos.z);

				if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
				{
					obj_Team.SetActive(false);
				}

				if(m_objLabProBtn != null)
					m_objLabProBtn.text = MBText.ingame_profile_char;	

				if(m_sprLastTurn != null)
					m_sprLastTurn.depth = 916;

				if(m_objfirstImg != null)
					m_objfirstImg.depth = 916;

				DownLoadSmallImg();

			}

			m_objProfileParent.gameObject.SetActive(bViewPicture);  
			m_objParentCharInfo.SetActive(!bViewPicture); 
		}
	}

	//1단계,2단계 설정
	public void OnclickedImgSize()
	{
		// Each switch to Big starts a fresh big-image download. Switching back to Small only
		// toggles visibility, because the small image was loaded when photo mode was entered.
		if(m_eImgSize == FM_PicSize.Small)
		{
			DownLoadBigImg();
			m_objSmallProfile.SetActive(false);
			m_objBigProfile.SetActive(true); 
			m_eImgSize = FM_PicSize.Big;
		}
		else
		{
			m_objSmallProfile.SetActive(true);
			m_objBigProfile.SetActive(false);  
			m_eImgSize = FM_PicSize.Small;
		}
	}

	/// <summary>
	/// Flips between card and photo mode: Img goes to photo, Pic goes back to card.
	/// </summary>
	public void OnclickdedChProfile()
	{
		SetChangeUrl(m_eImgType == FM_PicChangeType.Img ? true : false);  
	}

	/// <summary>
	/// First scans the chess man list for the first order that IsSameTeam matches with the local
	/// order but that is not the local order, and stores it in sameTeamOrder. If no such order
	/// exists, sameTeamOrder keeps its previous value.
	/// </summary>
	public void SetDatainit(MBChessMan curChessman)
	{
		//현재 파트너 ORDER
		List<MBChessMan> curplayerList = MBChessManManager.Instance().GetChessManList();

		for(int i = 0; i < curplayerList.Count; i++)
		{
			MB_CHESSMAN curorder = curplayerList[i].e_Order;
			//파트너 찾았을 때, 		로컬이랑 파트너가 다르고, 받아온 order랑 파트너 order랑 맞을 때
			if(MBUtil.IsSameTeam(curorder, MBChessManManager.Instance().e_LocalUserOrder) == true
				&& curorder != MBChessManManager.Instance().e_LocalUserOrder)
			{
				sameTeamOrder = curorder;
				break;
			}
		}
		//true	1. 팀원	2. 나 아닐 때
		if(MBUtil.IsSameTeam(curChessman.e_Order, MBChessManManager.Instance().e_LocalUserOrder) == true
				&& curChessman.e_Order != MBChessManManager.Instance().e_LocalUserOrder)
			{
				// A teammate who is not the local player starts in photo mode; every other panel
				// starts in card mode.
				SetChangeUrl(true);
			}
			else
			{
				SetChangeUrl(false);
			}


	}

	/// <summary>
	/// Shows the count with an x prefix; for example, 3 is shown as "x3".
	/// </summary>
	public void SetBallCnt(int nCnt)
	{
		if(labelBallCnt != null)
		{
			labelBallCnt.text = string.Format("x{0}", nCnt);
		}
	}

	public UILabel labelBallCnt;
	public Animator ballCntAni;

	/// <summary>
	/// Plays the ball-count animation once. The Effect child is shown, Rebind resets the animator
	/// to its default pose so the clip starts cleanly, and the clip plays. One second later the
	/// effect is hidden and the animator is disabled again, which matches the disabled state Enable
	/// leaves it in.
	/// </summary>
	public void SetBallCntEffect()
	{
		if(ballCntAni != null)
		{
			Transform traEffObj = ballCntAni.transform.Find("Effect");
			if(traEffObj != null)
				traEffObj.gameObject.SetActive(true);

			ballCntAni.Rebind();
			ballCntAni.enabled = true;
			ballCntAni.Play("EventSoccerBall_ani");

			// The lambda captures traEffObj and ballCntAni, so it acts on this panel's objects
			// even if the call is repeated within the second.
			MBGlobal.Instance().DelayFunc(1.0f, () => 
			                              {
				if(traEffObj != null)
					traEffObj.gameObject.SetActive(false);

				ballCntAni.enabled = false;
			});
		}
	}

	List<int> m_listSkillIndex = new List<int>();
	List<UISprite> m_skillSprite = new List<UISprite>();

	//현재 파트너 ORDER
	public MB_CHESSMAN sameTeamOrder = MB_CHESSMAN.NULL;

	// 큰, 작은 이미지 다운여부
	public bool[] m_bSmallImgDownload = new bool[4];			
	public bool[] m_bBigImgDownload = new bool[4];	

	/// <summary>
	/// Caches every child this panel needs and sets their starting visibility. It runs from
	/// InitUserInfo after m_ChessMan is set, because SetBlockBtn and SetDatainit read it. Children
	/// looked up with transform.Find(...).gameObject without a prior null check must exist in the
	/// prefab; the ones guarded by traObj checks are optional. SetDatainit runs near the end
	/// because it needs the profile and first-turn objects found above it.
	/// </summary>
	private void Enable(MB_CHESSMAN_USERINFO eOrder, MBChessMan curChessman)
	{
		if(m_objTax != null)
			m_objTax.SetActive(false);

		//주사위 이벤트아이콘
		if(MBTutorialManager.Instance().IsIngameTutorial == false
			&& MBUtil.IsKaKaoEventLocalTime(eKaKaoEventType.main_slot_Btn) == true
			&& MBChessManManager.Instance().e_LocalUserOrder == curChessman.e_Order )
		{
			// The soccer-ball event counter is only set up on the local player's panel, outside
			// the in-game tutorial, and while the event's local-time window is open. It starts at
			// "x0" with its animator and effect off.
			Transform traObj;
			traObj = gameObject.transform.Find("Event_SoccerBall");
			if(traObj != null)
			{
				traObj.gameObject.SetActive(true);
			}

			if(traObj != null)
			{
				ballCntAni = traObj.GetComponent<Animator>();				 
				if(ballCntAni != null)
					ballCntAni.enabled = false;

				if(ballCntAni != null)
				{
					Transform traEffObj = ballCntAni.transform.Find("Effect");
					if(traEffObj != null)
						traEffObj.gameObject.SetActive(false);
				}
			}

			traObj = gameObject.transform.Find("Event_SoccerBall/Label_num");
			if(traObj != null)
			{
				labelBallCnt = traObj.GetComponent<UILabel>();
				SetBallCnt(0);
			}
		}

		//나자신의 유저바에 채팅On,Off를 띄우지 않기 위해 아래 내용을 타지않게 하자.
		if(MBChessManManager.Instance().e_LocalUserOrder != curChessman.e_Order)
 		{

		//채트오프 아이콘
		Transform traObj;
		// Everything in this block runs only for other players' panels: the chat-block button, the
		// profile photo parts, the card parent and the profile button. On the local panel those
		// fields stay null, so SetChangeUrl, SetUrlImg and the block helpers do nothing there.
		traObj = gameObject.transform.Find("chatOff");
		if(traObj != null)
		{
			GameObject objChatOffParent = gameObject.transform.Find("chatOff").gameObject;
			objChatOffParent.gameObject.SetActive(false);
		}
		//라스트턴 이펙트
		if(m_objLastTurn != null)
		{
			traObj = m_objLastTurn.transform.Find("Img");
			if(traObj != null)
			{
				m_sprLastTurn = m_objLastTurn.transform.Find("Img").GetComponent<UISprite>();
			}
		}

		SetBlockBtn();

		// The main collider is disabled on other players' panels. The same BoxCollider is fetched
		// again below as m_SelectBoxCollider and given the click listener.
		m_mainBox = GetComponent<BoxCollider>();
		if(m_mainBox != null)	 
			m_mainBox.enabled = false;

		// The photo frame and background color come from the team in team play, or from the user
		// info index otherwise, so the photo matches the panel's own coloring.
		traObj = gameObject.transform.Find("ProfileInfo");
		if(traObj != null)
		{
			m_objProfileParent = gameObject.transform.Find("ProfileInfo").gameObject;
			m_objProfileParent.SetActive(false);

			m_objSmallProfile = m_objProfileParent.transform.Find("smallProfile").gameObject;
			if(m_objSmallProfile != null)
			{
				m_texSmallProfileImg = m_objSmallProfile.transform.Find("user_picture").GetComponent<UITexture>();
				if(m_texSmallProfileImg != null)
					m_imgDownloader = m_texSmallProfileImg.GetComponent<ImageDownloader>();

				m_sprSmallFrame = m_objSmallProfile.transform.Find("FrameBg").GetComponent<UISprite>();
				m_sprSmallBg = m_objSmallProfile.transform.Find("bg1").GetComponent<UISprite>();

				// Team play colors by e_Team; other modes color by nUserInfoIndex through the
				// couple color helpers.
				if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
				{
					m_sprSmallFrame.spriteName = MBUtil.GetCoupleCircleColorNameTeam(curChessman.e_Team);
					m_sprSmallBg.color = MBUtil.GetCoupleBgColorTeam(curChessman.e_Team);
				}
				else
				{
					m_sprSmallFrame.spriteName = MBUtil.GetCoupleCircleColorName(curChessman.nUserInfoIndex);
					m_sprSmallBg.color = MBUtil.GetCoupleBgColor(curChessman.nUserInfoIndex);
				}	
			}

			//크게 보여주는 사진
			m_objBigProfile = m_objProfileParent.transform.Find("BiglProfile").gameObject;
			if(m_objBigProfile != null)
			{
				m_texBigProfileImg = m_objBigProfile.transform.Find("user_picture").GetComponent<UITexture>();
				//크게 보여주는 사진 프레임
				m_sprBigFrame = m_objBigProfile.transform.Find("FrameBg").GetComponent<UISprite>(); 
				//크기보호는 사진 프로필 배경색
				m_sprBigBg = m_objBigProfile.transform.Find("bg1").GetComponent<UISprite>();

				if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
				{
					//크게 보여주는 사진 프레임 이미지
					m_sprBigFrame.spriteName = MBUtil.GetCoupleCircleColorNameTeam(curChessman.e_Team); 
					//크기보호는 사진 프로필 배경색
					m_sprBigBg.color = MBUtil.GetCoupleBgColorTeam(curChessman.e_Team);
				}
				else
				{	
					//크게 보여주는 사진 프레임 이미지
					m_sprBigFrame.spriteName = MBUtil.GetCoupleCircleColorName(curChessman.nUserInfoIndex); 
					//크기보호는 사진 프로필 배경색
					m_sprBigBg.color = MBUtil.GetCoupleBgColor(curChessman.nUserInfoIndex);
				}

			}
		}

		//이전 캐릭터
		traObj = gameObject.transform.Find("N_CardCharacter_Small");
		// The card parent is what SetChangeUrl hides when the photo is shown.
		if(traObj != null)
		{
		m_objParentCharInfo = gameObject.transform.Find("N_CardCharacter_Small").gameObject;
		}

		//누르면 변한다.
		traObj = gameObject.transform.Find("TouchUserInfo");
		if(traObj != null)
		{
			m_objUserInfoTouch = gameObject.transform.Find("TouchUserInfo").gameObject;
			m_objUserInfoTouch.SetActive(true);
		}
		//유저 정보 ON,OFF 버튼.
		traObj = gameObject.transform.Find("ProfileBtn");
		// The profile toggle button takes a frame sprite by team, or by wait position outside team
		// play. A negative wait position, or a value outside 0 to 3, leaves the sprite name empty.
		// The button label color follows the same team or index rule.
		if(traObj != null)
		{
			m_objSprProBtn = gameObject.transform.Find("ProfileBtn").GetComponent<UISprite>(); 
			string spriteName = string.Empty;
			if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
			{
				switch(curChessman.e_Team)
				{
				case MB_TEAM.TEAM_A_1:
					spriteName = "cha_frame3_red";
					break;
				case MB_TEAM.TEAM_A_2:
					spriteName = "cha_frame3_pink";
					break;
				case MB_TEAM.TEAM_B_1:
					spriteName = "cha_frame3_blue";
					break;
				case MB_TEAM.TEAM_B_2:
					spriteName = "cha_frame3_sky";
					break;
				}

			}
			else
			{
				// Wait position is derived from the user info index by MBUtil and decides the
				// frame color; for example, 2 selects the yellow frame.
				int waitPos = MBUtil.GetWaitPosition(curChessman.nUserInfoIndex);
				if(waitPos >= 0)
				{
					switch(waitPos)
					{
					case 0:
						spriteName = "cha_frame3_red";
						break;
					case 1:
						spriteName = "cha_frame3_blue";
						break;
					case 2:
						spriteName = "cha_frame3_yellow";
						break;
					case 3:
						spriteName = "cha_frame3_blue";
						break;
					}
				}
			}
			m_objSprProBtn.spriteName = spriteName; 
			m_objSprProBtn.gameObject.SetActive(true);
			m_objLabProBtn = base.transform.Find("ProfileBtn/Label").GetComponent<UILabel>();

			if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
			{
				//유저명 폰트 색상 변경
				m_objLabProBtn.color = MBUtil.GetCoupleFontColorTeam(curChessman.e_Team);
			}
			else
			{
				//유저명 폰트 색상 변경
				m_objLabProBtn.color = MBUtil.GetCoupleFontColor(curChessman.nUserInfoIndex);
			}

			m_objLabProBtn.gameObject.SetActive(true);
		}

		}//채트온오프가 떠야하니가 저 if문을 타지 않는다.

		//스폐셜 미션카드용
		Transform traMission = base.transform.Find("mission_icon/missionicon1/Label");
		if(traMission != null)
		{
			m_labelSpMissionCnt = base.transform.Find("mission_icon/missionicon1/Label").GetComponent<UILabel>();
			m_labelSpMissionCnt.gameObject.SetActive(false);
		}

		//채팅ON,OFF 셋팅
		string badUID = curChessman.str_uid;
		if(m_objBanMark != null)
		{
			if(FMChatBanData.Instance.IsBanPlayer(badUID))
			{
				m_objBanMark.gameObject.SetActive(true);
			}
			else
			{
				m_objBanMark.gameObject.SetActive(false);
			}
		}

		// From here on, the lookups have no null guard. Bg/bg, allin, the card children, the
		// User_Info labels, Bg/rank, Bg/name, 1st_cheklight, Gauge, team, off, money_up,
		// money_down, skill, mission_icon and FirstTurn must all exist.
		GameObject obj_Sprite = gameObject.transform.Find("Bg/bg").gameObject;
		v_MainSpriteSize = MBWidgetUtil.GetDimensionSize(obj_Sprite);

		m_UISprite = obj_Sprite.GetComponent<UISprite>();

		// The bankruptcy overlay starts hidden. Update shows it once the chess man reports
		// IsBankrupt.
		obj_Bankrupt = gameObject.transform.Find("allin").gameObject;
		obj_Bankrupt.SetActive(false);

		obj_characterProfile = gameObject.transform.Find(frameName).gameObject;
		spr_bg = obj_characterProfile.transform.Find("Bg").GetComponent<UISprite>();
		spr_CharBack1 = obj_characterProfile.transform.Find("Frame1").GetComponent<UISprite>();
		spr_CharBack2 = obj_characterProfile.transform.Find("Frame2").GetComponent<UISprite>();
		obj_Photo = obj_characterProfile.transform.Find("Img").gameObject;
		obj_CharGradeText = obj_characterProfile.transform.Find("GradeText").gameObject;
		obj_CharLvText = obj_characterProfile.transform.Find("Lv").gameObject;
		spr_CharNationImg = obj_characterProfile.transform.Find("Flag").GetComponent<UISprite>();

		// The total, cash and name labels cached here are the fields SetMoneyTotal,
		// SetMoneyPossess, SetName and the color setters write to. SetComUserInfo may later
		// repoint them to the competition labels.
		obj_MoneyAll = gameObject.transform.Find("User_Info/Money_Gold_all").gameObject;
		obj_MoneyPossess = gameObject.transform.Find("User_Info/Money_Gold_me").gameObject;
		obj_MoneyPossessText = gameObject.transform.Find("User_Info/Gold_me_text").gameObject;
		obj_MoneyPossessText.GetComponent<UILabel>().text = MBText.userinfogold;

		obj_Name = gameObject.transform.Find("User_Info/Name").gameObject;
		obj_Rank = gameObject.transform.Find("User_Info/rank").gameObject;
		obj_Rank.SetActive(false);
		obj_RankText = gameObject.transform.Find("User_Info/rank_text").gameObject;
		obj_RankText.GetComponent<UILabel>().text = MBText.ingame_rank_text;
		obj_RankText.SetActive(false);
		rankBG = gameObject.transform.Find("Bg/rank").GetComponent<UISprite>();
		nameBG = gameObject.transform.Find("Bg/name").GetComponent<UISprite>();
		// The first-place highlight starts hidden. SetRank shows it for rank 1.
		obj_bestRank = gameObject.transform.Find("1st_cheklight").gameObject;
		SetBestEffectVisible(false);

		// skill obj
		Vector3 skillPos = Vector3.zero;
		Vector3 skillScale = Vector3.one;
		Vector3 vecTaxPos = Vector3.zero;
		Vector3 posVec3 = Vector3.zero;
		Vector3 scaleVec3 = Vector3.one;
		
		Quaternion obj_RotationQuaternion = Quaternion.Euler(new Vector3(0, 0, 0));

		switch(eOrder)
		{
		case MB_CHESSMAN_USERINFO.ORDER_0:
			skillPos = new Vector3(88.3f, 3.41f, 1f);
			skillScale = new Vector3(-1f,-1f,1f);
			obj_RotationQuaternion = Quaternion.Euler(new Vector3(0, 0, 180));

			posVec3 = new Vector3(-159, 277, 0);
			vecTaxPos = Vector3.zero;

			break;
		case MB_CHESSMAN_USERINFO.ORDER_1:
			skillPos = new Vector3(-24.2f, 0, 1f);
			skillScale = new Vector3(1,1,1);
			obj_RotationQuaternion = Quaternion.Euler(new Vector3(0, 0, 0));

			posVec3 = new Vector3(-156, 225, 0);
			vecTaxPos = Vector3.zero;

			break;
		case MB_CHESSMAN_USERINFO.ORDER_2:
			skillPos = new Vector3(-29.4f, 22.25f, 1f);
			skillScale = new Vector3(1f, -1f, 1f);
			obj_RotationQuaternion = Quaternion.Euler(new Vector3(0, 180, 180));

			//왼쪽으로 숨기는 aos
			posVec3 = new Vector3(-196.29f, 336, 0);
			vecTaxPos = Vector3.zero;

			break;
		case MB_CHESSMAN_USERINFO.ORDER_3:
			skillPos = new Vector3(84f, 0, 1f);
			skillScale = new Vector3(-1,1,1);
			obj_RotationQuaternion = Quaternion.Euler(new Vector3(0, 180, 0));

			posVec3 = new Vector3(-121f, 181, 0);
			vecTaxPos = Vector3.zero;
			
			break;
		}

		// The turn gauge background stays hidden until SetTurnGaugeStart(true). Update scales the
		// timegauge sprite in x while it runs.
		turnGaugeBGSprite = gameObject.transform.Find("Gauge").GetComponent<UISprite>();
		obj_turnGauge = gameObject.transform.Find("Gauge/timegauge").gameObject;
		turnGaugeSprite = obj_turnGauge.GetComponent<UISprite>();
		turnGaugeBGSprite.gameObject.SetActive(false);

		// The team emblem starts hidden. InitUserInfo and UpdateColor enable it and one of its red
		// or blue children in team play.
		obj_Team = gameObject.transform.Find("team").gameObject;
		obj_Team.SetActive (false);
		obj_Current = gameObject.transform.Find("User_Ui_Effect_02").gameObject;
		obj_Off = gameObject.transform.Find("off").gameObject;
		obj_Off.SetActive(true);

		// The money effect is renamed with the order, for example "MoneyUpORDER_0", so the panels'
		// effects can be told apart. It is reparented to this panel at unit scale and hidden until
		// needed.
		m_obj_MoneyUp = gameObject.transform.Find("money_up").gameObject;
		m_obj_MoneyUp.name = string.Format("MoneyUp{0}", eOrder.ToString());
		m_obj_MoneyUp.transform.parent = gameObject.transform;
		m_obj_MoneyUp.transform.localScale = new Vector3(1f, 1f, 1f);
		m_obj_MoneyUp.SetActive(false);


		// In competition mode, "_money_" is replaced by "_cpoint_" in the sprite names of the
		// effect's center sprites and coin icon. For example, a sprite named "eff_money_1" would
		// become "eff_cpoint_1". Names without the substring are unchanged.
		if (MBGlobal.Instance().IsCompetition)
		{
			Transform tran = m_obj_MoneyUp.transform.Find("eff_center");
			UISprite[] imgList = tran.GetComponentsInChildren<UISprite>();

			foreach (UISprite img in imgList)
			{
				img.spriteName = img.spriteName.Replace("_money_", "_cpoint_");
			}

			Transform traIcon = m_obj_MoneyUp.transform.Find("line/icon_money");
			UISprite spriteGold = traIcon.GetComponent<UISprite>();

			spriteGold.spriteName = spriteGold.spriteName.Replace("_money_", "_cpoint_");

		}

		// Same setup as the up effect, for the money-down object.
		m_obj_MoneyDown = gameObject.transform.Find("money_down").gameObject;
		m_obj_MoneyDown.name = string.Format("MoneyDown{0}", eOrder.ToString());
		m_obj_MoneyDown.transform.parent = gameObject.transform;
		m_obj_MoneyDown.transform.localScale = new Vector3(1f, 1f, 1f);
		m_obj_MoneyDown.SetActive(false);

		if (MBGlobal.Instance().IsCompetition)
		{
			Transform tran = m_obj_MoneyDown.transform.Find("eff_center");
			UISprite[] imgList = tran.GetComponentsInChildren<UISprite>();

			foreach (UISprite img in imgList)
			{
				img.spriteName = img.spriteName.Replace("_money_", "_cpoint_");
			}

			Transform traIcon = m_obj_MoneyDown.transform.Find("line/icon_money");
			UISprite spriteGold = traIcon.GetComponent<UISprite>();

			spriteGold.spriteName = spriteGold.spriteName.Replace("_money_", "_cpoint_");
		}

		m_SelectBoxCollider = gameObject.GetComponent<BoxCollider>();
		// Every run of Enable adds another click subscription. InitUserInfo skips Enable on a
		// re-game start, which keeps repeat runs from stacking handlers.
		UIEventListener.Get(m_SelectBoxCollider.gameObject).onClick += BtnRunAction;

		// Each child of "skill" that has a UISprite becomes one icon slot, in child order, hidden
		// at first. A child without a sprite is logged and skipped, so slot index and child index
		// can differ. m_listSkillIndex entry i is drawn into slot i.
		skillObj = gameObject.transform.Find("skill").gameObject;
		for(int i = 0; i < skillObj.transform.childCount; i++)
        {
            Transform skillChildTransform = skillObj.transform.GetChild(i);
            UISprite bg = skillChildTransform.GetComponent<UISprite>();
            if(bg != null)
            {
                m_skillSprite.Add(bg);
                bg.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError("UserInfo Enable - not found skill sprite.");
            }
        }
		
		// Mission counters reset, and the icon list is cleared before refilling, so running Enable
		// again does not duplicate slots.
		m_nSPMissionCnt = 0;
		m_nNorMalMissionCnt = 0;
		GameObject missionIconObj = gameObject.transform.Find("mission_icon").gameObject;
		if(null != missionIconObj)
		{
			m_listMissionIcon.Clear();
			for(int i = 0; i < missionIconObj.transform.childCount; i++)
			{
				int missionIn = i+1;
				Transform trans = missionIconObj.transform.GetChild(i);
				trans.gameObject.SetActive(false);
				m_listMissionIcon.Add(trans.gameObject);
			}
		}

		// FirstTurn is required. Its Img sprite is the first-turn image that SetChangeUrl
		// repositions and re-depths.
		m_goFirstTurn = gameObject.transform.Find("FirstTurn").gameObject;
		if(m_goFirstTurn != null)
		{
			m_objfirstImg = gameObject.transform.Find("FirstTurn/Img").GetComponent<UISprite>();
		}

		// On a direct login, one second later the first-turn mark is shown if this panel's chess
		// man is ORDER_0. The delay lets InitUserInfo finish binding m_ChessMan before the check.
		if(MBGlobal.Instance().IsDirectLogin)
		{
			MBGlobal.Instance().DelayFunc(1.0f, () =>
            {
                if(m_ChessMan && m_ChessMan.e_Order == MB_CHESSMAN.ORDER_0)
                {
                    ShowFirstTurnMark();
                }
            });
		}

		// Picks card or photo mode for this panel; it must run after the profile and first-turn
		// objects above are cached.
		SetDatainit(curChessman);

		if(MBGlobal.Instance().IsCompetition)
		{
			SetComUserInfo();
		}
	}

	/// <summary>
	/// Switches to the competition layout when its parent is assigned. The original layout is
	/// hidden and the new one shown. The cached label fields are repointed to the competition
	/// labels, so later SetMoneyTotal, SetName and SetMoneyPossess calls write into the visible
	/// layout. Each swap only happens when both the old field and its replacement are non-null. The
	/// rank pair is repointed as well.
	/// </summary>
	public void SetComUserInfo()
	{
		if(objUserinfoParentCom == null)
			return;
		
		if(objUserinfoParentOri != null)
		{
			objUserinfoParentOri.SetActive(false);
		}
		
		objUserinfoParentCom.SetActive(true);
		
		if(m_labelGoldAll != null && obj_MoneyAll != null)
		{
			obj_MoneyAll = m_labelGoldAll.gameObject;
		}
		
		if(m_labelName != null && obj_Name != null)
		{
			obj_Name = m_labelName.gameObject;
		}
		
		if(m_labelMoey != null && obj_MoneyPossess != null)
		{
			obj_MoneyPossess = m_labelMoey.gameObject;
		}
		
		if(m_labelRankText != null && obj_Rank != null)
		{
			obj_Rank = m_labelRankInfoText.gameObject;
		}
		
		if(obj_RankText != null && m_labelRankInfoText != null)
		{
			obj_RankText = m_labelRankText.gameObject;
		}
	}
	
	#region 챌린지 모드 작업. 
	/// <summary>
	/// Inspector references for the competition layout; they are read only by SetComUserInfo.
	/// </summary>
	[Header("[챌린지모드 정보창]")]
	public UnityEngine.GameObject objUserinfoParentCom;
	public UnityEngine.GameObject objUserinfoParentOri;
	
	public UISprite m_spriteCpoint;
	
	public UILabel m_labelGoldAll;
	public UILabel m_labelName;
		
	public UISprite m_spriteGoldme;
	public UILabel m_labelMoey;
	
	public UILabel m_labelRankText;
	public UILabel m_labelRankInfoText;
	
	private Vector3 m_vOriGoldPos = Vector3.zero;
	
	#endregion
	
	/// <summary>
	/// Hides every mission slot and zeroes both counters, so the next SetActiveMissionIcon starts
	/// from an empty row.
	/// </summary>
	public void SetActiveMissionAllOff()
	{
		for(int i = 0; i < m_listMissionIcon.Count; i++)
		{
			m_listMissionIcon[i].SetActive(false);
		}
		m_nSPMissionCnt = 0;
		m_nNorMalMissionCnt = 0;
	}
	
	/// <summary>
	/// Counts of active special and normal missions. SetActiveMissionIcon keeps them at zero or
	/// above, and SortMissionIcon draws from them.
	/// </summary>
	int m_nSPMissionCnt = 0;
	int m_nNorMalMissionCnt = 0;
	
	/// <summary>
	/// Builds "missionSP_star_" plus the player's color name: the team color in team play, the
	/// index color otherwise, and red when no chess man is bound.
	/// </summary>
	public string GetSPMissionIconName()
	{
		string color = "red";
		if(null != m_ChessMan)
		{
			if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
			{
				color = MBUtil.GetUserTeamColorName(m_ChessMan.e_Team);
			}
			else
			{
				color = MBUtil.GetUserColorName(m_ChessMan.nUserInfoIndex);
			}
		}
		color = "missionSP_star_"+color;
		return color;
	}
	
	/// <summary>
	/// Returns "mission_star_" plus the player's color name, chosen as in GetSPMissionIconName.
	/// Competition mode uses it for special missions.
	/// </summary>
	public string GetComMissionIconName()
	{
		string color = "red";
		if(null != m_ChessMan)
		{
			if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
			{
				color = MBUtil.GetUserTeamColorName(m_ChessMan.e_Team);
			}
			else
			{
				color = MBUtil.GetUserColorName(m_ChessMan.nUserInfoIndex);
			}
		}
		color = "mission_star_" + color;
		return color;
	}
	
	/// <summary>
	/// Returns "mission_star_" plus the player's color name; this is the star for normal missions.
	/// </summary>
	public string GetMissionIconName()
	{
		string color = "red";
		if(null != m_ChessMan)
		{
			if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
			{
				color = MBUtil.GetUserTeamColorName(m_ChessMan.e_Team);
			}
			else
			{
				color = MBUtil.GetUserColorName(m_ChessMan.nUserInfoIndex);
			}
		}
		color = "mission_star_" + color;
		return color;
	}
	
	/// <summary>
	/// Redraws the mission row from the counters alone. Special missions take at most one slot in
	/// the count, so the visible count is min(special, 1) + normal. For example, special 1 and
	/// normal 2 gives 3 slots: slot 0 gets the special star (the normal star name in competition)
	/// and slots 1 and 2 get normal stars. All later slots are hidden.
	/// </summary>
	public void SortMissionIcon()
	{
		int sortCnt = 0;
		int spCnt = 1;
		// Caps the special count at one for slot counting; the "xN" label shows the real number.
		spCnt = m_nSPMissionCnt > spCnt ? spCnt : m_nSPMissionCnt;
		sortCnt =  spCnt+ m_nNorMalMissionCnt;
		for(int i = 0; i < m_listMissionIcon.Count; i++)
		{
			if(i < sortCnt)
			{
				m_listMissionIcon[i].SetActive(true);
				UISprite sp = m_listMissionIcon[i].GetComponent<UISprite>();
				// Slot i gets the special icon while i is below the special count, so special
				// stars fill from the front.
				if(m_nSPMissionCnt > 0 && m_nSPMissionCnt > i)
				{
					if(MBGlobal.Instance().IsCompetition)
						sp.spriteName = GetComMissionIconName();
					else
						sp.spriteName = GetSPMissionIconName();
				}
				else
					sp.spriteName = GetMissionIconName();
			}
			else
			{
				m_listMissionIcon[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Adjusts the special (bNormal false) or normal counter by one and clamps it at zero. It shows
	/// "xN" when there are two or more special missions, toggles one slot right away, and schedules
	/// SortMissionIcon 2.5 seconds later to redraw the whole row from the counters.
	/// </summary>
	public void SetActiveMissionIcon(bool bActive, bool bNormal = true)
	{
		if(bNormal == false)
		{
			if(bActive)
				m_nSPMissionCnt++;
			else
				m_nSPMissionCnt--;
		}
		else
		{
			if(bActive)
				m_nNorMalMissionCnt++;
			else
				m_nNorMalMissionCnt--;
		}
		
		// Clamping keeps an extra deactivate from driving a counter negative, which would shrink
		// the slot count in SortMissionIcon.
		if(m_nSPMissionCnt < 0)
			m_nSPMissionCnt = 0;
		if(m_nNorMalMissionCnt < 0)
			m_nNorMalMissionCnt = 0;
		
		//스페셜 미션 태그 2개 이상이면 숫자표시
		if(m_nSPMissionCnt > 1)
		{
			if(m_labelSpMissionCnt != null)
			{
				m_labelSpMissionCnt.text = string.Format("x{0}", m_nSPMissionCnt);
				m_labelSpMissionCnt.gameObject.SetActive(true);
			}
		}
		else
		{
			if(m_labelSpMissionCnt != null)
				m_labelSpMissionCnt.gameObject.SetActive(false);
		}
		
		// An immediate toggle uses the first slot whose state differs. Activating a normal mission
		// shows the first hidden slot with a normal star. Deactivating a normal mission hides the
		// last visible slot, and deactivating a special one hides the first visible slot.
		if(bActive)
		{
			//첫 스페셜 태그 타입 체크
			if(m_nSPMissionCnt == 0 && bNormal == false)
			{
				for(int i = 0; i < m_listMissionIcon.Count; i++)
				{
					if(bActive != m_listMissionIcon[i].activeSelf)
					{
						UISprite sp = m_listMissionIcon[i].GetComponent<UISprite>();
						if(sp != null)
						{
							if(MBGlobal.Instance().IsCompetition)
								sp.spriteName = GetComMissionIconName();
							else
								sp.spriteName = GetSPMissionIconName();
						}
						m_listMissionIcon[i].SetActive(bActive);
						break;
					}
				}
			}
			
			if(bNormal)
			{
				for(int i = 0; i < m_listMissionIcon.Count; i++)
				{
					if(bActive != m_listMissionIcon[i].activeSelf)
					{
						UISprite sp = m_listMissionIcon[i].GetComponent<UISprite>();
						if(sp != null)
						{
							sp.spriteName = GetMissionIconName();
						}
						m_listMissionIcon[i].SetActive(bActive);
						break;
					}
				}
			}
		}
		else
		{
			if(bNormal)
			{
				// Scanning from the end removes the newest normal star, leaving a special star at
				// the front in place.
				for(int i = m_listMissionIcon.Count - 1; i >= 0; i--)
				{
					if(bActive != m_listMissionIcon[i].activeSelf)
					{
						m_listMissionIcon[i].SetActive(bActive);
						break;
					}
				}
			}
			else
			{
				for(int i = 0; i < m_listMissionIcon.Count; i++)
				{
					if(bActive != m_listMissionIcon[i].activeSelf)
					{
						m_listMissionIcon[i].SetActive(bActive);
						break;
					}
				}
			}
		}
		
		// The delayed sort settles the row even when several changes arrive within 2.5 seconds,
		// because each callback redraws from the current counters.
		MBGlobal.Instance().DelayFunc(2.5f,()=>{
			SortMissionIcon();
		});
	}
	
	/// <summary>
	/// Shows or hides the "off" overlay, which Enable leaves visible.
	/// </summary>
	public void SetUserInfoOff(bool bEnable)
	{
		obj_Off.SetActive(bEnable);
	}

	/// <summary>
	/// Shows a building-skill balloon in this panel's screen corner and a skill effect over the
	/// chess man. The sound plays before the skill lookup, so an unknown skill index still plays it
	/// and then returns. The corner balloon is destroyed after 5 seconds.
	/// </summary>
	public void SetBalloonText(int nSkillIndex, int nLevel = 0, bool bNoUse = false)
	{
		MBSoundManager.Instance().PlayOneShot("skill_subtitle");

		MBSkillData sd = MBSkillData.GetBuildingSkillByID(nSkillIndex);
		if(sd == null)
            return;

		// ORDER_0 and ORDER_3 use the left-pointing balloon; ORDER_1 and ORDER_2 use the right
		// one.
		var skillNameFile = "StartSkillBalloon_L";

		bool bLeft = false;
		if (m_ChessMan.e_UserInfoOrder == MB_CHESSMAN_USERINFO.ORDER_0 || m_ChessMan.e_UserInfoOrder == MB_CHESSMAN_USERINFO.ORDER_3)
		{
			bLeft = true;
			skillNameFile = "StartSkillBalloon_L";
		}
		else
		{
			bLeft = false;
			skillNameFile = "StartSkillBalloon_R";
		}

        // The UI root per order matches GetPos: ORDER_0 top left, ORDER_3 bottom left, ORDER_2 top
        // right, ORDER_1 bottom right.
        GameObject uiRoot = null;
		switch (m_ChessMan.e_UserInfoOrder)
		{
		case MB_CHESSMAN_USERINFO.ORDER_0:
			uiRoot = MBGamePlayManager.Instance().m_SceneGame.m_objUiLeftTop;
			break;
		case MB_CHESSMAN_USERINFO.ORDER_3:
			uiRoot = MBGamePlayManager.Instance().m_SceneGame.m_objUiLeftBottom;
			break;
		case MB_CHESSMAN_USERINFO.ORDER_2:
			uiRoot = MBGamePlayManager.Instance().m_SceneGame.m_objUiRightTop;
			break;
		case MB_CHESSMAN_USERINFO.ORDER_1:
			uiRoot = MBGamePlayManager.Instance().m_SceneGame.m_objUiRightBottom;
			break;
		}
		
		string strBalloonRes = string.Format("{0}{1}", MBResConst.IN_GAME_PREFAB_PATH, skillNameFile);
		GameObject m_obj_SkillBalloon = MBUtil.LoadPrefabOrigTransform(strBalloonRes, uiRoot);
        // The balloon and its children go on layer 17, the same layer SetRandomItem uses for its
        // corner popup.
        MBUtil.SetLayerIncludeChild(m_obj_SkillBalloon, 17);

		Vector3 vecSkillPos = Vector3.one;

		Debug.Log1("m_ChessMan"+m_ChessMan.e_UserInfoOrder);

		// Offset inside the corner root; for example, ORDER_3 places the balloon at (-456, -270).
		switch(m_ChessMan.e_UserInfoOrder)
		{
		case MB_CHESSMAN_USERINFO.ORDER_0: vecSkillPos = new Vector3(-456f,270f,0f); break;
		case MB_CHESSMAN_USERINFO.ORDER_3: vecSkillPos = new Vector3(-456f,-270f,0f); break;
		case MB_CHESSMAN_USERINFO.ORDER_2: vecSkillPos = new Vector3(452,270f,0f); break;
		case MB_CHESSMAN_USERINFO.ORDER_1: vecSkillPos = new Vector3(452,-270f,0f); break;
		}

		m_obj_SkillBalloon.transform.localPosition = vecSkillPos;

		Transform traAniRoot = null;
		traAniRoot = m_obj_SkillBalloon.transform.Find("Root/Bg_Arrow");
		traAniRoot.GetComponent<UISprite>().spriteName = sd.strImg;

		// The NoUse marker and the fail text replace the skill description when bNoUse is true.
		Transform traNoUse = m_obj_SkillBalloon.transform.Find("Root/NoUse");
		if(traNoUse != null)
		{
			if(bNoUse)
				traNoUse.gameObject.SetActive(true);
			else
				traNoUse.gameObject.SetActive(false);
		}

		m_obj_SkillBalloon.transform.Find("Root/Text_1").GetComponent<UILabel>().text = sd.strName;
		
		if(bNoUse)
			m_obj_SkillBalloon.transform.Find("Root/Text_2").GetComponent<UILabel>().text = MBText.randomitem_freepass_fail_txt;
		else
			m_obj_SkillBalloon.transform.Find("Root/Text_2").GetComponent<UILabel>().text = sd.strInfo;

		strBalloonRes = string.Format("{0}skill_cha1", MBResConst.IN_GAME_PREFAB_PATH);
		// The effect is placed at the chess man's local position under the chess man's parent,
		// then moved under the chess-man-over layer. Assigning transform.parent keeps the world
		// position, so it stays over the chess man.
		GameObject goBuildingSkill = MBUtil.LoadPrefabInitTransform(strBalloonRes, m_ChessMan.transform.parent.gameObject);
		goBuildingSkill.transform.localPosition = new Vector3(m_ChessMan.transform.localPosition.x, m_ChessMan.transform.localPosition.y, m_ChessMan.transform.localPosition.z);
		
		traAniRoot = goBuildingSkill.transform.Find("BG_Arrow");
		traAniRoot.GetComponent<UISprite>().spriteName = sd.strImg;
		
		// A level of 0 hides the level label instead of showing "0".
		if(nLevel != 0){
			traAniRoot.Find("level").GetComponent<UILabel>().text = nLevel.ToString();
		}else{
			traAniRoot.Find("level").gameObject.SetActive(false);
		}
		goBuildingSkill.transform.Find("TEXT1").GetComponent<UILabel>().text = sd.strName;
		goBuildingSkill.transform.Find("TEXT2").GetComponent<UILabel>().text = sd.strName;
		
		goBuildingSkill.transform.parent = MBGamePlayManager.Instance().m_SceneGame.m_objChessManOver.transform;

		// Event icon
		int nPercent = MBInGameUserData.Instance().GetEventValue(MB_EVENT_TYPE.MB_EVENT_BUILDINGSKILL);
		// When the building-skill event value is positive, a sale badge showing "x" plus the value
		// is attached to the effect; for example, 2 shows "x2".
		if(nPercent > 0)
		{
			GameObject eventIconObj = MBUtil.LoadPrefabOrigTransform(
																		string.Format("{0}sale8", MBResConst.UI_COMMON_PATH), goBuildingSkill);
			eventIconObj.transform.Find("text1").GetComponent<UILabel>().text = string.Format("x{0}", nPercent);
		}	
		

		// The lambda captures the local balloon, so each call destroys its own balloon even when
		// several overlap.
		MBGlobal.Instance().DelayFunc(5.0f, () => {
			if (m_obj_SkillBalloon != null)
				Destroy(m_obj_SkillBalloon);
		});
		
	}
	
	/// <summary>
	/// Shows a character or dice skill effect over a chess man: the given one, or the current one
	/// when none is passed. Nothing happens when nUserSkillType is -1 or the skill is unknown. The
	/// prefab is blue for two skill indices and red for all others. Only red effects get the rise,
	/// scale-in and timed destroy. Rent-type effects are kept alive on the chess man instead.
	/// </summary>
	public void SetUserSkillBalloonText(	int nSkillIndex, int nUserSkillType
	                                    , bool bRentSkill = false, int nSkillPer = 0, bool bFly = false, MBChessMan _chessman = null)
	{
		MBSoundManager.Instance().PlayOneShot("skill_subtitle");
		
		MBSkillData sd = MBSkillData.GetBuildingSkillByID(nSkillIndex);
		if(sd == null)
			return;

		MBChessMan targetChessman = null;
		if(_chessman == null)
			targetChessman = MBGamePlayManager.Instance().GetCurrentChessMan();
		else
			targetChessman = _chessman;
		
		if(nUserSkillType != -1)
		{
			string strBalloonRes = string.Empty;
			GameObject skillInfo = null;
			bool bRed = false;
			
			// The base position comes from the chess man looked up by order under the
			// chess-man-over layer, so the effect sits at that piece.
			Vector3 vPos = MBChessManManager.Instance().GetChessManByOrder(targetChessman.e_Order).transform.localPosition;
			
			if(nSkillIndex == 10015 || nSkillIndex == 10022)
				strBalloonRes = string.Format("{0}skill_Blue", MBResConst.IN_GAME_PREFAB_PATH);
			else
			{
				strBalloonRes = string.Format("{0}skill_Red", MBResConst.IN_GAME_PREFAB_PATH);
				bRed = true;
			}
			skillInfo = MBUtil.LoadPrefabOrigTransform(strBalloonRes, MBGamePlayManager.Instance().m_SceneGame.m_objChessManOver);
			skillInfo.transform.localPosition = new Vector3(vPos.x, vPos.y, 1f);

			UILabel labelPer = null;
			// Most skills show their percentage, for example 25 as "25%". For one index all
			// children are hidden instead, and only the branch below re-enables one.
			if(nSkillIndex != 10014)
			{
				labelPer = skillInfo.transform.Find("BG_Arrow").Find("TEXT2").GetComponent<UILabel>();
				labelPer.text = string.Format("{0}%", nSkillPer);
			}
			else
			{
				for(int i = 0; i < skillInfo.transform.childCount; i++)
				{
					skillInfo.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
			
			// skill_1 = 레드 코인 (25, 50, -25, -50%)
			if(nSkillIndex == 10015 || nSkillIndex == 10022)
			{
				// Each recognised index re-enables exactly one skill_N child. Two of them also
				// store the effect on the chess man as m_objRentUserSkill.
				skillInfo.transform.Find("skill_1").gameObject.SetActive(true);
			}
			// skill_2 = 받을 통행료 (+20, -20%)
			else if(nSkillIndex == 10006)
			{
				skillInfo.transform.Find("skill_2").gameObject.SetActive(true);
			}
			// skill_1 = 레드 코인 (25, 50%)
			else if(nSkillIndex == 10004)
			{
				skillInfo.transform.Find("skill_1").gameObject.SetActive(true);
				targetChessman.m_objRentUserSkill = skillInfo;
			}
			// skill_3 = 낼 통행료 (-50, -25%)
			else if(nSkillIndex == 10005)
			{
				skillInfo.transform.Find("skill_3").gameObject.SetActive(true);
				targetChessman.m_objRentUserSkill = skillInfo;
			}
			// skill_4 = 파산보호기금(획득 0원 + 리워드 30% 증가증가)
			else if(nSkillIndex == 10011)
			{
				// When flying, the base moves to (0, -413) before the +35 lift. For example, that
				// gives y -378, then +56 if the bank popup applies, and the red branch below adds
				// 310.
				if(bFly)	vPos = new Vector3(0,-413,0);

				skillInfo.transform.Find("skill_4").gameObject.SetActive(true);
				vPos.y += 35;
				
				//은행 파산보호기금 배팅 금액이 있고 은행 카드 위에서 스킬 사용될 경우 파산보호 팝업 위치에 따라 스킬 텍스트 이동
				if(MBPopupManager.Instance().m_dSalaryBonus > 0)
				{
					// The extra 56 is applied only when the salary bonus is positive and the bank
					// is owned by this player, or by a teammate in team play.
					bool bBankPopup = false;
					MBLand bankLand = MBLandManager.Instance().GetBank();

					if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
					{				
						if (MBUtil.IsSameTeam(targetChessman.e_Order, bankLand.e_Owner) == true)
							bBankPopup = true;
					}
					else
					{
						if(targetChessman.e_Order == bankLand.e_Owner)
						bBankPopup = true;
					}
					if(bBankPopup)vPos.y += 56;
				}
				skillInfo.transform.localPosition = new Vector3(vPos.x, vPos.y , 1f );
			}
			if(labelPer != null)
				labelPer.gameObject.SetActive(true);

			// Rent effects turn off auto-destruct and drop the last two curve entries, so the
			// animation's final stages do not run. The effect is stored on the chess man for later
			// removal, and the red timer below does not destroy it.
			if(bRentSkill)
			{
				skillInfo.transform.GetComponent<NcCurveAnimation>().m_bAutoDestruct = false;
				int nCnt = skillInfo.transform.GetComponent<NcCurveAnimation>().m_CurveInfoList.Count;
				skillInfo.transform.GetComponent<NcCurveAnimation>().m_CurveInfoList.RemoveAt(nCnt -1);
				nCnt = skillInfo.transform.GetComponent<NcCurveAnimation>().m_CurveInfoList.Count;
				skillInfo.transform.GetComponent<NcCurveAnimation>().m_CurveInfoList.RemoveAt(nCnt -1);

				skillInfo.SetActive(true);
				targetChessman.m_objRentUserSkill = skillInfo;
			}

			// Caps the first curve's value so position plus value stays within POPUP_MAXHEIGHT.
			// For example, y 100, max 300 and value 250 gives 350, so the value becomes 200.
			float fMaxHeight = MBConst.POPUP_MAXHEIGHT - skillInfo.transform.localPosition.y;
			if(skillInfo.transform.GetComponent<NcCurveAnimation>().m_CurveInfoList[0].m_fValueScale + skillInfo.transform.localPosition.y > MBConst.POPUP_MAXHEIGHT)
				skillInfo.transform.GetComponent<NcCurveAnimation>().m_CurveInfoList[0].m_fValueScale = fMaxHeight;
			
			// Red effects are lifted 310 above the base, start at 0.8 scale and tween to full size
			// in 0.5 seconds. They are destroyed after 1.4 seconds, or 1.0 for one index.
			if(bRed)
			{
				skillInfo.transform.localPosition = new Vector3(vPos.x, vPos.y+310f, 0);
				skillInfo.transform.localScale = Vector3.one * 0.8f;
				
				iTween.ScaleTo(skillInfo, iTween.Hash("scale", Vector3.one, "time", 0.5f));
				
				float destroyTime = 1.4f;
				if(nSkillIndex == 10011)
					destroyTime = 1.0f;

				MBGlobal.Instance().DelayFunc(destroyTime, ()=>
				{
					if(bRentSkill == false)
						Destroy(skillInfo);
				});
			}

			// 스킬이 랜덤으로 뽑히고 처음 사용시 튜토리얼이면 있는 아이콘.
			if(null != MBGamePlayManager.Instance().m_objTutorialManager && 
				MBGamePlayManager.Instance().m_objTutorialManager.CheckEventTutorialEnd(EVENT_TUTORIAL_TYPE.DICE_SKILL) == false &&
				m_obj_LastDiceBalloon == null)
			{
				// During the unfinished dice-skill tutorial, the first such effect is remembered
				// so the pause and resume helpers can control it.
				m_obj_LastDiceBalloon = skillInfo;
			}
			
			// Event icon
			int nPercent = MBInGameUserData.Instance().GetEventValue(MB_EVENT_TYPE.MB_EVENT_CHARANDDICESKILL);
			if(nPercent > 0)
			{
				GameObject eventIconObj = MBUtil.LoadPrefabOrigTransform(
																			string.Format("{0}sale9", MBResConst.UI_COMMON_PATH), skillInfo);
				eventIconObj.transform.Find("text1").GetComponent<UILabel>().text = string.Format("x{0}", nPercent);
			}	

			//캐릭터 & 주사위 스킬 발동시 게임유저UI에 크기 변경시키기 위해서 들고 있음.
			if(skillInfo != null)
                MBGameUserInfoManager.Instance().m_objUserSkill = skillInfo;
		}
	}

	/// <summary>
	/// Spawns the combo badge at the current chess man's board position. This method does not
	/// remove it.
	/// </summary>
	public void SetUserComboBalloon()
	{
		MBChessMan targetChessman = MBGamePlayManager.Instance().GetCurrentChessMan();
		
		string strBalloonRes = string.Format("{0}Combo_x2", MBResConst.IN_GAME_PREFAB_PATH);
		GameObject skillInfo = MBUtil.LoadPrefabOrigTransform(strBalloonRes, MBGamePlayManager.Instance().m_SceneGame.m_objChessManOver);
		
		Vector3 vPos = MBChessManManager.Instance().GetChessManByOrder(targetChessman.e_Order).transform.localPosition;		
		skillInfo.transform.localPosition = new Vector3(vPos.x, vPos.y, 1f);
		
		skillInfo.SetActive(true);

	}

	/// <summary>
	/// Spawns the character-bonus effect over this panel's chess man, with the bonus text in the
	/// first two labels and the other two cleared. It is tracked for the tutorial while the
	/// character-bonus tutorial is unfinished and no dice balloon is recorded.
	/// </summary>
	public void ShowCharacterBonusBalloon()
	{
		string strBalloonRes = string.Format("{0}skill_cha4", MBResConst.IN_GAME_PREFAB_PATH);
		GameObject goBuildingSkill = MBUtil.LoadPrefabInitTransform(strBalloonRes, m_ChessMan.transform.parent.gameObject);
		goBuildingSkill.transform.localPosition = new Vector3(m_ChessMan.transform.localPosition.x, m_ChessMan.transform.localPosition.y, m_ChessMan.transform.localPosition.z);
		
		goBuildingSkill.transform.Find("TEXT1").GetComponent<UILabel>().text = MBText.ingame_character_bonus;
		goBuildingSkill.transform.Find("TEXT2").GetComponent<UILabel>().text = MBText.ingame_character_bonus;
		goBuildingSkill.transform.Find("TEXT3").GetComponent<UILabel>().text = string.Empty;
		goBuildingSkill.transform.Find("TEXT4").GetComponent<UILabel>().text = string.Empty;

		// 캐릭터 보너스 튜토리얼이면 있는 아이콘.
		if(null != MBGamePlayManager.Instance().m_objTutorialManager && 
			MBGamePlayManager.Instance().m_objTutorialManager.CheckEventTutorialEnd(EVENT_TUTORIAL_TYPE.CHARACTER_BONUS) == false &&
			m_obj_LastDiceBalloon == null)
		{
			// Uses the same tracking field as the dice-skill tutorial, so only one of them is held
			// at a time.
			m_obj_LastDiceBalloon = goBuildingSkill;
		}
		
		// Event icon
		int nPercent = MBInGameUserData.Instance().GetEventValue(MB_EVENT_TYPE.MB_EVENT_CHARATERBONUS);
		if(nPercent > 0)
		{
			GameObject eventIconObj = MBUtil.LoadPrefabOrigTransform(
																		string.Format("{0}sale6", MBResConst.UI_COMMON_PATH), goBuildingSkill);
			eventIconObj.transform.Find("text1").GetComponent<UILabel>().text = string.Format("x{0}", nPercent);
		}	
	}

	//우선순위 변경. 1001, 1003, 1005, 1007은 우선순위가 없다.
	public void SetSkillReserve(int nSkillIndex, bool bOn)
	{
		// m_listSkillIndex runs parallel to m_skillSprite: entry i is drawn into slot i by
		// UpdateSkillIcon. Adding an index that is already listed, or one with no building-skill
		// data, changes nothing.
		if(bOn && m_listSkillIndex.Contains(nSkillIndex))
			return;

		MBSkillData sd = MBSkillData.GetBuildingSkillByID(nSkillIndex);
		if(sd == null)
			return;

		if(bOn)
		{
			m_listSkillIndex.Add(nSkillIndex);
			UpdateSkillIcon();
		}
		else
		{
			// On removal, the vanish effect is spawned on the slot that showed the skill. The list
			// entry is removed at once, but the icons are redrawn one second later. For example,
			// with [3, 105, 7], removing 105 puts the effect on slot 1, and after a second slot 1
			// shows 7's image and slot 2 is hidden.
			int nIndex = m_listSkillIndex.FindIndex(obj => {return obj == nSkillIndex;});
			if(nIndex != -1 && nIndex < m_skillSprite.Count)
			{
				MBUtil.LoadPrefabOrigTransform(MBResConst.SKILL_OBJ_PATH + "BuildingSkill_S", m_skillSprite[nIndex].gameObject, false);
			}
			m_listSkillIndex.Remove(nSkillIndex);
			MBGlobal.Instance().DelayFunc(1.0f, UpdateSkillIcon);
		}

	}

	/// <summary>
	/// Adds or removes a random-item skill icon; it defaults to index 101. Adding an index that is
	/// already listed does nothing.
	/// </summary>
	public void SetStartRandomItem(bool bOn, int nSkillIdx = 101)
	{
		int nSkillIndex = nSkillIdx;
		if(bOn && m_listSkillIndex.Contains(nSkillIndex))
			return;

		if(bOn)
		{
			//skillid 101은 예외
			if(nSkillIdx > 100 && nSkillIdx != (int)MB_SKILL_GOLDKEY.EXCHANGE 
				&& nSkillIdx != (int)MB_SKILL_GOLDKEY.ALLRETURN
				&& nSkillIdx != (int)MB_SKILL_GOLDKEY.PLAZAFREE)
			{
				// Adding an index above 100 other than EXCHANGE, ALLRETURN or PLAZAFREE first
				// drops every listed index of that kind and clears its flag in the chess man's
				// gold-key dictionary. This leaves at most one such item.
				List<int> deleteIndexList = new List<int>();
				// Indices are collected from the end, so removing them in collected order deletes
				// higher positions first and the lower ones stay valid. For example, [3, 120, 7,
				// 130] collects [3, 1], removes 130 and then 120, and leaves [3, 7].
				for(int i = m_listSkillIndex.Count-1; i >= 0; i--)
				{
					if(m_listSkillIndex[i] > 100
						&& m_listSkillIndex[i] != (int)MB_SKILL_GOLDKEY.EXCHANGE 
						&& m_listSkillIndex[i] != (int)MB_SKILL_GOLDKEY.ALLRETURN
						&& m_listSkillIndex[i] != (int)MB_SKILL_GOLDKEY.PLAZAFREE)
					{
						deleteIndexList.Add(i);
					}
				}
				//2에서 1까지 순회하며 버린다.
				for(int i = 0; i < deleteIndexList.Count; i++)
				{
					m_ChessMan.m_dIcGoldKeySkill[(MB_SKILL_GOLDKEY)m_listSkillIndex[deleteIndexList[i]]] = false;
					m_listSkillIndex.RemoveAt(deleteIndexList[i]);
				}
			}
			
			m_listSkillIndex.Add(nSkillIndex);
			UpdateSkillIcon();
		}
		else
		{
			// Removal works as in SetSkillReserve: vanish effect on the old slot now, icon redraw
			// one second later.
			int nIndex = m_listSkillIndex.FindIndex(obj => {return obj == nSkillIndex;});
			if(nIndex != -1 && nIndex < m_skillSprite.Count)
			{
				MBUtil.LoadPrefabOrigTransform(MBResConst.SKILL_OBJ_PATH + "BuildingSkill_S", m_skillSprite[nIndex].gameObject, false);
			}
			m_listSkillIndex.Remove(nSkillIndex);
			MBGlobal.Instance().DelayFunc(1.0f, UpdateSkillIcon);
		}

	}

	/// <summary>
	/// Maps display order to a corner: ORDER_0 LeftTop, ORDER_1 RightBottom, ORDER_2 RightTop,
	/// ORDER_3 LeftBottom. Any other order falls back to LeftTop.
	/// </summary>
	public BalloonPos GetPos(MBChessMan chessman)
	{
		BalloonPos pos = BalloonPos.LeftTop;
		switch (chessman.e_UserInfoOrder)
		{
			case MB_CHESSMAN_USERINFO.ORDER_0: pos = BalloonPos.LeftTop; break;
			case MB_CHESSMAN_USERINFO.ORDER_1: pos = BalloonPos.RightBottom; break;
			case MB_CHESSMAN_USERINFO.ORDER_2: pos = BalloonPos.RightTop; break;
			case MB_CHESSMAN_USERINFO.ORDER_3: pos = BalloonPos.LeftBottom; break;
		}
		return pos;
	}

    /// <summary>
    /// Lets the random-item script clean up its object; nothing happens before SetRandomItem has
    /// found the script.
    /// </summary>
    public void DestroyRandomItem()
    {
        if(skillScript != null)
        {
            skillScript.DestroyObj();
        }
    }
	
	/// <summary>
	/// One random-item popup per panel, loaded the first time and reused after that; its script is
	/// cached with it.
	/// </summary>
	private GameObject objRandomItem = null;
	private FMRandomSkill skillScript = null;
	/// <summary>
	/// Shows the random-item popup in this panel's corner. It returns early when the corner has no
	/// UI root.
	/// </summary>
	public void SetRandomItem(int nSkillIdx)
	{
		Debug.LogError("SetRandomItem");
		BalloonPos pos = GetPos(m_ChessMan);
		GameObject uiRoot = null;
		switch (pos)
		{
			case BalloonPos.LeftTop: uiRoot = MBGamePlayManager.Instance().m_SceneGame.m_objUiLeftTop; break;
			case BalloonPos.LeftBottom: uiRoot = MBGamePlayManager.Instance().m_SceneGame.m_objUiLeftBottom; break;
			case BalloonPos.RightTop: uiRoot = MBGamePlayManager.Instance().m_SceneGame.m_objUiRightTop; break;
			case BalloonPos.RightBottom: uiRoot = MBGamePlayManager.Instance().m_SceneGame.m_objUiRightBottom; break;
		}
		if(uiRoot == null)
			return;

		if(objRandomItem == null)
		{
			objRandomItem = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Skill_RandomItem", uiRoot);
		}
		else
		{
			// Turning an existing popup off and on again runs its OnDisable and OnEnable,
			// restarting it instead of creating a second copy.
			objRandomItem.SetActive(false);
			objRandomItem.SetActive(true);
		}
		if(objRandomItem != null)
		{
			if(skillScript == null)
			{
				skillScript = objRandomItem.GetComponent<FMRandomSkill>();
			}
			if(skillScript != null)
			{
				skillScript.SetItemImg(nSkillIdx, m_ChessMan);
			}
			
			Vector3 vPos = Vector3.one;
			
			// Corner offsets; for example, RightBottom puts the popup at (430, -330). The layer
			// matches the skill balloons.
			switch (pos)
			{
				case BalloonPos.LeftTop: vPos = new Vector3(-380f, 330, 1f);break;
				case BalloonPos.LeftBottom: vPos = new Vector3(-380f, -330, 1f);break;
				case BalloonPos.RightTop: vPos = new Vector3(430, 330, 1f);break;
				case BalloonPos.RightBottom: vPos = new Vector3(430, -330, 1f);break;
			}

			objRandomItem.transform.localPosition = vPos;
			MBUtil.SetLayerIncludeChild(objRandomItem, 17);
		}
	}

	/// <summary>
	/// Same add and remove flow as SetSkillReserve, without the skill-data check, for the
	/// prison-exit icon.
	/// </summary>
	public void SetPrisonExitReserve(bool bOn, int nSkillIdx = 101)
	{
		int nSkillIndex = nSkillIdx;
		if(bOn && m_listSkillIndex.Contains(nSkillIndex))
			return;

		if(bOn)
		{
			m_listSkillIndex.Add(nSkillIndex);
			UpdateSkillIcon();
		}
		else
		{
			int nIndex = m_listSkillIndex.FindIndex(obj => {return obj == nSkillIndex;});
			if(nIndex != -1 && nIndex < m_skillSprite.Count)
			{
				MBUtil.LoadPrefabOrigTransform(MBResConst.SKILL_OBJ_PATH + "BuildingSkill_S", m_skillSprite[nIndex].gameObject, false);
			}
			m_listSkillIndex.Remove(nSkillIndex);
			MBGlobal.Instance().DelayFunc(1.0f, UpdateSkillIcon);
		}
	}

	/// <summary>
	/// Draws m_listSkillIndex into the icon slots in order and hides slots beyond the list length.
	/// If the list holds more entries than there are slots, the extra entries are not drawn.
	/// </summary>
	private void UpdateSkillIcon()
	{
		if(m_skillSprite == null)
			return;

		for(int i=0; i<m_skillSprite.Count; i++)
		{
			if(m_listSkillIndex != null && m_listSkillIndex.Count > i)
			{
				// 스킬 카드 이미지 추가 수정 스킬 이미치 네임 스킬 인덱스 +
				if(m_listSkillIndex[i] > 100)
				{
					// 상해보험 스킬 예외처리. (이미지가 없음)
					if(m_listSkillIndex[i] == 105)
					{
						// Index 105 borrows the 104 sprite; the other indices above 100 use
						// "skill_" plus the index, for example "skill_120".
						m_skillSprite[i].spriteName = "skill_104";
					}
					else
					{
						m_skillSprite[i].spriteName = "skill_" + m_listSkillIndex[i].ToString();
					}
				}
				else
				{
					// Indices 3, 5, 7 and 9 are looked up as 1003, 1005, 1007 and 1009. Other
					// indices up to 100 are looked up as they are. The building skill's image name
					// plus "_1" is the sprite, for example 3 maps to the 1003 image.
					int nSkillID = m_listSkillIndex[i];
					switch(m_listSkillIndex[i])
					{
						case 3:
							nSkillID = 1003;
							break;
						case 5:
							nSkillID = 1005;
							break;
						case 7:
							nSkillID = 1007;
							break;
						case 9:
							nSkillID = 1009;
							break;
					}
					MBSkillData sd = MBSkillData.GetBuildingSkillByID(nSkillID);
					string strTempImgName = string.Format("{0}_1", sd.strImg);
					m_skillSprite[i].spriteName = strTempImgName;
				}
				// 스킬 카드 이미지 추가 수정 스킬 이미치 네임 스킬 인덱스 -
				m_skillSprite[i].gameObject.SetActive(true);
			}
			else
			{
				m_skillSprite[i].gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// When false, the next TimeOver reports auto-play regardless of whose turn it is and then sets
	/// this back to true, so the override lasts for one timeout.
	/// </summary>
	bool bUseMyTurn = true;
	public void setUseMyTurn(bool _bUseMyTurn)
	{
		bUseMyTurn = _bUseMyTurn;
	}
	/// <summary>
	/// Runs when the gauge empties. With the default setting it acts only on the local player's
	/// turn. In the DICE state it does nothing while the dice button is held. If the button was
	/// never pressed, it also sends the auto-play status before the timeout echo. In other states
	/// it sends both.
	/// </summary>
	private void TimeOver()
	{
		if(bUseMyTurn)
		{
			if(MBGamePlayManager.Instance().IsMyTurn())
			{
				Debug.Log(string.Format("### TimeOver, GameState:{0}", MBGamePlayManager.Instance().e_GameState.ToString()));
				if(MBGamePlayManager.Instance().e_GameState == MB_GAME_STATE.DICE)
				{
					// '주사위' 키누르기 타임오버면 자동턴상태로 강제이행.
					if(!MBGamePlayManager.Instance().obj_GameDiceButton.m_bPressing)
					{
						// '주사위' 키를 누르고 기다려도 자동턴 체킹이후 키버튼 타임아웃.(이러면 라운드 패키지에 문제생김)
						if (MBGamePlayManager.Instance().obj_GameDiceButton.IsPressed == false)
						{
							// The auto-play status is skipped after a press and release, so only
							// the timeout echo goes out in that case.
							MBNetworkTCP.SendOnlineAutoPlayStatus(true);
						}
						
						MBAutoPlay.Instance().SendEchoTimeOverSelect();
					}
				}
				else
				{
					// 다른 게임 상태에서도 타임아웃모드 들어갈수 있고..@@
					MBNetworkTCP.SendOnlineAutoPlayStatus(true);
					MBAutoPlay.Instance().SendEchoTimeOverSelect();
				}
			}
		}
		else
		{
			MBNetworkTCP.SendOnlineAutoPlayStatus(true);
			MBAutoPlay.Instance().SendEchoTimeOverSelect();
			setUseMyTurn(true);
		}
	}

	/// <summary>
	/// Set by SetTurnGaugeStart and read by Update; while true, the gauge counts down each frame.
	/// </summary>
	private bool bTurnGaugeStart = false;
	/// <summary>
	/// Starts or stops the turn countdown. In speed or competition mode, the DICE gauge is forced
	/// to 10 seconds and the SPEED gauge to 8; other types keep DurationTime. On the local turn the
	/// duration is sent to the server as a byte, which drops the fractional part (20.7 becomes 20).
	/// Only the local player's panel plays the five-second warning.
	/// </summary>
	public void SetTurnGaugeStart(bool bStart, float DurationTime=20, FM_GAUGE_TYPE eType = FM_GAUGE_TYPE.Null)
	{
		if(bStart == true)
		{
			if (MBGlobal.Instance().IsSpeed || MBGlobal.Instance().IsCompetition)
			{
				switch(eType)
				{
				case FM_GAUGE_TYPE.DICE:
					DurationTime = 10f;
					break;
				case FM_GAUGE_TYPE.SPEED:
					DurationTime = 8f;
					break;
				}
			}

			if(MBGamePlayManager.Instance().IsMyTurn() == true)
			{
				MBNetworkTCP.SendTimeGaugeTime((byte)DurationTime);
			}

			if(m_ChessMan != null)
			{
				if(MBChessManManager.Instance().e_LocalUserOrder == m_ChessMan.e_Order)
				{
					StartTurnTimeOutWarningSound(DurationTime);
				}
			}

			// Elapsed time restarts at zero and both stored times are set to the duration, so
			// Update's ratio starts at 1.
			bTurnGaugeStart = true;
			fTime = 0;
			fTurnGaugeCurTime = DurationTime;
			fTurnGaugeDurationTime = DurationTime;
			if(turnGaugeBGSprite != null)
				turnGaugeBGSprite.gameObject.SetActive(true);
		}
		else
		{
			if(turnGaugeBGSprite != null)
				turnGaugeBGSprite.gameObject.SetActive(false);
			
			bTurnGaugeStart = false;
			if(m_ChessMan != null)
			{
				if(MBChessManManager.Instance().e_LocalUserOrder == m_ChessMan.e_Order)
				{
					StopTurnTimeOutWarningSound();
				}
			}
		}
	}

	/// <summary>
	/// Sends a duration to the server without starting the local gauge; the default is 40, sent as
	/// a byte.
	/// </summary>
	public void SetTurnTimeSvr(float DurationTime=40)
	{
		MBNetworkTCP.SendTimeGaugeTime((byte)DurationTime);
	}

	/// <summary>
	/// Stops any running warning first, so two coroutines never overlap. The coroutine is started
	/// by name, which lets StopCoroutine with the same name stop it.
	/// </summary>
	private void StartTurnTimeOutWarningSound(float fTimeOutBuffer)
	{
		StopTurnTimeOutWarningSound();
		m_fTimeOutBuffer = fTimeOutBuffer;
		StartCoroutine("co_TurnTimeOutWarningSound");
	}
	
	/// <summary>
	/// Duration handed to the coroutine, because starting a coroutine by name here passes no
	/// argument.
	/// </summary>
	private float m_fTimeOutBuffer = 0;
	
	/// <summary>
	/// Turns off the side light as well as stopping the coroutine, so a warning cut off midway does
	/// not leave the light on.
	/// </summary>
	private void StopTurnTimeOutWarningSound()
	{
		Scene013Game sceneGame = MBGamePlayManager.Instance().m_SceneGame;
		if(sceneGame != null)
		{
			sceneGame.m_objSideLight.SetActive(false);
		}
		StopCoroutine("co_TurnTimeOutWarningSound");
	}
	
	/// <summary>
	/// Waits until five seconds remain, then lights the side light and beeps five times one second
	/// apart. For example, with 20 seconds it beeps at 15, 16, 17, 18 and 19, then turns the light
	/// off at 20. A duration under five seconds gives a negative wait, so the beeps start at once.
	/// </summary>
	private IEnumerator co_TurnTimeOutWarningSound()
	{
		yield return new WaitForSeconds(m_fTimeOutBuffer-5f);
		
		Scene013Game sceneGame = MBGamePlayManager.Instance().m_SceneGame;
		if(sceneGame != null)
		{
			sceneGame.m_objSideLight.SetActive(true);
		}
		MBSoundManager.Instance().PlayOneShot("dice_timeout");
		yield return new WaitForSeconds(1f);
		MBSoundManager.Instance().PlayOneShot("dice_timeout");
		yield return new WaitForSeconds(1f);
		MBSoundManager.Instance().PlayOneShot("dice_timeout");
		yield return new WaitForSeconds(1f);
		MBSoundManager.Instance().PlayOneShot("dice_timeout");
		yield return new WaitForSeconds(1f);
		MBSoundManager.Instance().PlayOneShot("dice_timeout");
		yield return new WaitForSeconds(1f);
		
		if(sceneGame != null)
		{
			sceneGame.m_objSideLight.SetActive(false);
		}
	}
	
	/// <summary>
	/// Both start at 20 and are overwritten by each SetTurnGaugeStart(true).
	/// </summary>
	private float fTurnGaugeDurationTime = 20;
	private float fTurnGaugeCurTime = 20;

	private float fTime = 0;
	/// <summary>
	/// Does nothing until InitUserInfo binds a chess man.
	/// </summary>
	private void Update()
	{
		if (m_ChessMan == null)
			return;

		// Money is refreshed every frame so the bankruptcy check below sees current values.
		m_ChessMan.UpdateUserMoney(); // 파산 체크 중 이미지 표시
		
		// The bankruptcy overlay is only turned on here; nothing in Update hides it again.
		if (m_ChessMan.IsBankrupt && !obj_Bankrupt.activeSelf)
		{
			obj_Bankrupt.SetActive(true);
		}

		if(bTurnGaugeStart == true)
		{
			fTime += Time.deltaTime;

			// Remaining fraction of the countdown. For example, a 10-second gauge 2.5 seconds in
			// gives (10 - 2.5) / 10 = 0.75, the x scale of the gauge bar.
			float fValue = (fTurnGaugeCurTime - fTime) / fTurnGaugeDurationTime;
			// When time runs out, the gauge stops before TimeOver is called, so the timeout is
			// reported once. The bar is then drawn at zero width.
			if(fValue < 0)
			{
				fValue = 0;
				SetTurnGaugeStart(false);

				TimeOver();
			}

			turnGaugeSprite.transform.localScale = new Vector3(fValue, 1f, 1f);
		}
	}

	//-------------------------------------------------------------------
	// 유저 정보 보기
	public void ShowUserinfo()
	{
		// Opens the player info popup on a panel tap. It is blocked during both tutorials and
		// while the ladder game popup is open.
		if(MBTutorialManager.Instance().IsIngameTutorial || MBTutorialManager.Instance().IsPraticeTutorial)
			return;

		MBInGamePopupUi gameLadderUi = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.LADDER_GAME);
		if(gameLadderUi != null && gameLadderUi.gameObject.activeInHierarchy == true)
			return;

		MBSoundManager.Instance().PlayOneShot("touch");

		// An observer panel shows the local user's own character, dice and buffs from MBUserInfo.
		if(m_ChessMan.e_UserType == MB_USER_TYPE.OBSERVER)
			MBPopupManager.Instance().AddPopup_UserInfo(m_ChessMan.e_Order, MBUserInfo.Instance.usingCharacter, MBUserInfo.Instance.usingDice, MBUserInfo.Instance.m_listBuffCount);
		else{
			// Without cached character or dice data, it asks the server for this player's info
			// instead of opening the popup.
			if (m_usingCharacter == null || m_usingDiceData == null)
			{
				MBNetworkTCP.SendUserInfo(m_ChessMan.e_Order);
			}else
				MBPopupManager.Instance().AddPopup_UserInfo(m_ChessMan.e_Order, m_usingCharacter, m_usingDiceData, m_listBuffCount);

		}
	}

	//-------------------------------------------------------------------
	private void BtnRunAction(GameObject go)
	{
		// Click handler registered in Enable. It ignores taps during tutorials, order selection,
		// the roulette, on an inactive panel, or while another panel selection is in progress.
		if(MBTutorialManager.Instance().IsIngameTutorial)
			return;
		if(MBTutorialManager.Instance().IsPraticeTutorial)
			return;
	
		if(MBGamePlayManager.Instance().m_objGameOrderSelect != null)
			return;
		
		if(MBGamePlayManager.Instance().m_SceneGame.m_objRoulette.gameObject.activeSelf)
			return;
		
		if(gameObject.activeSelf == false)
			return;
		
		if(MBGameUserInfoManager.Instance().IsUserInfoSelecting == false)
		{
			// In the GOLDKEY state, tapping an eligible player sends a gold-key invite from the
			// current player to this one and clears eligibility on all pieces. Otherwise the tap
			// opens the info popup.
			if (MBGamePlayManager.Instance().e_GameState == MB_GAME_STATE.GOLDKEY &&
			    m_ChessMan.bGoldKeyPossible)
			{
				MB_CHESSMAN sendOrder = MBGamePlayManager.Instance().GetCurrentChessMan().e_Order;
				MB_CHESSMAN recvOrder = m_ChessMan.e_Order;
				MBNetworkTCP.Send_RoomEcho_GoldKeyInviteSelect(sendOrder, recvOrder);
				
				MBChessManManager.Instance().GoldKeyPossibleInit();
			}
			else
			{
				ShowUserinfo();
			}
		}
	}
	
	//-------------------------------------
	public static void Release(MBGameUserInfo obj_Info)
	{
		// Destroys the cached children and then the whole panel, nulling each field on the way.
		// Destroy on the two frame sprites removes only those UISprite components, not their
		// objects.
		if(obj_Info == null)
			return;
		
		if(obj_Info.obj_Photo!=null){	Destroy(obj_Info.obj_Photo);			obj_Info.obj_Photo = null;		}
		if(obj_Info.spr_CharBack1!=null){	Destroy(obj_Info.spr_CharBack1);			obj_Info.spr_CharBack1 = null;		}
		if(obj_Info.spr_CharBack2!=null){	Destroy(obj_Info.spr_CharBack2);			obj_Info.spr_CharBack2 = null;		}
		if(obj_Info.obj_MoneyAll!=null){	Destroy(obj_Info.obj_MoneyAll);			obj_Info.obj_MoneyAll = null;		}
		if(obj_Info.obj_MoneyPossess!=null){	Destroy(obj_Info.obj_MoneyPossess);			obj_Info.obj_MoneyPossess = null;		}
		if(obj_Info.obj_Name!=null){	Destroy(obj_Info.obj_Name);			obj_Info.obj_Name = null;		}
		if(obj_Info.obj_Rank!=null){	Destroy(obj_Info.obj_Rank);			obj_Info.obj_Rank = null;		}
		if(obj_Info.obj_Team!=null){	Destroy(obj_Info.obj_Team);			obj_Info.obj_Team = null;		}
		
		Destroy(obj_Info.gameObject);
	}
	
	//-------------------------------------
	// 색 입히기
	private void SetUIColor(int userInfoIndex)
	{
		// Builds sprite names from the user's color name. For example, red gives "user_bg_red",
		// "user_rank_red", "cha_frame1_red", "cha_frame2_red" and "user_gauge_red". Text, outline
		// and background colors come from MBUtil lookups by index.
		string userColorName = MBUtil.GetUserColorName(userInfoIndex);

		m_UISprite.spriteName = string.Format("user_bg_{0}", userColorName);
		MBNGUIUtil.SetTextAndOutLineColor(obj_Rank, MBUtil.GetUserInfoRankTextColor(userInfoIndex), MBUtil.GetUserInfoRankTextOutlineColor(userInfoIndex));
		MBNGUIUtil.SetTextAndOutLineColor(obj_RankText, MBUtil.GetUserInfoRankTextColor(userInfoIndex), MBUtil.GetUserInfoRankTextOutlineColor(userInfoIndex));
		rankBG.spriteName = string.Format("user_rank_{0}", userColorName);
		nameBG.color = MBUtil.GetRankBgColorByIdx(userInfoIndex);

		MBNGUIUtil.SetOutlineColor(obj_Name, MBUtil.GetUserNameTextColor(userInfoIndex));
		MBNGUIUtil.SetTextColor(obj_MoneyAll, MBUtil.GetUserMoneyTextColor(userInfoIndex));//유저정보 현금 글자색상바꿔줌
		spr_bg.color = GetUserBGColor(userInfoIndex);
		spr_CharBack1.spriteName= string.Format("cha_frame1_{0}", userColorName);
		spr_CharBack2.spriteName = string.Format("cha_frame2_{0}", userColorName);
		turnGaugeBGSprite.spriteName = string.Format("user_gauge_{0}", userColorName);
		MBNGUIUtil.SetMultiOutlineColor(obj_CharGradeText, MBUtil.GetCharGradeColor(userInfoIndex));
	}

	/// <summary>
	/// Team-play version of SetUIColor, keyed by the team's color name and team color lookups
	/// instead of the user index.
	/// </summary>
	private void SetUITeamColor(MB_TEAM eTeam)
	{
		string userColorName = MBUtil.GetUserTeamColorName(eTeam);
		
		m_UISprite.spriteName = string.Format("user_bg_{0}", userColorName);
		MBNGUIUtil.SetTextAndOutLineColor(obj_Rank, MBUtil.GetUserInfoRankTextTeamColor(eTeam), MBUtil.GetUserInfoRankTextOutlineTeamColor(eTeam));
		MBNGUIUtil.SetTextAndOutLineColor(obj_RankText, MBUtil.GetUserInfoRankTextTeamColor(eTeam), MBUtil.GetUserInfoRankTextOutlineTeamColor(eTeam));
		rankBG.spriteName = string.Format("user_rank_{0}", userColorName);
		nameBG.color = MBUtil.GetRankBgTeamColorByIdx(eTeam);
		
		MBNGUIUtil.SetOutlineColor(obj_Name, MBUtil.GetUserNameTextTeamColor(eTeam));
		
		//유저정보 현금 글자색상바꿔줌
		MBNGUIUtil.SetTextColor(obj_MoneyAll, MBUtil.GetUserMoneyTextTeamColor(eTeam));	
		
		spr_bg.color = GetUserTeamBGColor(eTeam);
		spr_CharBack1.spriteName= string.Format("cha_frame1_{0}", userColorName);
		spr_CharBack2.spriteName = string.Format("cha_frame2_{0}", userColorName);
		turnGaugeBGSprite.spriteName = string.Format("user_gauge_{0}", userColorName);

		MBNGUIUtil.SetMultiOutlineColor(obj_CharGradeText, MBUtil.GetCharGradeTeamColor(eTeam));
	}
	
	/// <summary>
	/// Card background color per team; any team outside the four cases gets the same color as
	/// TEAM_A_1.
	/// </summary>
	private Color32 GetUserTeamBGColor(MB_TEAM eTeam)
	{
		switch(eTeam)
		{
		case MB_TEAM.TEAM_A_1:
			return new Color32(0x9F, 0x28, 0x18, 255); // 9F2818
		case MB_TEAM.TEAM_A_2:
			return new Color32(0xD7, 0x41, 0x77, 255); // D74177
		case MB_TEAM.TEAM_B_1:
			return new Color32(0x2D, 0x51, 0x89, 255); // 2D5189
		case MB_TEAM.TEAM_B_2:
			return new Color32(0x1C, 0x78, 0x91, 255); // 1C7891
		default:
			return new Color32(0x9F, 0x28, 0x18, 255); // 9F2818
		}
	}

	/// <summary>
	/// 유저의 고유 대표 색상을 받아옵니다.
	/// </summary>
	/// <param name="userInfoIndex"></param>
	/// <returns></returns>
	private Color32 GetUserBGColor(int userInfoIndex)
	{
		// Color comes from the wait position derived from the index. Positions 1 to 5 have their
		// own colors, and 0 or any other value gets the default.
		int waitPos = MBUtil.GetWaitPosition(userInfoIndex);
		if(waitPos >= 0)
		{
			switch(waitPos)
			{
			case 1: 
				return new Color32(0x2D, 0x51, 0x89, 255); // 2D5189
			case 2: 
				return new Color32(0x8A, 0x4D, 0x25, 255); // 8A4D25
			case 3: 
				return new Color32(0x84, 0x1D, 0x9D, 255); // 841D9D
			case 4: 
				return new Color32(0xD7, 0x41, 0x77, 255); // D74177
			case 5: 
				return new Color32(0x1C, 0x78, 0x91, 255); // 1C7891
			default:
				return new Color32(0x9F, 0x28, 0x18, 255); // 9F2818
			}
		}
		else
		{
			// A negative wait position returns the default RGB with alpha 1 out of 255, so the
			// card background is almost invisible.
			return new Color32(0x9F, 0x28, 0x18, 1); // 9F2818 debug용
		}
	}

	//-------------------------------------
	// 프로필 등록
	public void InitUserInfo(MBChessMan obj_SrcChessMan)
	{
		// Binds the chess man first, because Enable and everything after it read m_ChessMan. On a
		// re-game start Enable is skipped and the children cached by the earlier run are reused.
		m_ChessMan = obj_SrcChessMan;
        if (MBGlobal.Instance().ReGameStart == false)
        {
            Enable(obj_SrcChessMan.e_UserInfoOrder, obj_SrcChessMan);
        }

		// SetMoneyTotal, SetMoneyPossess and SetName write into the labels cached by Enable, or
		// into the competition ones after SetComUserInfo.
		SetMoneyTotal(obj_SrcChessMan.GetMoneyTotal());
		SetMoneyPossess(obj_SrcChessMan.GetMoneyCash());
		SetName(obj_SrcChessMan.str_Name);
		SetUrlImg (obj_SrcChessMan.m_strUserPicURL);

		// The starting rank is the order plus one, so ORDER_0 starts at rank 1, which also turns
		// on the first-place highlight.
		obj_SrcChessMan.SetMyRank(obj_SrcChessMan.e_Order);
		SetRank((int)obj_SrcChessMan.e_Order+1);

		// The tutorial always shows level 1. Otherwise the level shown is CharLevel minus one, and
		// "Lv.MAX" when that equals m_nMaxLeve. For example, CharLevel 5 shows "Lv.4".
		if(MBTutorialManager.Instance().IsIngameTutorial)
		{
			SetLevel(1, false);
		}
		else
		{
			int nLevel = obj_SrcChessMan.CharLevel - 1;
			if(nLevel == obj_SrcChessMan.m_nMaxLeve)
				SetLevel(nLevel, true);
			else
				SetLevel(nLevel, false);
		}

		// Grade text, home nation flag and ally flags are filled from the chess man's character
		// data.
		string strGrade = MBUtil.GetCharacterGradeText(obj_SrcChessMan.CharGrade);
		SetGrade(strGrade);

		SetNation(MBNationData.GetNationSpriteName((MB_NATION)obj_SrcChessMan.m_nNation));
		SetAllyNation(obj_SrcChessMan);
		
		if(obj_Photo!=null)	obj_Photo.GetComponent<UISprite>().spriteName = obj_SrcChessMan.CharacterData.m_strThumbFile;
		
		// Team emblem and colors are set here and again by UpdateColor below, which repeats the
		// same team or index logic.
		if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
		{
			//팀 문장 크기
			if ((int)m_eImgType == (int)FM_PicChangeType.Pic)
				obj_Team.SetActive(false);
			else
			{
				obj_Team.SetActive(true);
			}

			for (int i = 0; i < obj_Team.transform.childCount; i++)
			{
				obj_Team.transform.GetChild(i).gameObject.SetActive(false);
			}

			m_colorUser = MBUtil.GetLadderGameUserUIColor(m_ChessMan.e_Team);
			SetUITeamColor(m_ChessMan.e_Team);
			switch(m_ChessMan.e_Team)
			{
			case MB_TEAM.TEAM_A_1:
			case MB_TEAM.TEAM_A_2:
				obj_Team.transform.Find("team_red").gameObject.SetActive(true);
				break;
			case MB_TEAM.TEAM_B_1:
			case MB_TEAM.TEAM_B_2:
				obj_Team.transform.Find("team_blue").gameObject.SetActive(true);
				break;
			}
		}
		else
		{
			m_colorUser = MBUtil.GetLadderGameUserUIColor(m_ChessMan.nUserInfoIndex);
			SetUIColor(m_ChessMan.nUserInfoIndex);
			obj_Team.gameObject.SetActive(false);
		}

        // Only the local player's panel gets its character and dice data filled locally. Other
        // panels fetch theirs through ShowUserinfo's server request.
        if (m_ChessMan.e_Order == MBChessManManager.Instance().e_LocalUserOrder)
        {
            m_usingCharacter = MBUserInfo.Instance.usingCharacter;
            m_usingDiceData = MBUserInfo.Instance.usingDice;
        }

		// UpdateAIState syncs the auto-play button, UpdateColor shows the rank labels and applies
		// colors, and SetCurrent(false) hides the current-turn effect.
		UpdateAIState();

		UpdateColor();

		SetCurrent(false);
		// 미션 스타 용
		foreach(GameObject obj in m_listMissionIcon)
		{
			// Each mission slot's star is recolored to this player's color name, for example
			// "mission_star_red", so stars shown later match the panel.
			UISprite sp = obj.transform.GetComponent<UISprite>();
			if(null != sp)
			{
				string color = "red";
				if(null != m_ChessMan)
				{
					if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
					{
						color = MBUtil.GetUserTeamColorName(m_ChessMan.e_Team);
					}
					else
					{
						color = MBUtil.GetUserColorName(m_ChessMan.nUserInfoIndex);
					}
				}
				sp.spriteName = "mission_star_"+ color;
			}
		}
	}
	
	/// <summary>
	/// Shows the rank labels and applies the panel colors. In team play the emblem is hidden in
	/// photo mode. All emblem children are turned off, then red is shown for the A teams and blue
	/// for the B teams. Outside team play the emblem is hidden and index colors are used.
	/// </summary>
	private void UpdateColor()
	{
		obj_Rank.SetActive(true);
		obj_RankText.SetActive(true);
		if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
		{
			//팀 문장 크기
			if ((int)m_eImgType == (int)FM_PicChangeType.Pic)
				obj_Team.SetActive(false);
			else
			{
				obj_Team.SetActive(true);
			}
			
			for (int i = 0; i < obj_Team.transform.childCount; i++)
			{
				obj_Team.transform.GetChild(i).gameObject.SetActive(false);
			}

			m_colorUser = MBUtil.GetLadderGameUserUIColor(m_ChessMan.e_Team);
			SetUITeamColor(m_ChessMan.e_Team);
			switch(m_ChessMan.e_Team)
			{
			case MB_TEAM.TEAM_A_1:
			case MB_TEAM.TEAM_A_2:
				obj_Team.transform.Find("team_red").gameObject.SetActive(true);
				break;
			case MB_TEAM.TEAM_B_1:
			case MB_TEAM.TEAM_B_2:
				obj_Team.transform.Find("team_blue").gameObject.SetActive(true);
				break;
			}
		}
		else
		{
			m_colorUser = MBUtil.GetLadderGameUserUIColor(m_ChessMan.nUserInfoIndex);
			SetUIColor(m_ChessMan.nUserInfoIndex);
			obj_Team.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Syncs the scene's auto-play button with this chess man's auto state, and only on the local
	/// player's panel. Nothing changes once the game is in FINISH or before the game scene exists.
	/// </summary>
	public void UpdateAIState()
	{
		Scene013Game sceneGame = MBGamePlayManager.Instance().m_SceneGame;
		if(sceneGame == null)
			return;
		
		if (MBGamePlayManager.Instance().e_GameState != MB_GAME_STATE.FINISH)
		{
			if(m_ChessMan.IsAutoPlay)
			{
				if (m_ChessMan.e_Order == MBChessManManager.Instance().e_LocalUserOrder)
				{
					sceneGame.SetAutoStateButton(true);
				}
			}
			else
			{
				if (m_ChessMan.e_Order == MBChessManManager.Instance().e_LocalUserOrder)
				{
					sceneGame.SetAutoStateButton(false);
				}
			}
		}
	}

	/// <summary>
	/// MoneyTotal 라벨의 폰트 크기를 두 번 키웠다 줄입니다.
	/// </summary>
	public void AnimFontBounce(int addSize, float time)
	{
		// Schedules four linear tweens, each a quarter of time long, starting at 0, 1/4, 2/4 and
		// 3/4 of time: up, down, up, down. The last one calls SizeUpEnd to restore the captured
		// size. For example, base 38, addSize 10 and time 1 gives 38 to 48 over 0 to 0.25 seconds,
		// back to 38 by 0.5, and the same again by 1.0.
		m_nDefaultFontSize = obj_MoneyAll.GetComponent<UILabel>().fontSize;
		
		// 1~20%
		iTween.ValueTo(this.gameObject,
		               iTween.Hash("from", m_nDefaultFontSize,
		            "to", m_nDefaultFontSize + addSize,
		            "easetype", iTween.EaseType.linear,
		            "onupdate", "UpdateFontSize",
		            "time", time / 4.0f)
		               );
		
		// 20~40%
		iTween.ValueTo(this.gameObject,
		               iTween.Hash("from", m_nDefaultFontSize + addSize,
		            "to", m_nDefaultFontSize,
		            "easetype", iTween.EaseType.linear,
		            "onupdate", "UpdateFontSize",
		            "delay", time / 4.0f,
		            "time", time / 4.0f)
		               );
		
		// 40~60%
		iTween.ValueTo(this.gameObject,
		               iTween.Hash("from", m_nDefaultFontSize,
		            "to", m_nDefaultFontSize + addSize,
		            "easetype", iTween.EaseType.linear,
		            "onupdate", "UpdateFontSize",
		            "delay", time * 2.0f / 4.0f,
		            "time", time / 4.0f)
		               );
		
		// 60~80%
		iTween.ValueTo(this.gameObject,
		               iTween.Hash("from", m_nDefaultFontSize + addSize,
		            "to", m_nDefaultFontSize,
		            "easetype", iTween.EaseType.linear,
		            "onupdate", "UpdateFontSize",
		            "delay", time * 3.0f / 4.0f,
		            "time", time / 4.0f,
		            "oncomplete", "SizeUpEnd")
		               );
		
	}

	/// <summary>
	/// Tween update callback found by name. It writes the font size only when it changed, which
	/// avoids reassigning the same size.
	/// </summary>
	void UpdateFontSize(int nValue)
	{
		if(obj_MoneyAll.GetComponent<UILabel>().fontSize != nValue)
			obj_MoneyAll.GetComponent<UILabel>().fontSize = nValue;
	}
	
	/// <summary>
	/// Restores the size captured when the bounce started, undoing any rounding left by the last
	/// step.
	/// </summary>
	void SizeUpEnd()
	{
		obj_MoneyAll.GetComponent<UILabel>().fontSize = m_nDefaultFontSize;
	}

	/// <summary>
	/// Outside competition, a zero total shows the revenue caption instead of a number, and a
	/// positive total gets a "+" prefix. For example, 1500 shows "+" followed by the two-layer
	/// money format. In competition mode the value is always formatted, zero included, with no "+".
	/// </summary>
	public void SetMoneyTotal(double d_Src)
	{
		string sign = string.Empty;
		
		if (!MBGlobal.Instance().IsCompetition)
		{
			if(d_Src == 0)
			{
				//총 수령금 대신
				MBNGUIUtil.SetLabelText(obj_MoneyAll, MBText.userinforevenue);
			}
			else
			{
				if(d_Src > 0)
					sign = "+";
				
				MBNGUIUtil.SetLabelText(obj_MoneyAll, sign + MBUtil.GetMoneyStringTwoLayer(d_Src, false));
			}
		}
		else
			MBNGUIUtil.SetLabelText(obj_MoneyAll, sign + MBUtil.GetMoneyStringTwoLayer(d_Src, false));
	}

	/// <summary>
	/// Destroys the given gold-text clone; it is called from SetGoldEffect's delayed callback.
	/// </summary>
	public void GoldEffectEnd(GameObject _obj)
	{
		Destroy(_obj);
	}

	/// <summary>
	/// The tax is given in hundredths of a percent and formatted with at most one decimal. For
	/// example, 1250 becomes 12.5 and shows "12.5", and 1000 shows "10".
	/// </summary>
	public void SetTaxLabel(int nIncomeTax)
	{
		if(m_objTax != null)
		{
			m_objTax.SetActive(true);
		}

		if(m_labelTax != null)
		{
			float fTax = (float)((float)nIncomeTax / 100.0f);
			Debug.Log1("fTax : " + fTax);
			m_labelTax.text = string.Format(MBText.ingame_popup_result_tax_sticker, fTax.ToString("##0.#"));

		}
	}
	/// <summary>
	/// Floats a signed money delta above the total label. A zero delta is ignored. A previous
	/// effect is destroyed first, and iTween.Stop halts every tween on this panel, including a font
	/// bounce in progress. The clone rises 55.7 units over 3 seconds, fades from full to
	/// transparent over 2.6 seconds after a 0.3-second delay, and is destroyed at 3 seconds.
	/// </summary>
	public void SetGoldEffect(double _dMoney)
	{
		if(_dMoney == 0)
			return;
		
		if(objGoldEffect != null)
		{
			iTween.Stop(this.gameObject);
			Destroy(objGoldEffect);
		}
		
		// The effect is a copy of the total-money label, so it starts with the same font, colors,
		// rotation and position.
		objGoldEffect = Instantiate(obj_MoneyAll) as GameObject;
		objGoldEffect.name = "goldTextEffect";
		objGoldEffect.transform.parent = this.transform;
		objGoldEffect.transform.localRotation = obj_MoneyAll.transform.localRotation;
		objGoldEffect.transform.localPosition = obj_MoneyAll.transform.localPosition;
		objGoldEffect.transform.localScale = Vector3.one;

		string sign = string.Empty;
		if(_dMoney > 0)
			sign = "+";
		
		MBNGUIUtil.SetLabelText(objGoldEffect, sign + MBUtil.GetMoneyStringTwoLayer(_dMoney, false));

		//유저 정보 수입 이펙트
		Vector3 vPos = objGoldEffect.transform.localPosition;
		objGoldEffect.GetComponent<UILabel>().fontSize = 43;

		iTween.MoveTo(objGoldEffect, iTween.Hash("y", vPos.y+55.7f, "islocal", true, "easetype", iTween.EaseType.easeOutQuint, "time", 3f));
		
		// The fade runs as a value tween on this panel and is applied through UpdateAlpha to
		// whatever objGoldEffect currently holds.
		iTween.ValueTo(this.gameObject,
		               iTween.Hash("from", 1.0f,
		            "to", 0.0f,
		            "easetype", iTween.EaseType.easeOutQuint,
		            "onupdate", "UpdateAlpha",
		            "time", 2.6f,
		            "delay", 0.3f)
		               );
		
		// The callback reads objGoldEffect when it fires, so it destroys whichever effect is
		// current at that moment.
		MBGlobal.Instance().DelayFunc(3.0f, () => 
		                              {
			GoldEffectEnd(objGoldEffect);
		});
		
	}


	/// <summary>
	/// Applies the tweened alpha to both the text color and its effect (outline) color, so the
	/// outline fades with the text.
	/// </summary>
	private void UpdateAlpha(float fValue)
	{
		if(objGoldEffect == null)
			return;

		UILabel label = objGoldEffect.GetComponent<UILabel>();
		if(label != null)
		{
			label.color = new Color(label.color.r, label.color.g, label.color.b, fValue);
			label.effectColor = new Color(label.effectColor.r, label.effectColor.g, label.effectColor.b, fValue);
		}
		
	}

	/// <summary>
	/// In competition mode a zero value shows a fixed text string instead of a number; in every
	/// other case the value goes through the two-layer money format.
	/// </summary>
	public void SetMoneyPossess(double d_Src)
	{
		if (MBGlobal.Instance().IsCompetition)
		{
			if (d_Src == 0)
			{
				MBNGUIUtil.SetLabelText(obj_MoneyPossess, "보유 국가 없음");
			}
			else
			{
				MBNGUIUtil.SetLabelText(obj_MoneyPossess, MBUtil.GetMoneyStringTwoLayer(d_Src, false));
			}
		}
		else
			MBNGUIUtil.SetLabelText(obj_MoneyPossess, MBUtil.GetMoneyStringTwoLayer(d_Src, false));
	}

	public void SetName(string str_Name)
	{
		MBNGUIUtil.SetLabelText(obj_Name, str_Name);
	}

	/// <summary>
	/// String overload: prefixes "Lv." with no color or gradient change; InitUserInfo uses the int
	/// overload.
	/// </summary>
	public void SetLevel(string str_Name)
	{
		MBNGUIUtil.SetLabelText(obj_CharLvText, "Lv." + str_Name);
	}
	
	/// <summary>
	/// Max level shows "Lv.MAX" with the configured gradient. Other levels turn the gradient off
	/// and use the plain level color, so a label that was once MAX does not keep its gradient.
	/// </summary>
	public void SetLevel(int lv, bool isMax)
	{
		UILabel label = obj_CharLvText.GetComponent<UILabel>();

		if(isMax)
		{
			label.text = "Lv.MAX";
			label.applyGradient = true;
			label.gradientBottom = MBConstUI.characterMaxLevelLabel_gradientBottom;
			label.gradientTop = MBConstUI.characterMaxLevelLabel_gradientTop;
		}
		else
		{
			label.text = string.Format("Lv.{0}", lv);
			label.applyGradient = false;
			label.color = MBConstUI.characterLevelLabel_color;
		}
	}

	public void SetGrade(string str_Name)
	{
		MBUtil.SetTextMultiLabel(obj_CharGradeText, str_Name);
		str_Name = str_Name.ToLower();
	}

	/// <summary>
	/// Writes the sprite name straight into the flag cached by Enable; that flag must exist.
	/// </summary>
	public void SetNation(string str_Name)
	{
		UISprite nationSpr = spr_CharNationImg;
		nationSpr.spriteName = str_Name;
	}

	public void SetAllyNation(MBChessMan obj_SrcChessMan)
	{
		//홈국가 설정
		string strName = MBNationData.GetNationSpriteName((MB_NATION)obj_SrcChessMan.m_nNation);

		// Hides the ally row first, then fills one flag per ally nation while slots remain; allies
		// beyond the slot count are not shown. The row is shown again only when the chess man
		// lists at least one ally.
		if(m_objAllyParent != null)
		{
			m_objAllyParent.SetActive(false);
		}
		
		Debug.Log1("obj_SrcChessMan.m_listAllyNation" + obj_SrcChessMan.m_listAllyNation);
		
		if(obj_SrcChessMan.m_listAllyNation != null)
		{
			for(int i = 0; i < obj_SrcChessMan.m_listAllyNation.Count; i++)
			{
				if(i < m_listAllyNation.Count)
				{
					if(m_listAllyNation[i] != null)
					{
						m_listAllyNation[i].spriteName = MBNationData.GetNationSpriteName((MB_NATION)obj_SrcChessMan.m_listAllyNation[i]);
					}
				}
			}
			
			if(obj_SrcChessMan.m_listAllyNation.Count > 0 && m_objAllyParent != null)
			m_objAllyParent.SetActive(true);
		}
	}

	/// <summary>
	/// Inspector references for the ally nation row and its flag sprites, filled in list order.
	/// </summary>
	[Header("[유저 정보창 동맹국가]")]
	public GameObject m_objAllyParent;
	public List<UISprite> m_listAllyNation;
	/// <summary>
	/// Rank 1 requests the first-place highlight (which low-performance devices skip); any other
	/// rank hides it.
	/// </summary>
	public void SetRank(int n_Src)
	{
		MBNGUIUtil.SetLabelText(obj_Rank, n_Src.ToString());
		if(n_Src == 1)
		{
			SetBestEffectVisible(true);
		}
		else
		{
			SetBestEffectVisible(false);
		}
	}
	
	public void OnScaleUp(bool blnSrc)
	{
	}
	/// <summary>
	/// Shows or hides the current-turn effect when it was found.
	/// </summary>
	public void SetCurrent(bool blnSrc)
	{
		if(obj_Current!=null)
		{
			obj_Current.SetActive(blnSrc);
			OnScaleUp(blnSrc);
		}
	}	
	
	/// <summary>
	/// Acts only when the requested state differs from the current one, so repeated calls with the
	/// same value do nothing.
	/// </summary>
	public void SetDirectCurrent(bool blnSrc, float fScale = 1)
	{
		if(obj_Current!=null)
		{
			if(obj_Current.activeSelf != blnSrc)
			{
				obj_Current.SetActive(blnSrc);
				
				float fScaleResult = MBGlobal.Instance().GetScale(fScale);
				Vector3 vecOriPos = MBGameUserInfoManager.Instance().GetUserInfoPos(m_ChessMan.e_UserInfoOrder, gameObject, fScaleResult);
				Vector3 vScale = new Vector3(fScaleResult, fScaleResult, 1f);
			}
		}
	}
	
	/// <summary>
	/// Turns on the current-turn effect without a null check; obj_Current must have been cached by
	/// Enable.
	/// </summary>
	private void SetActiveCurrent()
	{
		obj_Current.SetActive(true);
	}
	/// <summary>
	/// Position for the next skill icon. x starts at a per-order base and moves left 55 for each
	/// active icon under the skill container. y and z are the panel's plus the container's. For
	/// example, ORDER_0 with two active icons gives x = -493 - 110 = -603.
	/// </summary>
	public Vector3 GetSkillPos()
	{
		Vector3 vecObjectPos = gameObject.transform.localPosition;
		Vector3 skillPos = skillObj.transform.localPosition;
		
		Dictionary<MB_SKILL_GOLDKEY, bool> dicGoldKeySkill = MBGamePlayManager.Instance().GetCurrentChessMan().m_dIcGoldKeySkill;
		bool bHasAbil = false;
		foreach(KeyValuePair<MB_SKILL_GOLDKEY, bool> m_kv in dicGoldKeySkill)
		{
			if(m_kv.Value == true)
			{
				int GoldKeyIndex = MBCardGoldkeyUI.Instance().m_nGoldKeyIdx;
				if(GoldKeyIndex == 4) // 황금 찬스 셔틀 탑승
				{
					if(m_kv.Key == MB_SKILL_GOLDKEY.PRISONEXIT)
						bHasAbil	= true;
				}
				else if(GoldKeyIndex == 27) // 새로운 찬스 편도 티켓
				{
					if(m_kv.Key == MB_SKILL_GOLDKEY.TRANSFERFREE)
						bHasAbil = true;
				}
			}
		}
		
		// Counts visible skill slots, which UpdateSkillIcon turned on for the listed skills.
		int nActiveSkill = 0;
		for(int i = 0; i < skillObj.transform.childCount; i++)
		{
			if(skillObj.transform.GetChild(i).gameObject.activeSelf == true)
				nActiveSkill++;
		}
		float fOffSet = 55.0f;
		float fXPos = 0.0f;
		switch(m_ChessMan.e_UserInfoOrder)
		{
		case MB_CHESSMAN_USERINFO.ORDER_0:
			fXPos = -493.0f;
			break;
		case MB_CHESSMAN_USERINFO.ORDER_1:
			fXPos = 750.0f;
			break;
		case MB_CHESSMAN_USERINFO.ORDER_2:
			fXPos = 750.0f;
			break;
		case MB_CHESSMAN_USERINFO.ORDER_3:
			fXPos = -493.0f;
			break;
		}
		Vector3 vecSkillPos = new Vector3(fXPos - nActiveSkill * fOffSet, vecObjectPos.y + skillPos.y, vecObjectPos.z + skillPos.z);
		
		return vecSkillPos;
	}
	
	/// <summary>
	/// FirstTurn object and its image, cached by Enable; SetChangeUrl moves and re-depths the
	/// image.
	/// </summary>
	private GameObject m_goFirstTurn;
	private UISprite m_objfirstImg;

	/// <summary>
	/// Requires Enable to have cached m_goFirstTurn; there is no null check.
	/// </summary>
	public void ShowFirstTurnMark()
	{
		m_goFirstTurn.SetActive(true);
	}
	/// <summary>
	/// Main collider, disabled by Enable on other players' panels.
	/// </summary>
	private BoxCollider m_mainBox;



}

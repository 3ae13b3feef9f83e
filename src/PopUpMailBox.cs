/*
 * Runs the in-game mailbox popup, which has three tabs: normal mail, social mail and messages. On
 * enable it fetches mail counts and the mail list from the server and picks a starting tab. It
 * then prunes expired mail from the shared lists in MBUserInfo and syncs the optimized grid to the
 * active list. Claiming one mail, or all of them, goes through server requests, then failure
 * popups or reward presentation popups, and then a refresh. The tab choice is carried through a
 * refetch in MBUserInfo.mailType, and the unread counters in MBUserInfo feed the external badge
 * total.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopUpMailBox : MBPopupLayer {
  public static string StateName = MBResConst.BUNDLE_INGAME_CONST_PATH + "PopUpMailBox";

  /// <summary>
  /// Static, so it is shared by every instance of the popup.
  /// </summary>
  static MB_LANGUAGE currentLang = MB_LANGUAGE.MAX;
  /// <summary>
  /// Grid whose OnElementUpdate is wired to UpdateElement in Awake; elements are inserted, set or
  /// removed by index in RefreshMailList.
  /// </summary>
  private MBGridOptimized m_grid;

  private UIScrollView m_scrollView;
  private UIButton m_btnRecieveAll;
  private GameObject m_objNoMessage = null;
  private GameObject m_objInfo = null;
  public UILabel m_guideText;

  /// <summary>
  /// Holds the last one-button notice pushed by this popup; while it is non-null, CloseStart closes
  /// it instead of the mailbox, and the 90-item warnings are not pushed again.
  /// </summary>
  MBPopupLayer systemPopup = null;
  MBReceiveAllResultPopup allResultPopup = null;

  [Header("MailBtnStart")]
  public GameObject m_objNormalact;
  public GameObject m_objNormaldeact;
  public UILabel m_labelNorCnt;
  public GameObject m_objNormalCntParent;

  public GameObject m_objSocialact;
  public GameObject m_objSocialdeact;
  public UILabel m_labelSocialCnt;
  public GameObject m_objSocialCntParent;

  public GameObject m_objMessageact;
  public GameObject m_objMessagedeact;
  public UILabel m_labelMessageCnt;
  public GameObject m_objMessageCntParent;

  public GameObject m_objTab2;

  private UIButton m_btnOpenMsg;
  public UILabel m_guideTextMsg;
  
  public GameObject m_btnRefreshBt;
  public GameObject m_btnRefreshOff;

  /// <summary>
  /// Becomes true only after the first successful message fetch, so later Message tab clicks reuse
  /// the cached messageList.
  /// </summary>
  bool m_isSettingMessage = false;

  public GameObject m_objAllReceiveActBtn;
  public GameObject m_objAllReceiveDeActBtn;
  public GameObject m_objTab;

  private FM_MailType m_mailType;
  /// <summary>
  /// After RefreshMailList this refers to the same list object as MBUserInfo.nowMailList or
  /// socialList, not a copy, so changes to either show in both.
  /// </summary>
  public List<MBMailInfo> m_targetMail;
  private int nViewMaxMail = 100;

  /// <summary>
  /// Static flags, so each 90-or-more warning is shown at most once per tab type across every
  /// instance of this popup in the running process.
  /// </summary>
  static bool m_is90OverNormalPopUp = false;
  static bool m_is90OverSocialPopUp = false;
  static bool m_is90OverMsgPopUp = false;

  /// <summary>
  /// Starts as the default DateTime, so the 60-second check in Update passes at once until the
  /// refresh button is first pressed.
  /// </summary>
  private DateTime m_sendMsgTime = new DateTime();

  /// <summary>
  /// Every tab object is turned off first; then the switch turns on the active object for the
  /// chosen tab and the inactive objects for the other two. The list is rebuilt for the new tab
  /// before the count is checked against the 90 threshold.
  /// </summary>
  private void SetTitleBtn(FM_MailType _mailType){
    m_objTab2.SetActive(true);
    m_objMessageact.SetActive(false);
    m_objMessagedeact.SetActive(false);

    m_mailType = _mailType;
    m_objNormalact.SetActive(false);
    m_objNormaldeact.SetActive(false);

    m_objSocialact.SetActive(false);
    m_objSocialdeact.SetActive(false);

    switch(m_mailType){
      case FM_MailType.Normal:
        m_objNormalact.SetActive(true);
        m_objSocialdeact.SetActive(true);
        m_objMessagedeact.SetActive(true);
        break;
      case FM_MailType.Social:
        m_objSocialact.SetActive(true);
        m_objNormaldeact.SetActive(true);
        m_objMessagedeact.SetActive(true);
        break;
      case FM_MailType.MESSAGE:
        m_objMessageact.SetActive(true);
        m_objNormaldeact.SetActive(true);
        m_objSocialdeact.SetActive(true);
        break;
    }  
    RefreshMailList();

    if(m_mailType == FM_MailType.MESSAGE){
      // Message warning counts the server messageList; the mail warnings below count m_targetMail,
      // which RefreshMailList has just pointed at the tab's list.
      if(MBUserInfo.Instance.messageList.Count >= 90 && m_is90OverMsgPopUp == false){
        if(systemPopup == null){
          systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.note_count_90
                                                                                 ,2,34
                                                                                 ,false,false,false);
          m_is90OverMsgPopUp = true;
        }
      }
    }
    else if(m_mailType == FM_MailType.Normal) {
      if(0 < m_targetMail.Count && m_targetMail.Count >= 90 && !m_is90OverNormalPopUp){
        if (systemPopup == null) {
          systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.mail_count_90
                                                                                 ,2,34,
                                                                                 false,false,false);
          m_is90OverNormalPopUp = true;
        }
      }
    }
    else if(m_mailType == FM_MailType.Social) {
      if(0 < m_targetMail.Count && m_targetMail.Count >= 90
        && m_is90OverSocialPopUp == false)
      {
        if (systemPopup == null) {
          systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.mail_count_90
                                                                                 ,2,34,
                                                                                 false,false,false);
          m_is90OverSocialPopUp = true;
        }
      }
    }
  }

  /// <summary>
  /// Leaving the Message tab zeroes the unread message counter and hides its badge; clicking the
  /// tab that is already active does nothing else.
  /// </summary>
  public void OnClickNormal() {
    if(m_mailType == FM_MailType.MESSAGE){
      MBUserInfo.Instance.iMessageCnt = 0;
      SetAlertMsgCnt(MBUserInfo.Instance.iMessageCnt);
    }
    if(m_mailType != FM_MailType.Normal){
      SetTitleBtn(FM_MailType.Normal);
    }
  }

  public void OnclickSocial() {
    if(m_mailType == FM_MailType.MESSAGE){
      MBUserInfo.Instance.iMessageCnt = 0;
      SetAlertMsgCnt(MBUserInfo.Instance.iMessageCnt);
    }
    if(m_mailType != FM_MailType.Social){
      SetTitleBtn(FM_MailType.Social);
    }
  }

  public void OnclickMessage() {
    // First click fetches messages and switches tab only if the request succeeds; later clicks
    // switch straight from the cached list.
    if(!m_isSettingMessage){
      RefreshMessageList();
    }else{
      SetAlertMsgCnt(MBUserInfo.Instance.iMessageCnt);
      if(m_mailType != FM_MailType.MESSAGE){
        SetTitleBtn(FM_MailType.MESSAGE);
      }
    }
  }

  /// <summary>
  /// Hides the refresh button and shows the off state; Update brings it back 60 seconds after this
  /// timestamp, and only while the Message tab is active.
  /// </summary>
  public void OnClickedRefresh(){
    m_sendMsgTime = DateTime.Now;
    m_btnRefreshBt.gameObject.SetActive(false);
    m_btnRefreshOff.gameObject.SetActive(true);
    RefreshMessageList();
  }

  /// <summary>
  /// Tab switch and message badge update run only on success; on failure the current tab stays as
  /// it is.
  /// </summary>
  public void RefreshMessageList(){
    NetResponse response = new NetResponse();
    response.onDone =  (result) => {
      if(result.isSuccess()){
        SetAlertMsgCnt(MBUserInfo.Instance.iMessageCnt);
        m_isSettingMessage = true;
        SetTitleBtn(FM_MailType.MESSAGE);
      }
    };
    StartCoroutine(MBNetworkHTTP.Instance().RequestFuncMessage(response,false));
  }
  
  /// <summary>
  /// A count of zero or less hides the badge object, while the label still holds the number.
  /// </summary>
  private void SetAlertMsgCnt(int msgCnt) {
    m_labelMessageCnt.text = msgCnt.ToString();
    m_objMessageCntParent.SetActive(msgCnt > 0);
  }

  /// <summary>
  /// Looks up scene objects by fixed hierarchy paths, so renaming those children breaks this
  /// lookup. The normal and social tab fields assigned in the inspector are overwritten here.
  /// </summary>
  void Awake() {
    m_scrollView       = transform.Find("Root/ScrollView/ScrollViewMain").GetComponent<UIScrollView>();
    m_objNoMessage     = transform.Find("Root/ScrollView/textNoMessage").gameObject;
    m_objInfo = transform.Find("Root/info").gameObject;
    m_objInfo.SetActive(false);
    m_grid = m_scrollView.transform.Find("Grid").GetComponent<MBGridOptimized>();
    m_btnRecieveAll    = transform.Find("Root/info/ButtonRecvAll").GetComponent<UIButton>();
    m_grid.OnElementUpdate = new MBGridOptimized.ElementUpdateDelegate(UpdateElement);
    
    if (m_targetMail == null) {      
      m_targetMail = new List<MBMailInfo>();
    } else {      
      m_targetMail.Clear();
    }

    m_objTab.SetActive(false);
    m_guideTextMsg.gameObject.SetActive(false);
    m_objTab2.SetActive(false);

    m_objNormalact = transform.Find("Root/Tab2/Btn_Defalt/recommend").gameObject;
    m_objNormaldeact = transform.Find("Root/Tab2/Btn_Defalt/normal ").gameObject;
    m_labelNorCnt = transform.Find("Root/Tab2/img_Defalt/Label").GetComponent<UILabel>();
    m_objNormalCntParent = transform.Find("Root/Tab2/img_Defalt").gameObject;

    m_objSocialact = transform.Find("Root/Tab2/Btn_Social/recommend").gameObject;
    m_objSocialdeact = transform.Find("Root/Tab2/Btn_Social/normal").gameObject;
    m_labelSocialCnt = transform.Find("Root/Tab2/img_Social/Label").GetComponent<UILabel>();
    m_objSocialCntParent = transform.Find("Root/Tab2/img_Social").gameObject;
  }

  protected override void Start() {
    base.Start();
    SetAlertMsgCnt(MBUserInfo.Instance.iMessageCnt);
  }

  /// <summary>
  /// Any open child popup (a system notice first, then the receive-all result) is closed instead,
  /// and the mailbox stays open; base close runs only when neither is open. Badge totals and the
  /// message-count reset are applied on every call either way.
  /// </summary>
  public override void CloseStart() {
    if(m_mailType == FM_MailType.MESSAGE){
      MBUserInfo.Instance.iMessageCnt = 0;
    }
    UpdateMessageBadge();
    MBUserInfo.Instance.mailType = FM_MailType.None;
    if(systemPopup != null){
      systemPopup.CloseStart();
      return;
    }else if(allResultPopup != null) {
      allResultPopup.CloseStart();
      return;
    }else{
      base.CloseStart();
    }
  }

  /// <summary>
  /// Runs each time the popup is shown: it empties the target list and hides both mail count badges
  /// until SetMailInfo finishes fetching and picks a tab.
  /// </summary>
  public void OnEnable() {
    if (m_targetMail == null) {      
      m_targetMail = new List<MBMailInfo>();
    } else {      
      m_targetMail.Clear();
    }
    m_objNormalCntParent.gameObject.SetActive(false);
    m_objSocialCntParent.gameObject.SetActive(false);

    StartCoroutine(SetMailInfo());

    MBTopInfomation.Instance.TopMenuControl(false, false, -2, false, false);
  }

  public void OnDisable() {
    if (null != MBTopInfomation.Instance) {
      MBTopInfomation.Instance.TopMenuControl(false);
    }
  }

  /// <summary>
  /// Re-enables the message refresh button once more than 60 seconds have passed since
  /// OnClickedRefresh, checked every frame while the Message tab is active.
  /// </summary>
  protected override void Update() {
    base.Update();

    if(m_mailType == FM_MailType.MESSAGE){
      if(!m_btnRefreshBt.gameObject.activeInHierarchy){
        if((DateTime.Now - m_sendMsgTime).TotalSeconds > 60){
          m_btnRefreshBt.gameObject.SetActive(true);
          m_btnRefreshOff.gameObject.SetActive(false);
        }
      }
    }
  }

  /// <summary>
  /// Stores the callback as the close callback; passing nothing clears any earlier one.
  /// </summary>
  public void SetData(System.Action callback = null) {
    CloseCallback = callback;
  }
  
  /// <summary>
  /// Grid callback that binds the element at index to the data for the current tab; type is not
  /// read.
  /// </summary>
  public void UpdateElement(int index, int type, GameObject obj) {
    ElementMail elementMail = obj.GetComponent<ElementMail>();

    if(m_mailType == FM_MailType.MESSAGE){
      // The message branch indexes messageList directly; only the mail branch guards against an
      // index past the end of its list.
      MessageInfo messageInfo = MBUserInfo.Instance.messageList[index];
      System.Action<MessageInfo> recieveCallback = (mailinfo) => {
        // The message is found again by m_idx when the callback runs, instead of using the
        // captured index, because the list may have been changed in the meantime.
        MessageInfo finMsgInfo = MBUserInfo.Instance.messageList.Find(msg => msg.m_idx.Equals(messageInfo.m_idx));
        MBUserInfo.Instance.messageList.Remove(finMsgInfo);
        MBUserInfo.Instance.iMessageCnt = 0;
        SetAlertMsgCnt(MBUserInfo.Instance.iMessageCnt);
        RefreshMailList();
      };
      elementMail.SetMessageData(messageInfo, recieveCallback, MBUserInfo.Instance.messageList.Count,index);
    }else{
      // 메일 슬롯에 메일이 없을 경우
      if (m_targetMail.Count <= index) {
        return;
      }

      MBMailInfo targetMail = m_targetMail[index];
      // 수령버튼이 눌렸을 경우 호출됨
      System.Action<MBMailInfo> recieveCallback = (mailinfo) => {
        RequestMailReward(mailinfo);
      };
      elementMail.SetData(targetMail, recieveCallback, m_targetMail.Count,index);
    }
  }

  private void RequestMailReward(MBMailInfo mail) {
    // Runs on the main frame's MonoBehaviour instead of this one, because the reward path
    // deactivates this popup and Unity stops coroutines whose host object is inactive.
    MBGlobal.Instance().m_MainFrame.StartCoroutine(PlayRequestMailReward(mail));
  }

  private IEnumerator PlayRequestMailReward(MBMailInfo mail) {
    // 인벤토리 체크
    if (!MBUtil.CheckInven(mail.reward.itemType, (int)mail.reward.amount)) {
      yield break;
    }

    // 출전 스킬 인벤 개수 체크 (최대 덱 사이즈를 넘지 않도록)
    int nItemType = (int)mail.reward.itemType;
    // Item type codes from 14000 to 14999 are treated as skill rewards; the claim is refused when
    // owned skills plus the reward amount would exceed the deck size, for example 18 owned plus 3
    // against a size of 20.
    if (14000 <= nItemType && nItemType <= 14999)
    {
      if (MBUserInfo.Instance.GetNationSkillServerData().Count + mail.reward.amount > MBUserInfo.Instance.m_nationskill_deck_size) {
        MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.menu_skill_tap_skill_inven_full, true);
        yield break;
      }
    }

    // Containers are filled by the request coroutine, since iterator methods cannot take out
    // parameters.
    Container<List<MBInfoCard>> bdCards = new Container<List<MBInfoCard>>(); // out 파라메터 대체용
    Container<List<MBInfoCharacterData>> chaCards = new Container<List<MBInfoCharacterData>>(); // out 파라메터 대체용
    Container<List<FMNationSkillServerData>> skills = new Container<List<FMNationSkillServerData>>(); //  out 파라메터 대체용
    
    //코루틴 결과 받는 방법 조치
    MBNetworkHTTP.MailResponse response = new MBNetworkHTTP.MailResponse();
    yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncMailReward(mail, bdCards, chaCards,skills,false,response, m_mailType));


    if (response.isSuccess())
    {
      // Remembers the tab so that a later refetch through SetMailInfo and StartRefreshMailList
      // reopens the same tab.
      MBUserInfo.Instance.mailType = m_mailType;
      if (response.m_max_gamemoney_mail) {
        systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.mail_reward_Fail_title, MBText.popup_get_money_fail, 2, 34, false, false, false);
        RefreshMailList();
        yield break;
      }

      // 보상 실패 처리 추가
      int timeOverMailCnt = Mathf.Max(0, (response.m_iFailCount - response.m_not_user_mail_cnt));
      if (response.m_not_user_mail_cnt > 0 && timeOverMailCnt > 0) {
        systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.mail_reward_Fail_title,
          string.Format(MBText.mail_reward_Fail_withdraw_time, response.m_iFailCount), 2, 34, false, false, false);
        yield return StartCoroutine(this.SetMailInfo(true));
        yield break;
      }
      if (response.m_not_user_mail_cnt > 0) {
        systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.mail_reward_Fail_title,
          string.Format(MBText.mail_reward_Fail_withdraw, response.m_not_user_mail_cnt), 2, 34, false, false, false);
        yield return StartCoroutine(this.SetMailInfo(true));
        yield break;
      }
      if (timeOverMailCnt > 0) {
        systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.mail_reward_Fail_title, 
          string.Format(MBText.mail_reward_Fail, timeOverMailCnt), 2, 34, false, false, false);
        yield return StartCoroutine(this.SetMailInfo(true));
        yield break;
      }

      // Reached only when nothing failed; the list is pruned and rebuilt before any presentation
      // popup opens.
      RefreshMailList();

      // 아이템 종류 정보
      FMItemTypeInfo typeInfo = null;
      if (MBGlobal.Instance().mDicItemTypeInfo.ContainsKey((int)mail.reward.itemType))
      {
        typeInfo = (FMItemTypeInfo)MBGlobal.Instance().mDicItemTypeInfo[(int)mail.reward.itemType];
      }

      // The building branch also needs returned building cards, and the character branch needs
      // returned character cards; without them the code falls through to the later checks.
      eREWARDGROUP reward_group = GetRewardGroup(mail.reward.itemType);

      if (reward_group == eREWARDGROUP.kLANDMARK && bdCards.contents != null && bdCards.contents.Count > 0)
      {   // 건물 카드
        MBOpenPackPopup.PACK_TYPE packType = MBOpenPackPopup.PACK_TYPE.BUILDING;
        // Pack types not listed here keep the BUILDING default.
        switch (mail.reward.itemType)
        {
          case MB_SHOP_TYPE_ITEM.FREE_BUILDING_CARD_PACK:
          case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK:
            packType = MBOpenPackPopup.PACK_TYPE.BUILDING;
            break;
            case MB_SHOP_TYPE_ITEM.FREE_BUILDING_PRIMIUM_CARD_PACK:
          case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_PREMIUM:
            packType = MBOpenPackPopup.PACK_TYPE.BUILDING_PREMIUM;
            break;
          case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_LEGEND:
            packType = MBOpenPackPopup.PACK_TYPE.BUILDING_LEGEND;
            break;
          case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP1_CARD_PACK:
            packType = MBOpenPackPopup.PACK_TYPE.BUILDING_NATION_GROUP_1;
            break;
          case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP2_CARD_PACK:
            packType = MBOpenPackPopup.PACK_TYPE.BUILDING_NATION_GROUP_2;
            break;
                case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP3_CARD_PACK:
            packType = MBOpenPackPopup.PACK_TYPE.BUILDING_NATION_GROUP_3;
            break;
          case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP4_CARD_PACK:
            packType = MBOpenPackPopup.PACK_TYPE.BUILDING_NATION_GROUP_4;
            break;
        }

        // The mailbox is hidden while the pack popup is shown; the popup's close callback
        // reactivates it on the main frame, because this object is inactive by then.
        gameObject.SetActive(false);

        if (bdCards.contents != null) {
          for(int i = 0 ; i < bdCards.contents.Count; ++i){
            LogDataForKakao logData = new LogDataForKakao();
            logData.label = string.Format("{0}({1})", packType.ToString(), mail.reward.RewardName());
            logData.valueStr = bdCards.contents[i].m_objCard.StrName;
            logData.memo = bdCards.contents[i].nationCode.ToString();
            logData.actionAttr1 = bdCards.contents[i].GradeInt.ToString();
            logData.actionAttr2 = bdCards.contents[i].m_nLevel.ToString();
            LogForKakao.SendActionLog(LogForKakao.eActionLog.landmark_get, logData);
          }
        }

        // Which popup is shown differs with the social flag, and m_isOpenOnMailBox marks the popup
        // as opened from this mailbox.
        MBOpenPackPopup card_popup = MBUIStateManager.Instance.PushOpenPackBuildingPopup(packType, bdCards.contents);
        card_popup.m_isOpenInSocialMailBox = m_mailType == FM_MailType.Social ? true : false;
        card_popup.m_isOpenOnMailBox = true;
        card_popup.CloseCallback = () =>
        {
          MBGlobal.Instance().m_MainFrame.StartCoroutine(ActiveWaitForEndOfFrame());
        };
      }
      else if (reward_group == eREWARDGROUP.kFRIEND && chaCards.contents != null && chaCards.contents.Count > 0)
      {   // 캐릭터 카드
        MBOpenPackPopup.PACK_TYPE packType = MBOpenPackPopup.PACK_TYPE.CHARACTER;
        switch (mail.reward.itemType)
        {
          case MB_SHOP_TYPE_ITEM.FREE_CHARACTER_CARD_PACK:
          case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK:
            packType = MBOpenPackPopup.PACK_TYPE.CHARACTER;
            break;
                case MB_SHOP_TYPE_ITEM.FREE_CHARACTER_PRIMIUM_CARD_PACK:
          case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_PREMIUM:
            packType = MBOpenPackPopup.PACK_TYPE.CHARACTER_PREMIUM;
            break;
                case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_LEGEND:
            packType = MBOpenPackPopup.PACK_TYPE.CHARACTER_LEGEND;
            break;
          default:
            // 패키지일 경우
            if (null != typeInfo && typeInfo.nIconID == 9)
            {
              packType = MBOpenPackPopup.PACK_TYPE.CHARACTER_PACKAGE;
            }
            break;
        }
        gameObject.SetActive(false);

        if (chaCards.contents != null) {
          for(int i = 0 ; i < chaCards.contents.Count; ++i){
            LogDataForKakao logData = new LogDataForKakao();
            logData.label = string.Format("{0}({1})", mail.reward.itemType.ToString(), mail.reward.RewardName());
            logData.valueStr = chaCards.contents[i].GetCharacterData().m_strName;
            logData.memo = chaCards.contents[i].GetCharacterData().gradeInt.ToString();
            LogForKakao.SendActionLog(LogForKakao.eActionLog.character_get, logData);
          }
        }

        MBOpenPackCharacterPopup card_popup = MBUIStateManager.Instance.PushOpenPackCharPopupV2(packType,
                                                                           MBOpenPackCharacterPopup.CharacterPopupType.CharacterPackDetail, chaCards.contents);
        card_popup.CloseCallback = () =>
        {
          MBGlobal.Instance().m_MainFrame.StartCoroutine(ActiveWaitForEndOfFrame());
          MBGlobal.Instance().m_MainFrame.EnableTouchUnderPopup(false);
        };
        // Touch under the popup is enabled while the character pack popup is open and disabled
        // again in its close callback.
        MBGlobal.Instance().m_MainFrame.EnableTouchUnderPopup(true);
      }
      else if (mail.reward.itemType == MB_SHOP_TYPE_ITEM.BUILDING_CARD 
        || mail.reward.itemType == MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_1)
      {   // 단일 건물 카드 현재 M 타입의 랜드마크카드팩 1번만 사용됨
        // Only the first returned card is shown, in a card info popup, and the mailbox stays
        // visible.
        if (bdCards.contents != null && bdCards.contents.Count > 0)  // 해당 카드만 넣어줌, 팝업 없음.
        {
          OnRewardComplete_Building(bdCards.contents[0]);
        }
      }
      else
      {
        // 스킬 카드
        if (14000 <= nItemType && nItemType <= 14999 && skills.contents != null && skills.contents.Count > 0)
        {
          if (skills.contents != null) {
            for(int i = 0 ; i < skills.contents.Count; ++i){
              LogDataForKakao logData = new LogDataForKakao();
              logData.label = string.Format("{0}({1})", nItemType, mail.reward.RewardName());
              logData.valueStr = skills.contents[i].id.ToString();
              logData.memo = skills.contents[i].grade.ToString();
              LogForKakao.SendActionLog(LogForKakao.eActionLog.skill_get, logData);
            }
          }

          // Skill results use the icon id of the item type to choose the package effect sprite,
          // and an empty sprite name when the info is null.
          FMItemTypeInfo itemInfo = MBGlobal.Instance().mDicItemTypeInfo[nItemType];
          string strImgPackage = string.Empty;
          if (itemInfo != null)
          {
            strImgPackage = FMPackageIconData.GetEffectSpriteNameById(itemInfo.nIconID);
          }
          FMShopSkillResultPopup skill_popup = MBUIStateManager.Instance.PushShopSkillResultPopup(skills.contents, strImgPackage, null);
          skill_popup.CloseCallback = () =>
          {
            MBGlobal.Instance().m_MainFrame.StartCoroutine(ActiveWaitForEndOfFrame());
            MBGlobal.Instance().m_MainFrame.EnableTouchUnderPopup(false);
          };
          MBGlobal.Instance().m_MainFrame.EnableTouchUnderPopup(true);
        }
        else
        { // 그외 보상
          string description = string.Empty;
          if (mail.reward.itemType == MB_SHOP_TYPE_ITEM.FRIENDPOINT) {
            description = mail.senderUID;
          }
          MBUIStateManager.Instance.PushRewardNoticePopup(mail.reward, description);
          if (mail.reward.itemType == MB_SHOP_TYPE_ITEM.EVENT_MONEY)
          {
            // Event money is added to the local balance here, because no user refresh follows in
            // this path.
            MBUserInfo.Instance.nEventMoney += (int)mail.reward.amount;
          }
        }
      }
    }
  }

  /// <summary>
  /// Prunes expired mail from both shared lists, writing remain_time on each mail as a side effect,
  /// then syncs the grid to the active tab's count. It also refreshes the bottom text and buttons,
  /// the tab badges and the stored counters.
  /// </summary>
  public void RefreshMailList() {
    m_objTab2.SetActive(true);
    List<MBMailInfo> nowmaillist = MBUserInfo.Instance.nowMailList;
    List<MBMailInfo> socialmaillist = MBUserInfo.Instance.socialList;

    // 보상이 지급되지 않은 메일 혹은 메세지만 사용
    long now_time = MBUtil.UnixTimeNow();
    // RemoveAll removes the items from MBUserInfo's own lists, so expired mail disappears
    // everywhere. A mail with expire_time equal to now has remain_time 0 and is dropped.
    nowmaillist.RemoveAll(delegate(MBMailInfo mail) {
      mail.remain_time = mail.expire_time - now_time;
      if (mail.remain_time <= 0) {
        return true;
      } else {
        return false;
      }
    });

    socialmaillist.RemoveAll(delegate(MBMailInfo mail) {
      mail.remain_time = mail.expire_time - now_time;
      if (mail.remain_time <= 0) {
        return true;
      } else {
        return false;
      }
    });

    int elementcount = 0; // 특정 타입의 메일이 몇개인지.
    if (m_mailType == FM_MailType.Normal) {
      m_targetMail = nowmaillist;
      elementcount = m_targetMail.Count;
    }else if(m_mailType == FM_MailType.Social) {
      m_targetMail = socialmaillist;
      elementcount = m_targetMail.Count;
    }
    else if(m_mailType == FM_MailType.MESSAGE) {
      // The Message tab leaves m_targetMail pointing at whichever list was used before; only the
      // grid count comes from messageList.
      elementcount = MBUserInfo.Instance.messageList.Count;
    }

    //  메일 갯수 변경되었을 때
    if (m_grid.Elements.Count > 0 && 
      m_grid.Elements.Count != elementcount) {
      m_grid.resetPosAll();
    }
    
    if (m_grid.Elements.Count == 0) {
      for (int i = 0; i < elementcount; ++i) {
        ((MBGrid)m_grid).InsertObject(i, 0);
      }
    } else {
      // 이미 하나이상 있으면 값만 변경
      // 개수가 적을 경우 하나하나 다시 넣고, 개수가 많을 경우 있는 것만 셋팅
      int nCount = Mathf.Max(elementcount, m_grid.Elements.Count);
      for (int i = 0; i < nCount; ++i) {
        if (i < m_grid.Elements.Count) {
          m_grid.SetObject(i, 0);
        } else {
          ((MBGrid)m_grid).InsertObject(i, 0);
        }
      }

      // 기존 깃수가 많으면 지워주기
      for (int i = m_grid.Elements.Count - 1; i >= elementcount; --i) {
        m_grid.RemoveObject(i);
      }
    }
    
    m_grid.resetPosAll();
    m_grid.RefreshScrollElement();
    SetBottomTextAndBT();

    m_grid.resetPosAll();
    m_grid.m_scrollView.Press(false);
    m_scrollView.ResetPosition();

    // Badges show the pruned list sizes, whichever tab is active.
    m_labelNorCnt.text = nowmaillist.Count.ToString();
    m_labelSocialCnt.text = socialmaillist.Count.ToString();
    m_objNormalCntParent.gameObject.SetActive(nowmaillist.Count > 0);
    m_objSocialCntParent.gameObject.SetActive(socialmaillist.Count > 0);

    // 알림 변경
    MBUserInfo.Instance.iNorMailCnt = nowmaillist.Count;
    MBUserInfo.Instance.iSocialCnt  = socialmaillist.Count;
    UpdateMessageBadge();
  }

  /// <summary>
  /// Chooses between the empty-list text and the info area, and fills the guide text with the count
  /// for the active tab. On mail tabs it also decides whether the receive-all button looks active.
  /// </summary>
  private void SetBottomTextAndBT() {
    if(m_mailType == FM_MailType.MESSAGE){
      int messageCnt = MBUserInfo.Instance.messageList.Count;
      // 메시지
      if(messageCnt > 0){
        _ShowNoMessage(false);
      }else{
        _ShowNoMessage(true);
      }
      m_guideTextMsg.text = string.Format(MBText.mail_note_description, messageCnt);
    }else{
      // 메일
      if(m_targetMail.Count > 0){
        _ShowNoMessage(false);
        if(!m_btnRecieveAll.isEnabled){
          m_btnRecieveAll.isEnabled = true;
        }

        // 재화 종류가 다수 있어서 우선은 하나라도 있으면 이렇게 처리하자
        bool canRecieve = false;
        int cnt = m_targetMail.Count;
        for(int i = 0 ; i < cnt ; i++){
          MB_SHOP_TYPE_ITEM itemType = m_targetMail[i].reward.itemType;
          canRecieve = MBRewardInfo.CanRecieveAll(itemType);
          if(canRecieve){
            break;
          }
        }

        m_objAllReceiveActBtn.SetActive(false);
        m_objAllReceiveDeActBtn.SetActive(false);
        if(canRecieve){
          m_objAllReceiveActBtn.SetActive(true);
        }else{
          m_objAllReceiveDeActBtn.SetActive(true);
        }

      }else{
        _ShowNoMessage(true);
        if(m_btnRecieveAll.isEnabled){
          m_btnRecieveAll.isEnabled = false;
        }
      }
      m_guideText.text = string.Format(MBText.mail_description, m_targetMail.Count);
    }
  }

  /// <summary>
  /// Showing is delayed by 0.05 seconds through a coroutine started by name, which lets
  /// StopCoroutine by the same name cancel a pending show when the list turns non-empty within that
  /// delay.
  /// </summary>
  private void _ShowNoMessage(bool bShow)
  {
    if (bShow)
    {
      StartCoroutine("co_ShowNoMessage");
    }
    else
    {
      StopCoroutine("co_ShowNoMessage");
      m_objNoMessage.SetActive(false);
      if(m_mailType == FM_MailType.MESSAGE){
        m_objInfo.SetActive(false);
        m_guideTextMsg.gameObject.SetActive(true);
      }else{
        m_objInfo.SetActive(true);
        m_guideTextMsg.gameObject.SetActive(false);
      }
    }
  }

  private IEnumerator co_ShowNoMessage()
  {
    yield return new WaitForSeconds(0.05f);
    m_objNoMessage.SetActive(true);
    m_objInfo.SetActive(false);
    m_guideTextMsg.gameObject.SetActive(false);
  }

  /// <summary>
  /// Fetches the total mail count and updates the message badge, then fetches the list and picks a
  /// tab. The callback runs after the optional RefreshMailList.
  /// </summary>
  private IEnumerator SetMailInfo(bool bRefreshList = false, System.Action complet = null)
  {
    NetResponse response = new NetResponse();
    response.onDone = (result) =>
    { 
      SetAlertMsgCnt(MBUserInfo.Instance.iMessageCnt);
    };
    yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncTotalMailCount(response));

    yield return StartCoroutine(StartRefreshMailList());
    if (bRefreshList)
    {
      RefreshMailList();
    }

    if (complet != null)
    {
      complet();
    }
  }

  /// <summary>
  /// Tab choice when no tab was stored: Normal by default, Social when there is no normal mail but
  /// there is social mail. When both mail lists are empty and unread messages exist, it goes to the
  /// Message tab through OnclickMessage. A stored tab is used once and then cleared.
  /// </summary>
  public IEnumerator StartRefreshMailList() {  
    NetResponse result = new NetResponse();
    yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncMail(
      MBGlobal.Instance().SettingData.m_eLanguage, result));

    if(result.isSuccess()){
      Debug.Log1("MBUserInfo.Instance.mailType : " + MBUserInfo.Instance.mailType);
      FM_MailType type = FM_MailType.Normal;
      if (MBUserInfo.Instance.mailType == FM_MailType.None)
      {
        if(MBUserInfo.Instance.iNorMailCnt == 0){
          if(MBUserInfo.Instance.iSocialCnt>0){
            type = FM_MailType.Social;
          }else if(MBUserInfo.Instance.socialList.Count == 0 && MBUserInfo.Instance.iMessageCnt >0){
            // Returns early, so the clearing of mailType below does not run on this path.
            OnclickMessage();
            yield break;
          }
        }
      }
      else
      {
        type = MBUserInfo.Instance.mailType;
      }

      SetTitleBtn(type);
      MBUserInfo.Instance.mailType = FM_MailType.None;
    }
  }

  /// <summary>
  /// Shows the receive-all button as inactive while the batch request runs; SetBottomTextAndBT sets
  /// it again on the next RefreshMailList.
  /// </summary>
  public void RecieveAll(){
    m_objAllReceiveActBtn.SetActive(false);
    m_objAllReceiveDeActBtn.SetActive(true);

    StartCoroutine(PlayRecieveAll(this));
  }

  /// <summary>
  /// Claims every mail in the current list, removes the individual building-parts entries from the
  /// result, and adds one aggregated parts entry. It then plays the queued card animations before
  /// the summary.
  /// </summary>
  public IEnumerator PlayRecieveAll(MonoBehaviour behaviour) {
    MBNetworkHTTP.MailResponse response = new MBNetworkHTTP.MailResponse();
    yield return StartCoroutine(MBEventQueue.PlayRecieveAllMail(this,response,m_targetMail,m_mailType));

    // 건물 카드 수령 연출 제거
    for (int i = response.m_listMailInfo.Count - 1; i >= 0; --i) {
      if (response.m_listMailInfo[i].IsBuildingPartsItem()) {
        response.m_listMailInfo.RemoveAt(i);
      }
    }

    // 건물 조각 지급건 수령 성공 상태로 추가
    MBMailInfo buildingPartsMailInfo = new MBMailInfo();
    buildingPartsMailInfo.reward = new MBRewardInfo();
    buildingPartsMailInfo.reward.itemType = MB_SHOP_TYPE_ITEM.BUILDING_PARTS;
    buildingPartsMailInfo.reward.rewardResult = true;
    // Sums the per-card pending part counts and zeroes them so they are not counted again; for
    // example, tags of 3 and 2 give an entry amount of 5.
    foreach (MBInfoCard card in MBUserInfo.Instance.listBuildingParts) {
      if (card.tagEventQueueNewParts > 0) {
        buildingPartsMailInfo.reward.amount += card.tagEventQueueNewParts;
        card.tagEventQueueNewParts = 0;
      }
    }
    response.m_listMailInfo.Add(buildingPartsMailInfo);
    
    yield return StartCoroutine(MBEventQueue.PlayCardEventAnimation(this));
    yield return StartCoroutine(PlayReceiveAllResult(response));
  }

  /// <summary>
  /// Refreshes the list first, then shows a summary only when HasRewardItem finds something among
  /// the successful rewards, and waits for that popup to close before reporting failures.
  /// </summary>
  private IEnumerator PlayReceiveAllResult(MBNetworkHTTP.MailResponse result)
  {
    if (result == null) 
    {
      yield break;
    }
    
    RefreshMailList();

    List<MBRewardInfo> rewardInfoes = new List<MBRewardInfo>();
    for (int i = 0; i < result.m_listMailInfo.Count; ++i)
    {
      if (result.m_listMailInfo[i] != null && result.m_listMailInfo[i].RewardResult)
      {
        rewardInfoes.Add(result.m_listMailInfo[i].reward);
      }
    }
    
    if (MBReceiveAllResultPopup.HasRewardItem(rewardInfoes))
    {
      allResultPopup = MBUIStateManager.Instance.PushReceiveAllResultPopup(rewardInfoes, MBText.button_mail_box_Getall);
      yield return StartCoroutine(WaitForClose(allResultPopup));
    }

    //보상 실패 개수가 있을 경우
    if (result.m_iFailCount > 0)
    {
      int defaultFailCount = 0;
      int energyFailCount = 0;
      for (int i = 0; i < result.m_listMailInfo.Count; ++i)
      {
        // Results are paired by index with m_listRewarded, bounded by its length. Failed energy
        // mail that has not expired is counted apart and gets no popup; any other failure triggers
        // one popup and a refetch.
        if (i < result.m_listRewarded.Count &&
          result.m_listRewarded[i] == false)
        {
          if (result.m_listMailInfo[i].reward.itemType == MB_SHOP_TYPE_ITEM.ENERGY
            && result.m_listMailInfo[i].IsExpired == false)
          {
            energyFailCount++;
          }
          else
          {
            defaultFailCount++;
          }
        }
      }
      if (defaultFailCount > 0)
      {
        if (result.m_max_gamemoney_mail) {
          systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.mail_reward_Fail_title, MBText.popup_get_money_fail, 2, 34, false, false, false);
        } else {
          systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, string.Format(MBText.mail_reward_Fail, defaultFailCount), 2, 34, false, false, false);
        }
        yield return StartCoroutine(this.SetMailInfo(true));
      }
    }
  }

  //최대치를 넘어서는 보상이 왔다.
  public void RefreshMaxTicketError(){
    MBUserInfo.Instance.mailType = this.m_mailType;
    StartCoroutine(SetMailInfo(true, () => {
    StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo());}));
    return;
  }

  private void OnRewardComplete_Building(MBInfoCard buildingInfo)
  {
    if (buildingInfo == null) {
      return;
    }
    // The popup shows no action button and is tagged as new, without the level-up tag.
    MBCardInfoPopupAdded popup = MBUIStateManager.Instance.PushCardInfoPopupAdded(buildingInfo);
    popup.SelectBtn(MBCardInfoPopupAdded.TYPE_BUTTON.none);
    popup.SetLevelUpTag(false, true);
    popup.SetNewTag(true);
  }
  
  /// <summary>
  /// Does nothing unless isNeedToRefreshBuildingParts is set. Otherwise it refetches mail and
  /// claims only the first BUILDING_CARD_BY_PARTS mail in the current list, through the normal
  /// reward path.
  /// </summary>
  private IEnumerator PlayBuildingByPartsReward(MBInfoCard buildingParts) {
    if (MBUserInfo.Instance.isNeedToRefreshBuildingParts == false) {
      yield break;
    }

    NetResponse result = new NetResponse();
    yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncMail(MBGlobal.Instance().SettingData.m_eLanguage, result));

    foreach (MBMailInfo mailInfo in m_targetMail) {
      if (mailInfo.reward.itemType == MB_SHOP_TYPE_ITEM.BUILDING_CARD_BY_PARTS) {
        yield return StartCoroutine(PlayRequestMailReward(mailInfo));
        break;
      }
    }
  }

  /// <summary>
  /// Reactivates the mailbox and then toggles the scroll view off and on, one frame apart each,
  /// after a presentation popup closes.
  /// </summary>
  IEnumerator ActiveWaitForEndOfFrame()
  {
    yield return new WaitForEndOfFrame();
    this.gameObject.SetActive(true);
    yield return new WaitForEndOfFrame();
    m_scrollView.gameObject.SetActive(false);
    yield return new WaitForEndOfFrame();
    m_scrollView.gameObject.SetActive(true);
  }

  /// <summary>
  /// Groups item types by their leading decimal digit, once the explicit character types are
  /// handled. Example: 7123 moves iBase through 10, 100, 1000 and 10000, stops, and 7123 / 1000
  /// gives 7, which is kLANDMARK. 65000 gives 6, which is kFRIEND. Single-digit, zero and negative
  /// codes give kNONE.
  /// </summary>
  public static eREWARDGROUP GetRewardGroup(MB_SHOP_TYPE_ITEM type) {
    int itemType = (int)type;

    // 주요 이벤트로 고정되었던 건물카드팩 21002 아이템 분리를 위해
    // 건물 보상은 기존 방식을 쓰지 않음
    if (type == MB_SHOP_TYPE_ITEM.CHARACTER ||
      type == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_LEGEND) {
      return eREWARDGROUP.kFRIEND;
    }

    int iBase = 10;
    int result = 0;

    while (itemType >= iBase)
    {
      iBase *= 10;
    }

    result = itemType / (iBase / 10);

    if (result == 6)
    {
      return eREWARDGROUP.kFRIEND;
    }
    else if (result == 7)
    {
      return eREWARDGROUP.kLANDMARK;
    }

    return eREWARDGROUP.kNONE;
  }

  //현재 메일의 갯수를 계산해서 UI와 외부를 연동하여 뿌린다.
  private void UpdateMessageBadge(){
    // Total badge count is social plus normal mail plus unread messages, as last stored in
    // MBUserInfo.
    MBUserInfo.Instance.iMailCount.Val = MBUserInfo.Instance.iSocialCnt + MBUserInfo.Instance.iNorMailCnt;
    MBUserInfo.Instance.iMailCount.Val += MBUserInfo.Instance.iMessageCnt;
  }
}

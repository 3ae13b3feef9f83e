/*
 * Runs the in-game options popup. Start finds its child widgets by hierarchy path, fills eight
 * toggles from saved settings and the Kakao3 push and message state, and greys out the rows that
 * only work with a connected SNS account. OnclickedOptionOn sends each toggle press, keyed by the
 * clicked object's numeric name, to a handler. That handler updates local settings, platform push
 * state or the server, and then writes the toggle back, in some cases only inside a success
 * callback. Account actions open confirmation popups, and external views are guarded by one-second
 * click flags and a touch blocker. CloseStart always closes the topmost child popup before the
 * option popup itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Kakaogame.SDK;

/// <summary>
/// Extends MBPopupLayer: it calls the base Start and Update, overrides CloseStart, and sets the
/// base CloseCallback.
/// </summary>
public class PopUpOption : MBPopupLayer
{
    public const string SELECT_BGM = "selectBGM";

    private UILabel m_kakaoId;
    private MBUISelector m_socialOptionLayer;
    private UILabel m_lableVersion;
    /// <summary>
    /// Eight toggles, indexed by the numeric names of their children: 0 BGM, 1 effects, 2 message
    /// allow, 3 open profile, 4 local notification, 5 day push, 6 night push, 7 allow searching.
    /// Start fills 0-3 from Root/Lgrid and 4-7 from Root/Lgrid2.
    /// </summary>
    private UIToggle[] m_toggleOptions = new UIToggle[8];
    /// <summary>
    /// Shows the m_bCheat state in the test layer. Unity runs OnEnable before Start, so on the
    /// first enable this is still null, which is why OnEnable checks it.
    /// </summary>
    private UILabel m_label3TurnEnd;
    public GameObject goDevBtnRoot;

    public UISlider m_QualitySetting;
    public UILabel m_lbCurQualitySetting;
    /// <summary>
    /// Overlay that SetTouchBlock shows for one second to swallow taps while an external view
    /// opens.
    /// </summary>
    public GameObject m_touchBlock;

    /// <summary>
    /// The latest confirmation pushed by the logout or unregister handlers. CloseStart closes it
    /// first while it is still active in the hierarchy.
    /// </summary>
    private MBBasicBtn2Popup m_popRecheckLogout;

    public GameObject m_eventCoupon;
    public GameObject m_goGuestLogoutBtn;
    public GameObject m_goUnregisteBtn;
    public GameObject m_goGuestUnregisteBtn;

    /// <summary>
    /// Set only by PlayCreadit. Both CloseStart and PlayCreadit test whether it is still active in
    /// the hierarchy.
    /// </summary>
    private PopUpCreadit creaditPopup;

    /// <summary>
    /// Resource path of this popup, made from the in-game bundle path prefix.
    /// </summary>
    public static string StateName = MBResConst.BUNDLE_INGAME_CONST_PATH + "PopUpOption";

    private void OnEnable()
    {
        // Clears all five debounce flags and hides the blocker, so a reopened popup accepts taps
        // at once, whatever state earlier one-second delays left behind.
        m_isClickedCS = m_isClickedNotice = m_isClickedGuide = m_isClickedCommunity = m_isClickedCoupon = false;
        m_touchBlock.SetActive(false);
        if (MBGlobal.Instance().m_bCheat)
        {
            if (m_label3TurnEnd != null)
                m_label3TurnEnd.text = "CheatOn";
        }
        else
        {
            if (m_label3TurnEnd != null)
                m_label3TurnEnd.text = "CheatOff";
        }
    }

    //========================================
    // Unity 
    //========================================
    protected override void Start()
    {
        base.Start();
        // 계정정보 객체 바인딩
        m_kakaoId = transform.Find("Root/bottomMenu/idLabel").GetComponent<UILabel>();
        m_socialOptionLayer = transform.Find("Root/SocialBT/SocialOptionLayer").GetComponent<MBUISelector>();
        m_lableVersion = transform.Find("Root/bottomMenu/ver").GetComponent<UILabel>();
        m_label3TurnEnd = transform.Find("Root/CheatLayer(For Test)/ButtonTestView/text1").GetComponent<UILabel>();

        bool isQa = false;

        // Only the server type "qa" adds the prefix, and no separator is inserted: if version_text
        // formats to X, the label reads QAX.
        if (MBBuildSetting.KAKAO_SERVERTYPE.Equals("qa"))
        {
            isQa = true;
        }

        var showVersion = string.Format(MBText.version_text, MBBuildSetting.GAME_VERSION);
        var showVersionName = string.Empty;
        if (isQa)
        {
            showVersionName = string.Format("{0}{1}", "QA", showVersion);
        }
        else
        {
            showVersionName = showVersion;
        }

        m_lableVersion.text = showVersionName;

        Transform gridL = transform.Find("Root/Lgrid");
        // Each toggle's child is named by its index, so OnclickedOptionOn can parse the name back
        // into the same array slot.
        for (int i = 0; i < 4; i++)
        {
            m_toggleOptions[i] = gridL.Find(i.ToString()).GetComponent<UIToggle>();
        }

        gridL = transform.Find("Root/Lgrid2");
        for (int i = 4; i < m_toggleOptions.Length; i++)
        {
            m_toggleOptions[i] = gridL.Find(i.ToString()).GetComponent<UIToggle>();
        }

        // Picks the login or logout layout and the matching guest or account buttons before the
        // toggle values are filled.
        SetSnsOption();

        m_toggleOptions[0].value = MBGlobal.Instance().SettingData.m_bSoundBg;
        m_toggleOptions[1].value = MBGlobal.Instance().SettingData.m_bSoundEffect;

        // Message allow (2) and open profile (3) only apply with a connected SNS account. Without
        // one, both are forced off here and their rows are greyed out below.
        if (Kakao3.IS_SNS_CONNECT)
        {
            SetMsgAllow(Kakao3.isAllowedMessage());
            m_toggleOptions[3].value = MBGlobal.Instance().SettingData.m_bIsOpenProfile;
        }
        else
        {
            m_toggleOptions[2].value = false;
            m_toggleOptions[3].value = false;
        }

        m_toggleOptions[4].value = MBGlobal.Instance().SettingData.m_bNotification;

        // One wrapper serves both queries by changing pushType between the calls. Day and night
        // push states come from Kakao3, not from local settings.
        KGPushOptionWrapper pushWrapper = new KGPushOptionWrapper();
        pushWrapper.pushType = KGPushOption.DAY;
        m_toggleOptions[5].value = Kakao3.PushEnableState(pushWrapper);

        pushWrapper.pushType = KGPushOption.NIGHT;
        m_toggleOptions[6].value = Kakao3.PushEnableState(pushWrapper);
        m_toggleOptions[7].value = MBGlobal.Instance().SettingData.m_bIsAllowSearching;

        Transform root = transform.Find("Root");

        // These rows are greyed out with a disabled collider rather than hidden when there is no
        // SNS connection.
        SetActive(root.Find("Lgrid/2").gameObject, Kakao3.IS_SNS_CONNECT);
        SetActive(root.Find("Lgrid/3").gameObject, Kakao3.IS_SNS_CONNECT);

        m_kakaoId = root.Find("bottomMenu/idLabel").GetComponent<UILabel>();
        // Shows an empty label when there is no social info or no player id.
        if (MBUserInfo.Instance.socialInfo == null || MBUserInfo.Instance.socialInfo.NzPlayerId == null)
            m_kakaoId.text = string.Empty;
        else
            m_kakaoId.text = MBUserInfo.Instance.socialInfo.NzPlayerId;

        // Developer buttons appear only in builds with TEST_OPTION set.
        goDevBtnRoot.SetActive(MBBuildSetting.TEST_OPTION);
        // Runs last so the quality slider reflects Unity's current level. It does nothing if the
        // slider is not active in the hierarchy.
        InitQualitySettign();

        m_eventCoupon.SetActive(true);
    }

    public override void CloseStart()
    {
        // Closes one layer per call: the credits popup if active, otherwise a pending logout or
        // unregister confirmation, and only when neither is active the option popup itself.
        if(creaditPopup != null && creaditPopup.gameObject.activeInHierarchy)
        {
            creaditPopup.CloseStart();
        }
        else if (m_popRecheckLogout != null && m_popRecheckLogout.gameObject.activeInHierarchy)
        {
            m_popRecheckLogout.CloseStart();
        }
        else
            base.CloseStart();
    }

    public void SetData(System.Action callback = null)
    {
        // Assigning the default null clears any callback set earlier.
        CloseCallback = callback;
    }

    /// <summary>
    /// When active, shows the row's ButtonOn and "on" children and hides "off". When inactive, it
    /// also repaints the row as disabled: name label colour (34,81,132)/255 with no effect, gray
    /// "off" sprite, text colour (82,126,178)/255, and a disabled ButtonOn collider so taps stop
    /// reaching it. An active call does not undo any of this repainting.
    /// </summary>
    private void SetActive(GameObject obj, bool active)
    {
        // A missing row object is ignored silently.
        if (obj == null)
            return;

        obj.transform.Find("ButtonOn").gameObject.SetActive(active);
        obj.transform.Find("on").gameObject.SetActive(active);
        obj.transform.Find("off").gameObject.SetActive(!active);

        // Active rows need no restyling, so the method stops here.
        if (active)
            return;

        UILabel label;

        label = obj.transform.Find("textName").GetComponent<UILabel>();
        if (label != null)
        {
            Color color = label.color;
            color = new Color(34.0f / 255.0f, 81.0f / 255.0f, 132.0f / 255.0f);
            label.color = color;
            label.effectStyle = UILabel.Effect.None;
        }

        UISprite sprite = obj.transform.Find("off").GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.spriteName = "btn3_gray";
        }

        label = sprite.transform.Find("text").GetComponent<UILabel>();
        if (label != null)
        {
            Color color = label.color;
            color = new Color(82.0f / 255.0f, 126.0f / 255.0f, 178.0f / 255.0f);
            label.color = color;
        }

        BoxCollider button = obj.transform.Find("ButtonOn").GetComponent<BoxCollider>();
        button.enabled = false;
    }

    /// <summary>
    /// Ignored when not connected, so toggle 2 keeps the false value Start gave it.
    /// </summary>
    private void SetMsgAllow(bool allow)
    {
        if (!Kakao3.IS_SNS_CONNECT)
            return;
        
        m_toggleOptions[2].value = allow;
    }

    /// <summary>
    /// Selector index 1 (logout layout) is used when connected and index 0 (login layout) for
    /// guests. The account unregister button and the guest logout/unregister buttons are never
    /// shown together.
    /// </summary>
    private void SetSnsOption()
    {
        if (Kakao3.IS_SNS_CONNECT)
        {
            m_socialOptionLayer.SetActiveUI(1);
            SocialExtension.SetLogoutBT(m_socialOptionLayer.CurrentObject());
            m_goGuestLogoutBtn.SetActive(false);
            m_goGuestUnregisteBtn.SetActive(false);
            m_goUnregisteBtn.SetActive(true);
        }
        else
        {
            m_socialOptionLayer.SetActiveUI(0);
            SocialExtension.SetLoginBT(m_socialOptionLayer.CurrentObject());
            m_goGuestLogoutBtn.SetActive(true);
            m_goGuestUnregisteBtn.SetActive(true);
            m_goUnregisteBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Three purchase loops run in order: diamond shop item 5 until diamonds reach 20000, building
    /// inventory item 5 until card slots reach 300, then character inventory item 5 until character
    /// slots reach 300. Each loop waits for the HTTP request, re-reads MBUserInfo, and ends on the
    /// first failed purchase.
    /// </summary>
    IEnumerator ExpandDeck()
    {
        while (MBUserInfo.Instance.nDiamond.Val < 20000 )
        {
            MBShopItem item = MBGlobal.Instance().mListShopDiamond[5];

            var buyResopnse = new BuyItemResponse();
            yield return MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuyItem(item, buyResopnse));

            if (!buyResopnse.isSuccess())
                break;
        }

        while (MBUserInfo.Instance.m_nCardSlotNumber < 300)
        {
            MBShopItem item = MBGlobal.Instance().BuildingInvenItem(5);

            var buyResopnse = new BuyItemResponse();
            yield return MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuyItem(item, buyResopnse));

            if (!buyResopnse.isSuccess())
                break;
        }

        while (MBUserInfo.Instance.m_nCharacterSlotNumber < 300)
        {
            MBShopItem item = MBGlobal.Instance().CharInvenItem(5);

            var buyResopnse = new BuyItemResponse();
            yield return MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuyItem(item, buyResopnse));

            if (!buyResopnse.isSuccess())
                break;
        }
    }

    /// <summary>
    /// Loads the building inventory if the card list is empty, then walks listCard and sells every
    /// card that does not have m_bUsing set.
    /// </summary>
    IEnumerator SellAllCard()
    {
        if (MBUserInfo.Instance.listCard.Count == 0)
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuildingInven());

        int i = 0;
        while (i < MBUserInfo.Instance.listCard.Count)
        {
            MBInfoCard card = MBUserInfo.Instance.listCard[i];

            var result = new NetResponse();

            // Cards in use skip the request and keep an untouched response.
            if (!card.m_bUsing)
                yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCardSell(card, result));

            if (!result.isSuccess())
                i++;
        }
    }

    /// <summary>
    /// Tops diamonds up to 20000 with diamond item 4. It then makes sure both pack shop lists and
    /// both inventories are loaded, and finally buys pack item 5 in each shop until count + 30 is
    /// no longer below 300.
    /// </summary>
    IEnumerator BuyCardFull()
    {
        while (MBUserInfo.Instance.nDiamond.Val < 20000)
        {
            MBShopItem item = MBGlobal.Instance().mListShopDiamond[4];

            var buyResopnse = new BuyItemResponse();
            yield return MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuyItem(item, buyResopnse));

            if (!buyResopnse.isSuccess())
                break;
        }

        // Shop info is requested only when the flag says the pack list has not been loaded, before
        // mListShopBuildingPack is indexed below.
        if (!MBGlobal.Instance().m_isShopDataOnBuildingPack)
        {
            var result = new NetResponse();
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncShopInfo(MB_SHOP_POSITION.BUILDING_SHOP, result, false));
        }

        if (!MBGlobal.Instance().m_isShopDataOnCharacterPack)
        {
            var result = new NetResponse();
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncShopInfo(MB_SHOP_POSITION.CHARACTER_SHOP, result, false));
        }

        if (MBUserInfo.Instance.listCard.Count == 0)
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuildingInven());

        if (MBUserInfo.Instance.listCharacter.Count == 0)
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterInven());


        // Stops once at least 270 are held. For example, at 250 cards 280 < 300 so it buys; at
        // 270, 300 < 300 is false, so the loop ends. A failed purchase also ends it.
        while (MBUserInfo.Instance.listCard.Count + 30 < 300)
        {
            MBShopItem item = MBGlobal.Instance().mListShopBuildingPack[5];

            var buyResopnse = new BuyItemResponse();
            yield return MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuyItem(item, buyResopnse));

            if (!buyResopnse.isSuccess())
                break;
        }

        // Same rule for characters, using the character pack list.
        while (MBUserInfo.Instance.listCharacter.Count + 30 < 300)
        {
            MBShopItem item = MBGlobal.Instance().mListShopCharacterPack[5];

            var buyResopnse = new BuyItemResponse();
            yield return MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuyItem(item, buyResopnse));

            if (!buyResopnse.isSuccess())
                break;
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    #region Option Controller

    /// <summary>
    /// Writes the value to the static local flag, SettingData and the PlayerPrefs key
    /// LocalBGSoundOption (1 or 0), then saves settings.
    /// </summary>
    public void OnSelectOptionBgm(bool value, string bgmName)
    {
        MBSettingData.m_bLocalBGSoundOption = MBGlobal.Instance().SettingData.m_bSoundBg = value;
        PlayerPrefs.SetInt("LocalBGSoundOption", value ? 1 : 0);
        MBGlobal.Instance().SettingData.SaveUserSetting();

        // Music starts only when enabled and a name is given. Turning it off, or passing an empty
        // name, stops the BGM.
        if (value && !string.IsNullOrEmpty(bgmName))
        {
            // The initial BGM volume is 0.4.
            MBSoundManager.Instance().PlayBGMInitailSound(bgmName, 0.4f);
        }
        else
        {
            MBSoundManager.Instance().StopBGM();
        }
    }
    public void OnSelectOptionEffect(bool value)
    {
        // Effects are muted through EffectVolume (0 or 1), while NGUI's soundVolume is held at 1.
        MBSettingData.m_bLocalSoundOption = MBGlobal.Instance().SettingData.m_bSoundEffect = value;

        NGUITools.soundVolume = 1.0f;
        MBGlobal.Instance().SettingData.SaveUserSetting();
        MBSoundManager.Instance().EffectVolume = (value) ? 1.0f : 0.0f;

        // The touch sound plays only when effects are turned on, which confirms the change
        // audibly.
        if (value)
            MBSoundManager.Instance().PlayOneShot("touch");
    }

    /// <summary>
    /// Turning on revives scheduled local notifications and turning off clears them. An auto-close
    /// popup then shows the agree or block text with the current local date as year.month.day.
    /// </summary>
    public void OnSelectLocalPushNotice(bool value)
    {
        MBGlobal.Instance().SettingData.m_bNotification = value;
        MBGlobal.Instance().SettingData.SaveUserSetting();

        if (value)
            LocalNotificationManager.RevivalLocalNotification();
        else
            LocalNotificationManager.ClearLocalNotification();

        DateTime now = MBUtil.ToDateTimeFromNow(); // now
        now = now.ToLocalTime();

        string text = string.Format(value ? MBText.push_agree : MBText.push_block, now.ToLocalTime().ToString("yyyy.MM.dd"));
        MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, text, true);
    }

    /// <summary>
    /// Asks Kakao3 to change the day or night push state. Both callbacks re-read PushEnableState
    /// into toggle 5 (DAY) or 6 (any other type) instead of trusting value, so the UI matches the
    /// platform.
    /// </summary>
    public void OnSelectOptionPushNotice(KGPushOptionWrapper pushWrapper, bool value, string text)
    {
        Kakao3.SetPushEnableState(pushWrapper, value, () =>
        {
            // Only this first callback formats the date into text as {0} and shows the result
            // popup.
            m_toggleOptions[pushWrapper.pushType == KGPushOption.DAY ? 5 : 6].value = Kakao3.PushEnableState(pushWrapper);

            DateTime now = MBUtil.ToDateTimeFromNow(); // now
            text = string.Format(text, now.ToLocalTime().ToString("yyyy.MM.dd"));
            MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, text, true);
        }, () =>
        {
            m_toggleOptions[pushWrapper.pushType == KGPushOption.DAY ? 5 : 6].value = Kakao3.PushEnableState(pushWrapper);
        });
    }
    #endregion

    #region SNS Option
    // login
    public void OnClickedLogin()
    {
        Debug.DeviceLog("OnClickedLogin()");

        // Only guests restart the login flow; a connected user's tap does nothing.
        if (Kakao3.IS_SNS_CONNECT == false)
        {
            MBGlobal.Instance().m_MainFrame.RestartKakaoLogin();
        }
    }

    // logout
    public void OnClickedLogout()
    {
        Debug.DeviceLog("OnClickedLogout()");
        // Connected users only. The confirmation is stored so CloseStart closes it before the
        // option popup.
        if (Kakao3.IS_SNS_CONNECT == true)
        {
            m_popRecheckLogout = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(string.Empty, MBText.option_popup_logout_remind);
            m_popRecheckLogout.m_onBtn0 = delegate ()
            {
                // The connection is checked again when OK is pressed, since it is read at that
                // later time.
                if (Kakao3.IS_SNS_CONNECT == true)
                {
                    Debug.DeviceLog("IS_SNS_CONNECT");
                    // After the social logout completes, local notifications are cleared, the
                    // social user is set to null, and the game restarts.
                    SocialExtension.Instance.Logout(MBUserInfo.Instance.socialInfo.socialType, () =>
                    {
                        LocalNotificationManager.ClearLocalNotification();

                        MBUserInfo.Instance.SetSocialUser(null);
                        MBUtil.RestartGame();
                    });
                }
            };
        }
    }

    /// <summary>
    /// Same confirmation, logout and restart as OnClickedLogout, but only when IS_SNS_CONNECT is
    /// false. It still logs out through the stored socialInfo.socialType.
    /// </summary>
    public void OnClickedGuestLogout()
    {
        Debug.DeviceLog("OnClickedGuestLogout()");
        if (Kakao3.IS_SNS_CONNECT == false)
        {
            m_popRecheckLogout = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(string.Empty, MBText.option_popup_logout_remind);
            m_popRecheckLogout.m_onBtn0 = delegate ()
            {
                if (Kakao3.IS_SNS_CONNECT == false)
                {
                    SocialExtension.Instance.Logout(MBUserInfo.Instance.socialInfo.socialType, () =>
                    {
                        LocalNotificationManager.ClearLocalNotification();

                        MBUserInfo.Instance.SetSocialUser(null);
                        MBUtil.RestartGame();
                    });
                }
            };
        }
    }

    /// <summary>
    /// Asks for confirmation first. On Yes, local notifications are cleared and the unregister
    /// request runs on the main frame's coroutine runner. The SDK Unregister call happens only in
    /// the response's onDone, reading socialInfo at that time.
    /// </summary>
    public void OnClickedUnregister()
    {
        Debug.DeviceLog("OnClickedUnregister()");

        Action act = () =>
        {
            var response = new NetResponse();
            response.onDone = (result) => {

                SocialExtension.Instance.Unregister(MBUserInfo.Instance.socialInfo.socialType);
            };
            LocalNotificationManager.ClearLocalNotification();
            // Started on m_MainFrame rather than this popup, so the request's lifetime is tied to
            // the main frame, not to this object.
            MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUnRegister(response));
        };

        var popup = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(string.Empty, MBText.popup_friendsmarble_withdrawal);
        popup.m_onBtn0 = act;
        // Plays the "lack_source" sound as the withdrawal warning appears.
        MBSoundManager.Instance().PlayOneShot("lack_source");
        m_popRecheckLogout = popup;
    }

    /// <summary>
    /// Same as OnClickedUnregister but with the guest withdrawal text, and it does not clear local
    /// notifications before the request.
    /// </summary>
    public void OnClickedGuestUnregister()
    {
        Debug.DeviceLog("OnClickedGuestUnregister()");

        Action act = () =>
        {
            var response = new NetResponse();
            response.onDone = (result) => {

                SocialExtension.Instance.Unregister(MBUserInfo.Instance.socialInfo.socialType);
            };

            MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUnRegister(response));
        };

        var popup = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(string.Empty, MBText.popup_friendsmarble_withdrawal_guest);
        popup.m_onBtn0 = act;
        MBSoundManager.Instance().PlayOneShot("lack_source");
        m_popRecheckLogout = popup;
    }

    /// <summary>
    /// Unlike PlayCreadit, the pushed credits popup is not stored, so CloseStart does not treat it
    /// as a child layer.
    /// </summary>
    public void OnClickedR1()
    {
        MBUIStateManager.Instance.PushCredits();
    }

    /// <summary>
    /// Opens customer service without the debounce flag or touch block that OnClickCS uses.
    /// </summary>
    public void OnClickedR2()
    {
        Kakao3.ShowCS();
    }
    #endregion

    /// <summary>
    /// Test builds only, and only after the confirmation popup.
    /// </summary>
    public void OnClickedDEVReset()
    {
        if (MBBuildSetting.TEST_OPTION)
        {
            var popUp = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo("경고!", "모든 데이터가 초기화 됩니다. 정말 초기화 하시겠습니까?", false);
            popUp.m_onBtn0 = delegate ()
            {
                // In the reset response callback, it clears friend mission, menu, in-game tutorial
                // and tutorial state, clears user records, restarts the main frame, deletes the
                // InGameTutorialEnd pref, and resets tooltip, event tutorial and guide flags.
                // m_check_mission_achive is cleared one second later.
                StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserDataReset(new NetResponse((result) =>
                {
                    MBFriendMissionManager.ClearProgressData();
                    MBMenuTutorialManager.ResetTutorialData();
                    MBIngameTutorialManager.ResetInegameEventTutorial();
                    MBTutorialManager.Instance().ResetState();
                    MBUserInfo.Instance.AllRecordClear();
                    MBGlobal.Instance().m_MainFrame.Restart();
                    Application.Quit();
                    PlayerPrefs.DeleteKey("InGameTutorialEnd");
                    MBGlobal.Instance().DelayFunc(1.0f, () =>
                    {
                        MBEventQueueIngameInvite.m_check_mission_achive = false;
                    });
                    MBGlobal.Instance().SetToolTipReset();
                    MBGlobal.Instance().SetEventTutorialReset();
                    MBGlobal.Instance().SetEventGuideReset();
                })));
            };
        }
    }

    /// <summary>
    /// Test builds only: flips the global cheat flag and updates the test label.
    /// </summary>
    public void OnClicked3TurnEnd()
    {
        if (MBBuildSetting.TEST_OPTION)
        {
            MBGlobal.Instance().m_bCheat = !MBGlobal.Instance().m_bCheat;

            if (MBGlobal.Instance().m_bCheat)
            {
                m_label3TurnEnd.text = "CheatOn";
            }
            else
            {
                m_label3TurnEnd.text = "Cheatoff";
            }
        }
    }

    /// <summary>
    /// Test builds only: after confirmation, loads the DiceViewer scene through the main frame and
    /// then deactivates the main frame.
    /// </summary>
    public void OnClickedDEVDiceViewer()
    {
        if (MBBuildSetting.TEST_OPTION)
        {
            var popUp = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(string.Empty, "주사위 미리보기 화면으로\n이동 하시겠습니까?", false);
            popUp.m_onBtn0 = delegate ()
            {
                MBGlobal.Instance().m_MainFrame.StartCoroutine(MBSceneManager.Instance().LoadSceneAsync("DiceViewer", true));
                MBGlobal.Instance().m_MainFrame.gameObject.SetActive(false);
            };
        }
    }

    /// <summary>
    /// Same as the dice viewer path, but loads Scene_CharacterViewer and also switches the menu
    /// camera off.
    /// </summary>
    public void OnClickedDEVCharacterViewer()
    {
        if (MBBuildSetting.TEST_OPTION)
        {
            var popUp = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(string.Empty, "캐릭터 미리보기 화면으로\n이동 하시겠습니까?", false);
            popUp.m_onBtn0 = delegate ()
            {
                MBGlobal.Instance().m_MainFrame.StartCoroutine(MBSceneManager.Instance().LoadSceneAsync("Scene_CharacterViewer", true));
                MBCommonUIManager.Instance.OnOffMenuCamera(false);
                MBGlobal.Instance().m_MainFrame.gameObject.SetActive(false);
            };
        }
    }

    public void PopupUnimplement()
    {
        // Shows the shared "not implemented" notice.
        MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.popup_unimplemented, 2, 34, false, false, false);
    }

    /// <summary>
    /// Debounce flags: each is set on a click and cleared by a one-second DelayFunc, so repeat taps
    /// within that second return early. OnEnable resets all of them.
    /// </summary>
    private bool m_isClickedCS;
    private bool m_isClickedNotice;
    private bool m_isClickedGuide;
    private bool m_isClickedCommunity;
    private bool m_isClickedCoupon;

    public void OpenCouponPopup()
    {
        if (m_isClickedCoupon)
        {
            return;
        }
        m_isClickedCoupon = true;

        MBGlobal.Instance().DelayFunc(1.0f, () =>
        {
            m_isClickedCoupon = false;
        });

        // With Kakao as the base social type, the SDK coupon popup opens behind the touch block
        // and its result is ignored. Other types open the game's own input, which passes the
        // entered code to OpenCouponPopup_Result.
        if (SocialExtension.BASE_SOCIAL_TYPE == SocialType.Kakao)
        {
            SetTouchBlock();

            KGCoupon.ShowCouponPopup((result) => { });
        }
        else
        {
            MBUtil.PushCouponPopup(OpenCouponPopup_Result);
        }
    }

    public void OpenCouponPopup_Result(string couponCode)
    {
        // A code already in consumeCouponList fails locally without a server call.
        if (MBUserInfo.Instance.consumeCouponList.Contains(couponCode))
        {
            MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_coupon_fail_title, MBText.popup_coupon_fail_text, true);
        }
        else
        {
            StartCoroutine(RequestFuncCoupon(couponCode));
        }
    }

    /// <summary>
    /// Waits for the coupon request to finish.
    /// </summary>
    IEnumerator RequestFuncCoupon(string couponCode)
    {
        MBNetworkHTTP.CouponResponse response = new MBNetworkHTTP.CouponResponse();
        yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCoupon(couponCode, response));

        // A successful request shows the success popup only when isReward is set, and the fail
        // popup otherwise. A failed request shows nothing here.
        if (response.isSuccess())
        {
            if (response.isReward)
            {
                MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_coupon_success_title, MBText.popup_coupon_success_text, true);
            }
            else
            {
                MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_coupon_fail_title, MBText.popup_coupon_fail_text, true);
            }
        }
    }


    public void OnClickedBackKey()
    {
        var response = new NetResponse();
        response.onDone = delegate (NetResponse result)
        {
            CloseStart();
        };
    }

    /// <summary>
    /// Handles every option row. The clicked object's name is parsed as the toggle index: a
    /// non-numeric name throws FormatException, and a number above 7 throws on the array read
    /// before the switch. val is the inverse of the current toggle value.
    /// </summary>
    public void OnclickedOptionOn(GameObject obj)
    {
        var idx = int.Parse(obj.name);
        var val = !m_toggleOptions[idx].value;

        switch (idx)
        {
            case 0:
                // Turning on plays the main menu BGM; turning off passes an empty name, which
                // stops it.
                OnSelectOptionBgm(val, val ? "BGM_main_menu" : "");
                m_toggleOptions[idx].value = val;
                break;
            case 1:
                // Cases 0, 1 and 4 apply locally and set the toggle at once.
                OnSelectOptionEffect(val);
                m_toggleOptions[idx].value = val;
                break;
            case 2:
                // The toggle is set to val but then overwritten by SetMsgAllow with the dialog's
                // answer. Nothing changes until the dialog calls back.
                Kakao3.ShowMessageBlockDialog((allow) =>
                {
                    m_toggleOptions[idx].value = val;
                    SetMsgAllow(allow);
                });
                break;
            case 3:
                // The server takes both flags together, so the stored searching flag is sent
                // unchanged. Only on success do the toggle, the local setting, the popup and the
                // leaderboard profileOption ("1" or "0") update.
                StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserGameSetting(val, MBGlobal.Instance().SettingData.m_bIsAllowSearching, () =>
                {
                    m_toggleOptions[idx].value = val;
                    MBGlobal.Instance().SettingData.m_bIsOpenProfile = val;

                    MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, val ? MBText.option_popup_profile_on : MBText.option_popup_profile_off, true);

                    LeaderBoardForKakao.SetInfo("profileOption", MBGlobal.Instance().SettingData.m_bIsOpenProfile ? "1" : "0");
                }, null));
                break;

            case 4:
                {
                    OnSelectLocalPushNotice(val);
                    m_toggleOptions[idx].value = val;
                    break;
                }
            // Day push. These handlers keep one rule: night push is never on while day push is
            // off.
            case 5:
                {
                    var pushItem = new KGPushOptionWrapper();
                    pushItem.pushType = KGPushOption.DAY;

                    if (!val)
                    {
                        // Turning day off while night is on switches off day, then night, and
                        // shows the dual-block popup. A failure at either step sets both toggles
                        // back to true. Example: day on, night on, tap day, and both end off.
                        if (m_toggleOptions[6].value)
                        {
                            Kakao3.SetPushEnableState(pushItem, false, () =>
                            {
                                Kakao3.SetPushEnableState(new KGPushOptionWrapper { pushType = KGPushOption.NIGHT }, false, () =>
                                {
                                    m_toggleOptions[5].value = m_toggleOptions[6].value = false;
                                    DateTime now = MBUtil.ToDateTimeFromNow(); // now
                                    now = now.ToLocalTime();
                                    string text = string.Format(MBText.public_push_dual_block, now.ToLocalTime().ToString("yyyy.MM.dd"));
                                    MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, text, true);
                                }, () =>
                                {
                                    m_toggleOptions[5].value = m_toggleOptions[6].value = true;
                                });
                            }, () =>
                            {
                                m_toggleOptions[5].value = m_toggleOptions[6].value = true;
                            });
                        }
                        else
                        {
                            // Day off with night already off, or day on, changes day alone.
                            OnSelectOptionPushNotice(pushItem, val, MBText.public_push_block);
                        }
                    }
                    else
                    {
                        OnSelectOptionPushNotice(pushItem, val, MBText.public_push_agree);
                    }

                    break;
                }
            // Night push, under the same day/night rule.
            case 6:
                {
                    var pushItem = new KGPushOptionWrapper();
                    pushItem.pushType = KGPushOption.NIGHT;

                    if (val)
                    {
                        // Turning night on while day is off enables night, then day, so both end
                        // on. Either failure sets both toggles back to false. Night on with day
                        // already on, or night off, changes night alone.
                        if (!m_toggleOptions[5].value)
                        {
                            Kakao3.SetPushEnableState(pushItem, true, () =>
                            {
                                Kakao3.SetPushEnableState(new KGPushOptionWrapper { pushType = KGPushOption.DAY }, true, () =>
                                {
                                    m_toggleOptions[5].value = m_toggleOptions[6].value = true;
                                    DateTime now = MBUtil.ToDateTimeFromNow().ToLocalTime(); // now
                                    now = now.ToLocalTime();
                                    string text = string.Format(MBText.public_push_dual_agree, now.ToLocalTime().ToString("yyyy.MM.dd"));
                                    MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, text, true);
                                }, () =>
                                {
                                    m_toggleOptions[5].value = m_toggleOptions[6].value = false;
                                });
                            }, () =>
                            {
                                m_toggleOptions[5].value = m_toggleOptions[6].value = false;
                            });
                        }
                        else
                        {
                            OnSelectOptionPushNotice(pushItem, val, MBText.public_push_night_agree);
                        }
                    }
                    else
                    {
                        OnSelectOptionPushNotice(pushItem, val, MBText.public_push_night_block);
                    }

                    break;
                }
            // Mirror of case 3: sends the stored profile flag unchanged with the new searching
            // flag, and updates the toggle and setting only on success.
            case 7:
                {
                    StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserGameSetting(MBGlobal.Instance().SettingData.m_bIsOpenProfile, val, () =>
                    {
                        m_toggleOptions[idx].value = val;
                        MBGlobal.Instance().SettingData.m_bIsAllowSearching = val;

                        MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, val ? MBText.option_search_friends_on : MBText.option_search_friends_off, true);
                    }, null));
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Debounced for one second and covered by the touch block while the CS view opens.
    /// </summary>
    public void OnClickCS()
    {
        if (m_isClickedCS)
        {
            return;
        }
        m_isClickedCS = true;

        MBGlobal.Instance().DelayFunc(1.0f, () =>
        {
            m_isClickedCS = false;
        });

        SetTouchBlock();
        Kakao3.ShowCS();
    }

    public void OnClickNotice()
    {
        if (m_isClickedNotice)
        {
            return;
        }
        m_isClickedNotice = true;

        MBGlobal.Instance().DelayFunc(1.0f, () =>
        {
            m_isClickedNotice = false;
        });

        SetTouchBlock();
        Kakao3.ShowNoticeView();
    }

    /// <summary>
    /// Agreement and privacy views get the touch block but no debounce flag.
    /// </summary>
    public void OnClickAgreement()
    {
        SetTouchBlock();
        Kakao3.ShowAgreement();
    }

    public void OnClickPrivacy()
    {
        SetTouchBlock();
        Kakao3.ShowPrivacy();
    }

    /// <summary>
    /// Guide and community views are debounced but get no touch block.
    /// </summary>
    public void OnClickGuide()
    {
        if (m_isClickedGuide)
        {
            return;
        }
        m_isClickedGuide = true;

        MBGlobal.Instance().DelayFunc(1.0f, () =>
        {
            m_isClickedGuide = false;
        });

        Kakao3.ShowInAppWebView(Kakao3.GameGuideUrl);
    }

    public void OnClickCommunity()
    {
        if (m_isClickedCommunity)
        {
            return;
        }
        m_isClickedCommunity = true;

        MBGlobal.Instance().DelayFunc(1.0f, () =>
        {
            m_isClickedCommunity = false;
        });

        Kakao3.ShowInAppWebView(Kakao3.CommunityUrl);
    }

    /// <summary>
    /// Copies NzPlayerId to the clipboard through UniClipboard and confirms with an auto-close
    /// popup.
    /// </summary>
    public void OnClickCopy()
    {
        UniClipboard.SetText(MBUserInfo.Instance.socialInfo.NzPlayerId);
        MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, MBText.popup_id_copy, true);
    }

    private void InitQualitySettign()
    {
        // Runs only while the slider is visible. It sets one step per Unity quality level and
        // shows the current level's name.
        if (m_QualitySetting.gameObject.activeInHierarchy)
        {
            string[] names = QualitySettings.names;
            m_QualitySetting.numberOfSteps = names.Length;

            //number of qualitySteps
            int qualitySettingIndex = QualitySettings.GetQualityLevel();
            m_lbCurQualitySetting.text = names[qualitySettingIndex];
            // The slider value is the level normalised to 0..1. For example, level 2 of 4 names
            // gives 2/3 ≈ 0.667.
            m_QualitySetting.value = (float)qualitySettingIndex / (float)(names.Length - 1);
        }
    }

    public void OnChangeQualitySettingSlider()
    {
        string[] names = QualitySettings.names;

        // Maps the slider value back to a level index. With 4 steps, 0.667 × 3 is about 2.0, and
        // the int cast truncates to level 2.
        int qualitySetting = (int)(m_QualitySetting.value * (m_QualitySetting.numberOfSteps - 1));
        QualitySettings.SetQualityLevel(qualitySetting);
        m_lbCurQualitySetting.text = names[qualitySetting];
    }

    /// <summary>
    /// Every call schedules its own one-second hide, so with overlapping calls the blocker
    /// disappears one second after the first call.
    /// </summary>
    private void SetTouchBlock()
    {
        m_touchBlock.SetActive(true);
        MBGlobal.Instance().DelayFunc(1.0f, () =>
        {
            m_touchBlock.SetActive(false);
        });
    }
    
    //크레딧 자동재생 추가 지획
    public void PlayCreadit()
    {
        // Returns while an earlier credits popup is still active, so only one is open at a time.
        if (creaditPopup != null && creaditPopup.gameObject.activeInHierarchy)
        {
            return;
        }
        // Stored so CloseStart closes the credits popup before the option popup.
        creaditPopup = MBUIStateManager.Instance.PushPopupCreadit();
    }
}

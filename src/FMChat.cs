/*
 * Builds and drives an emoticon chat panel for one local player, both in a waiting room (OutGame)
 * and during play (InGame). One of the two Set overloads must run first: it picks the character
 * index, filters the shared emoticon table into per-type clip-name lists and fixed texts, and
 * reads five custom texts from PlayerPrefs. It then lays out face, silence, dynamic, fixed-text
 * and custom-text buttons under m_emoticonParent by moving the shared m_fOrigenX/m_fOrigenY
 * cursor. A button's identity is encoded in its object name "charIdx_type_idx", which
 * OnClickEmotiCon parses and sends with a team option through MBNetworkTCP. Incoming emoticons
 * arrive in PlayEmoTicon, which drops messages from banned senders or for the other team, replaces
 * the sender's balloon in m_dicEmoticon and destroys it after MBConst.CHATTINGVIEWTIME.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class FMChat : MonoBehaviour
{
    /// <summary>
    /// Number of fixed-text buttons shown at once, and also the width of the m_EmoticonIdx window
    /// in ParsingJsonData. That window starts at 0 out of game and at this value in game, so out of
    /// game indices 0 to 3 supply the texts and in game indices 4 to 7 do.
    /// </summary>
    private const int FIXED_TEXT_COUNT = 4;
    /// <summary>
    /// Number of custom-text slots; slot i reads and writes the PlayerPrefs key given by
    /// ((FM_EMOTICONTEXT)i).ToString().
    /// </summary>
    private const int CUSTOM_TEXT_COUNT = 5;

    public enum GameState { OutGame, InGame }
    /// <summary>
    /// Set by the Set overloads: Set(roomInfo) makes it OutGame and Set() makes it InGame. It
    /// decides the fixed-text window, the sender slot used when sending, which ban and team checks
    /// run, and the balloon depth, prefab and position.
    /// </summary>
    private GameState m_gameState = GameState.OutGame;

    public MBChessManRoomInfo m_roomData = null;
    private MBChessMan m_curChessman = null;

    /// <summary>
    /// Zero-based character index, taken as the character's m_nParent minus one; it filters the
    /// emoticon table and prefixes every button name and sprite name.
    /// </summary>
    private int m_CharIdx = 0;

    public GameObject m_objEmoticonTotal = null;
    public GameObject m_objBackGround = null;
    /// <summary>
    /// Collider switched through EmoticonBalloon; Open disables it while the panel is visible.
    /// SetChattingOnOff also looks under it for the OffChat marker.
    /// </summary>
    public BoxCollider m_emoBox = null;

    /// <summary>
    /// Frame-time accumulator for the send cooldown handled in Update.
    /// </summary>
    private float fTime = 0;

    /// <summary>
    /// Parts of the edit toggle prefab created in SetCustomEmoticon; they stay null until that
    /// runs, and every use checks them for null.
    /// </summary>
    private GameObject m_objEditShadow = null;
    private UIToggle m_editSelectToggle = null;
    private GameObject m_objEditOn = null;
    private GameObject m_objEditOff = null;

    public enum CustomMode { kEdit = 0, kNoneEdit }
    public enum EmoticonType { kFace = 0, kSilence, kDynamic, kFixedText, kInputText}
    /// <summary>
    /// Static, so the mode read through EditMode is shared by every FMChat instance rather than
    /// held per panel.
    /// </summary>
    private static CustomMode m_editMode = CustomMode.kNoneEdit;
    /// <summary>
    /// The custom-text buttons built by SetCustomEmoticon; Init clears this list, and edit mode,
    /// chat on/off and Open(false) walk it.
    /// </summary>
    private List<EmoticonText> emoticonCustomGroup = new List<EmoticonText>();

    public GameObject m_emoticonParent = null;
    /// <summary>
    /// Current balloon per sender slot. Start seeds ORDER_0 to ORDER_3 with null, and PlayEmoTicon
    /// overwrites the entry for each new balloon. Destroyed balloons remain as entries, and Unity's
    /// overloaded == makes them compare equal to null, so the null checks in CloseEmoTicon and
    /// CloseEmoticonAll skip them.
    /// </summary>
    public Dictionary<MB_CHESSMAN, FMChatBalloon> m_dicEmoticon = new Dictionary<MB_CHESSMAN, FMChatBalloon>();
    private MBChatting m_chatScript = null;
    /// <summary>
    /// Send cooldown flag: OnClickEmotiCon sets it and Update clears it, and both mirror it onto
    /// the chat input's MBChatting so the two block resends together.
    /// </summary>
    public bool EmoTiconDelay = false;

    public static CustomMode EditMode { get { return m_editMode; } }
    public bool EmoticonBalloon { set { m_emoBox.enabled = value; } }

    private GameObject m_objxBtn = null;
    private GameObject m_objAllBtn = null;
    private GameObject m_objTeamBtn = null;

    UISprite m_objGroupIcon_all = null;
    UISprite m_objGroupText_all = null;
    UISprite m_objGroupIcon_team = null;
    UISprite m_objGroupText_team = null;

    private bool m_bChatOn = true;
    /// <summary>
    /// Shadow sprites of every face, silence and dynamic button, shown while chatting is off.
    /// SetFaceEmoticon and SetFaceEmoticon_Competition both add to it, so the face shadows of both
    /// sets are toggled.
    /// </summary>
    private List<UISprite> emoticonBtnShadows = new List<UISprite>();
    /// <summary>
    /// Every fixed and custom text button; SetChattingOnOff uses it to pass on the chat on/off
    /// state.
    /// </summary>
    private List<EmoticonText> emoticonTexts = new List<EmoticonText>();

    /// <summary>
    /// Animation clip names per emoticon type, rebuilt by ParsingJsonData with one list each for
    /// kFace, kSilence, kDynamic and kFixedText. The position in a list is the emoticon index used
    /// in button names and in PlayEmoTicon. kInputText has no entry.
    /// </summary>
    Dictionary<FMChat.EmoticonType, List<string>> m_dicCharAniName = new Dictionary<EmoticonType, List<string>>();

    /// <summary>
    /// Count of accepted table rows per type, filled in ParsingJsonData; for fixed text it counts
    /// only rows inside the index window, not every fixed-text row.
    /// </summary>
    private Dictionary<FMChat.EmoticonType, int> m_emoticonCnt = new Dictionary<EmoticonType, int>();
    
    /// <summary>
    /// Fixed-text strings for this character and game state, in table order; SetFixedTextEmoticon
    /// and PlayEmoTicon index it by emoticon index.
    /// </summary>
    List<string> m_EmoStr = new List<string>();
    /// <summary>
    /// Current custom texts, one per slot, filled from PlayerPrefs and refreshed in
    /// SetCustomEmoticon.
    /// </summary>
    List<string> m_EmoCustomStr = new List<string>();


    /// <summary>
    /// NGUI panel depth passed to balloons: PlayEmoTicon sets it to 1 out of game and 61 in game.
    /// </summary>
    int m_nPanelDepth = 1;
    /// <summary>
    /// Layout cursor for the button grid. Each Set*Emoticon block reads it as its top-left corner
    /// and then moves m_fOrigenY below itself; SetFixedTextEmoticon and SetCustomEmoticon set
    /// m_fOrigenX to 0. Init does not reset them, so a second Set call lays out from where the
    /// first one stopped.
    /// </summary>
    float m_fOrigenX = -67.5f;
    float m_fOrigenY = 135f;

    /// <summary>
    /// Lets the first call of OnClickChangeEditMode with chatting off pass without closing the
    /// panel; every later such call closes it.
    /// </summary>
    private bool bFirstTouch = true;
    [Header("[Only Emoticon Box]")]
    public GameObject m_objEmoticonTotal_Competition;

    /// <summary>
    /// Prebuilt face buttons for the competition box, matched by index in
    /// SetFaceEmoticon_Competition; faces beyond its length get no button there.
    /// </summary>
    public List<GameObject> m_listEmoticonBtn;

    /// <summary>
    /// Seeds the four balloon slots and hides the panel background before anything is shown.
    /// </summary>
    void Start ()
    {
        m_dicEmoticon = new Dictionary<MB_CHESSMAN, FMChatBalloon>();
        m_dicEmoticon.Add(MB_CHESSMAN.ORDER_0, null);
        m_dicEmoticon.Add(MB_CHESSMAN.ORDER_1, null);
        m_dicEmoticon.Add(MB_CHESSMAN.ORDER_2, null);
        m_dicEmoticon.Add(MB_CHESSMAN.ORDER_3, null);

        if (m_objBackGround != null)
        {
            m_objBackGround.SetActive(false);
        }
        // Caches the chat-scope buttons now so that SetChatType, called from Open, can find them.
        SetBtn();
        Debug.Log1("bFirstTouch : " + bFirstTouch);
        bFirstTouch = true;
    }

    /// <summary>
    /// Finds the x, all and team buttons under root/Emoticon. A button that is already cached or
    /// whose path is missing is left as it is. The icon and text sprites are the children named
    /// img_1 and text_1 of the all and team buttons.
    /// </summary>
    public void SetBtn()
    {
        // btn
        if(m_objxBtn == null)
        {
            Transform objxBtn = transform.Find("root/Emoticon/btn_x");
            if (objxBtn != null)
            {
                m_objxBtn = objxBtn.gameObject;
            }    
        }

        if (m_objAllBtn == null)
        {
            Transform objAllBtn = transform.Find("root/Emoticon/btn_all");
            if (objAllBtn != null)
            {
                m_objAllBtn = objAllBtn.gameObject;
                m_objGroupIcon_all = objAllBtn.transform.Find("img_1").GetComponent<UISprite>();
                m_objGroupText_all = objAllBtn.transform.Find("text_1").GetComponent<UISprite>();
            }
        }

        if (m_objTeamBtn == null)
        {
            Transform objTeamBtn = transform.Find("root/Emoticon/btn_team");
            if (objTeamBtn != null)
            {
                m_objTeamBtn = objTeamBtn.gameObject;
                m_objGroupIcon_team = objTeamBtn.transform.Find("img_1").GetComponent<UISprite>();
                m_objGroupText_team = objTeamBtn.transform.Find("text_1").GetComponent<UISprite>();
            }
        }
    }

    #region Update

    /// <summary>
    /// Ends the send cooldown. fTime grows only while EmoTiconDelay is set, and any positive
    /// Time.deltaTime puts it above 0, so the flag clears on the next frame with elapsed time and
    /// fTime returns to 0 for the next send.
    /// </summary>
    void Update()
    {
        if(EmoTiconDelay)
        {
            fTime += Time.deltaTime;
            if(fTime > 0f)
            {
                EmoTiconDelay = false;
                if(m_chatScript != null)
                {
                    m_chatScript.EmoTiconDelay = false;
                }
                fTime = 0f;
            }
        }    
    }

    #endregion

    #region Set Emoticon Function

    /// <summary>
    /// Builds the panel for the waiting room from the local player's room info. The order matters:
    /// the character index must be set before ParsingJsonData filters by it, and GetCustomEmoticon
    /// must fill m_EmoCustomStr before SetCustomEmoticon indexes it. The layout methods then stack
    /// their blocks down the m_fOrigenY cursor in call order.
    /// </summary>
    public void Set(MBChessManRoomInfo roomInfo)
    {
        m_gameState = GameState.OutGame;
        Init();

        m_roomData = roomInfo;
        MBCharacterData characterData = MBCharacterData.GetCharById(m_roomData.nCharacterIndex);
        // Example: a character whose m_nParent is 3 gives m_CharIdx 2, which then prefixes names
        // such as "2_0_1".
        m_CharIdx = characterData.m_nParent;
        m_CharIdx -= 1;

        ParsingJsonData(m_CharIdx);
        GetCustomEmoticon();

        SetFaceEmoticon();
        SetSilenceEmoticon();
        SetDynamicEmoticon();
        SetFixedTextEmoticon();
        SetFaceEmoticon_Competition();
        SetCustomEmoticon();
        SetInput();
    }
    private void InputLog()
    {
    }

    /// <summary>
    /// Builds the panel for use during play. The local user is found by e_UserType. If no chessman
    /// is LOCAL_USER, m_CharIdx stays 1 and m_curChessman keeps its previous value; if several are,
    /// the last one wins. The build order matches the other overload, except that the competition
    /// face buttons are wired after the custom texts.
    /// </summary>
    public void Set()
    {
        m_gameState = GameState.InGame;
        Init();

        List<MBChessMan> chessmanList = MBChessManManager.Instance().GetChessManList();
        m_CharIdx = 1;
        for (int i = 0; i < chessmanList.Count; i++)
        {
            if (chessmanList[i].e_UserType == MB_CHESSMAN_TYPE.LOCAL_USER)
            {
                m_curChessman = chessmanList[i];
                m_CharIdx = chessmanList[i].CharacterData.m_nParent;
                m_CharIdx -= 1;
            }
        }

        ParsingJsonData(m_CharIdx);
        GetCustomEmoticon();

        SetFaceEmoticon();
        SetSilenceEmoticon();
        SetDynamicEmoticon();
        SetFixedTextEmoticon();
        SetCustomEmoticon();
        SetFaceEmoticon_Competition();
        SetInput();
    }

    /// <summary>
    /// Only the custom-text group is cleared; button objects, shadows, emoticonTexts and the layout
    /// cursor are kept.
    /// </summary>
    private void Init()
    {
        emoticonCustomGroup.Clear();
    }

    /// <summary>
    /// Filters MBEmoticonData.l_EmoData to rows for this character that have m_bUse set, grouping
    /// clip names by m_balloonType. Face, silence and dynamic rows add their clip name in table
    /// order. Fixed-text rows always add a clip name but add their text only when m_EmoticonIdx
    /// lies in the window for the current state. For example, in game the window is 4 to 7, so a
    /// row with index 2 adds a clip name but no text. Rows of any other type only create a zero
    /// count.
    /// </summary>
    private void ParsingJsonData(int nCharIdx)
    {
        List<MbEmoData> l = MBEmoticonData.l_EmoData;
        m_EmoStr.Clear();
        m_EmoCustomStr.Clear();

        m_emoticonCnt.Clear();

        m_dicCharAniName.Clear();
        m_dicCharAniName.Add(EmoticonType.kFace, new List<string>()); 
        m_dicCharAniName.Add(EmoticonType.kSilence, new List<string>());
        m_dicCharAniName.Add(EmoticonType.kDynamic, new List<string>());
        m_dicCharAniName.Add(EmoticonType.kFixedText, new List<string>());

        for (int i = 0; i < l.Count; i++)
        {
            if ((l[i].m_charIdx == nCharIdx) && l[i].m_bUse)
            {
                EmoticonType eType = (EmoticonType)l[i].m_balloonType;
                if(!m_emoticonCnt.ContainsKey(eType))
                {
                    m_emoticonCnt.Add(eType, 0);
                }

                switch(eType)
                {
                    case EmoticonType.kFace:
                    case EmoticonType.kSilence:
                    case EmoticonType.kDynamic:
                        {
                            m_dicCharAniName[eType].Add(l[i].m_aniName);
                                m_emoticonCnt[eType]++;
                            }
                        break;
                    case EmoticonType.kFixedText:
                        {
                            int nOffsetValue = m_gameState == GameState.InGame ? FIXED_TEXT_COUNT : 0;
                            m_dicCharAniName[EmoticonType.kFixedText].Add(l[i].m_aniName);

                            if ((nOffsetValue <= l[i].m_EmoticonIdx) && (l[i].m_EmoticonIdx < nOffsetValue + FIXED_TEXT_COUNT))
                            {
                                m_EmoStr.Add(l[i].m_text);
                                m_emoticonCnt[EmoticonType.kFixedText]++;
                            }
                        }
                        break;

                }
            }
        }
    }

    /// <summary>
    /// Appends one stored string per slot to m_EmoCustomStr, which ParsingJsonData has just
    /// cleared; slots that were never saved come back as MBText.chat_dummy_text1.
    /// </summary>
    private void GetCustomEmoticon()
    {
        for(int i = 0; i < CUSTOM_TEXT_COUNT; ++i)
        {
            string str = ReadMent((FM_EMOTICONTEXT)i);
            m_EmoCustomStr.Add(str);
        }
    }
    /// <summary>
    /// Reads a custom text from PlayerPrefs under the enum member's name and falls back to the
    /// dummy text; SetCustomEmoticon compares against that fallback to tell an unset slot from a
    /// saved one.
    /// </summary>
    private string ReadMent(FM_EMOTICONTEXT eType)
    {
        string str = PlayerPrefs.GetString(eType.ToString(), MBText.chat_dummy_text1);
        return str;
    }
    /// <summary>
    /// Lays out face buttons in a 4-column grid from the cursor, 135 apart across and 136 down,
    /// lifted 10 units above the other grids, with 80x80 sprites. Each button and its sprite are
    /// named "charIdx_0_i". Its click calls OnClickEmotiCon with the button object, which reads the
    /// name back. Nothing is built when the character has no faces.
    /// </summary>
    private void SetFaceEmoticon()
    {
        if (m_dicCharAniName[EmoticonType.kFace].Count <= 0)
        {
            return;
        }
        int nCountOneLine = 4;
        int nRow = 0;
        int nLine = 0;
        float fAddX = 135f;
        float fAddY = -136f;

        GameObject objEmoticonBtn;
        for (int i = 0; i < m_dicCharAniName[EmoticonType.kFace].Count; i++)
        {
            nLine = i / nCountOneLine;
            nRow = i % nCountOneLine;

            Vector3 vPos = new Vector3(m_fOrigenX + (nRow * fAddX), m_fOrigenY + (nLine * fAddY) + 10, 1f);
            objEmoticonBtn = MBUtil.LoadPrefabOrigTransform(string.Format("{0}{1}", MBResConst.IN_GAME_PREFAB_PATH, "Emoticon_Btn"), m_emoticonParent, true, 1);
            objEmoticonBtn.transform.localPosition = vPos;
            objEmoticonBtn.name = m_CharIdx + "_" + (int)EmoticonType.kFace + "_" + i;

            // The button prefab is expected to hold the icon sprite as child 0 and the shadow as
            // child 1.
            UISprite sprite = objEmoticonBtn.transform.GetChild(0).GetComponent<UISprite>();
            sprite.width = 80;
            sprite.height = 80;

            EventDelegate.Parameter p = new EventDelegate.Parameter();
            UIButton bt = objEmoticonBtn.transform.GetComponentInChildren<UIButton>();
            p.obj = objEmoticonBtn;
            // NGUI EventDelegate binds by method name, so OnClickEmotiCon must keep that name and
            // its single GameObject parameter, which parameters[0] supplies.
            EventDelegate event_func = new EventDelegate(this, "OnClickEmotiCon");
            event_func.parameters[0] = p;
            EventDelegate.Add(bt.onClick, event_func);
            sprite.spriteName = m_CharIdx + "_" + (int)EmoticonType.kFace + "_" + i;
            objEmoticonBtn.transform.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;

            UISprite objShadow = objEmoticonBtn.transform.GetChild(1).GetComponent<UISprite>();
            if (objShadow != null)
            {
                emoticonBtnShadows.Add(objShadow);
            }
        }
        // Places a divider after the block and moves the cursor below it. Example from the
        // starting cursor 135 with one line (nLine 0): the divider sits at 135 - 70 = 65 and the
        // cursor moves to 135 - 137 = -2.
        AddLine(m_fOrigenY + (nLine + 1 - 75 + 4));
        m_fOrigenY = m_fOrigenY + (nLine + 1 - 173 + 35);
    }
    /// <summary>
    /// Wires the prebuilt buttons in m_listEmoticonBtn to the same face emoticons instead of
    /// creating and placing new ones, so the layout cursor does not move. Names, sprite sizes,
    /// click binding and shadows match SetFaceEmoticon.
    /// </summary>
    private void SetFaceEmoticon_Competition()
    {
        if (m_dicCharAniName[EmoticonType.kFace].Count <= 0)
        {
            return;
        }
        GameObject objEmoticonBtn;
        for (int i = 0; i < m_dicCharAniName[EmoticonType.kFace].Count; i++)
        {
            if(m_listEmoticonBtn.Count <= i)
            {
                continue;
            }

            objEmoticonBtn = m_listEmoticonBtn[i];
            objEmoticonBtn.name = m_CharIdx + "_" + (int)EmoticonType.kFace + "_" + i;

            UISprite sprite = objEmoticonBtn.transform.GetChild(0).GetComponent<UISprite>();
            sprite.width = 80;
            sprite.height = 80;

            EventDelegate.Parameter p = new EventDelegate.Parameter();
            UIButton bt = objEmoticonBtn.transform.GetComponentInChildren<UIButton>();
            p.obj = objEmoticonBtn;
            EventDelegate event_func = new EventDelegate(this, "OnClickEmotiCon");
            event_func.parameters[0] = p;
            EventDelegate.Add(bt.onClick, event_func);
            sprite.spriteName = m_CharIdx + "_" + (int)EmoticonType.kFace + "_" + i;
            objEmoticonBtn.transform.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;

            UISprite objShadow = objEmoticonBtn.transform.GetChild(1).GetComponent<UISprite>();
            if (objShadow != null)
            {
                emoticonBtnShadows.Add(objShadow);
            }
        }
    }
    /// <summary>
    /// Uses the same grid as the face block but without the 10-unit lift, with 115x115 sprites and
    /// a tint on the button's own sprite; names use type 1, as in "charIdx_1_i".
    /// </summary>
    private void SetSilenceEmoticon()
    {
        int nCountOneLine = 4;
        int nRow = 0;
        int nLine = 0;
        float fAddX = 135;
        float fAddY = -136;

        if (m_dicCharAniName[EmoticonType.kSilence].Count <= 0)
        {
            return;
        }
        GameObject objEmoticonBtn;
        for (int i = 0; i < m_dicCharAniName[EmoticonType.kSilence].Count; i++)
        {
            nLine = i / nCountOneLine;
            nRow = i % nCountOneLine;

            Vector3 vPos = new Vector3(m_fOrigenX + (nRow * fAddX), m_fOrigenY + (nLine * fAddY));
            objEmoticonBtn = MBUtil.LoadPrefabOrigTransform(string.Format("{0}{1}", MBResConst.IN_GAME_PREFAB_PATH, "Emoticon_Btn"), m_emoticonParent, true, 1);
            objEmoticonBtn.transform.localPosition = vPos;
            objEmoticonBtn.name = m_CharIdx + "_" + (int)EmoticonType.kSilence + "_" + i;

            UISprite sprite = objEmoticonBtn.transform.GetChild(0).GetComponent<UISprite>();
            sprite.width = 115;
            sprite.height = 115;

            EventDelegate.Parameter p = new EventDelegate.Parameter();
            UIButton bt = objEmoticonBtn.transform.GetComponentInChildren<UIButton>();
            p.obj = objEmoticonBtn;
            EventDelegate event_func = new EventDelegate(this, "OnClickEmotiCon");
            event_func.parameters[0] = p;
            EventDelegate.Add(bt.onClick, event_func);
            sprite.spriteName = m_CharIdx + "_" + (int)EmoticonType.kSilence + "_" + i;
            objEmoticonBtn.transform.GetComponent<UISprite>().color = new Color((253 / 255f), (244 / 255f), (255 / 255f));
            objEmoticonBtn.transform.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;

            UISprite objShadow = objEmoticonBtn.transform.GetChild(1).GetComponent<UISprite>();
            if (objShadow != null)
            {
                emoticonBtnShadows.Add(objShadow);
            }
        }
        // Example from a cursor of -2 with one line: the divider sits at -2 + (1 - 75) = -76, and
        // the new cursor is -2 + (1 - 173) + 10 = -164.
        AddLine(m_fOrigenY + (nLine + 1 - 75));
        m_fOrigenY = m_fOrigenY + (nLine + 1 - 173) + 10;
    }

    /// <summary>
    /// Same layout and styling as the silence block, named with type 2; only the cursor step after
    /// the block differs.
    /// </summary>
    private void SetDynamicEmoticon()
    {
        if (m_dicCharAniName[EmoticonType.kDynamic].Count <= 0)
        {
            return;
        }
        int nCountOneLine = 4;
        int nRow = 0;
        int nLine = 0;
        float fAddX = 135;
        float fAddY = -136;

        GameObject objEmoticonBtn;
        for (int i = 0; i < m_dicCharAniName[EmoticonType.kDynamic].Count; i++)
        {
            nLine = i / nCountOneLine;
            nRow = i % nCountOneLine;

            Vector3 vPos = new Vector3(m_fOrigenX + (nRow * fAddX), m_fOrigenY + (nLine * fAddY));
            objEmoticonBtn = MBUtil.LoadPrefabOrigTransform(string.Format("{0}{1}", MBResConst.IN_GAME_PREFAB_PATH, "Emoticon_Btn"), m_emoticonParent, true, 1);
            objEmoticonBtn.transform.localPosition = vPos;
            objEmoticonBtn.name = m_CharIdx + "_" + (int)EmoticonType.kDynamic + "_" + i;

            UISprite sprite = objEmoticonBtn.transform.GetChild(0).GetComponent<UISprite>();
            sprite.width = 115;
            sprite.height = 115;

            EventDelegate.Parameter p = new EventDelegate.Parameter();
            UIButton bt = objEmoticonBtn.transform.GetComponentInChildren<UIButton>();
            p.obj = objEmoticonBtn;
            EventDelegate event_func = new EventDelegate(this, "OnClickEmotiCon");
            event_func.parameters[0] = p;
            EventDelegate.Add(bt.onClick, event_func);
            sprite.spriteName = m_CharIdx + "_" + (int)EmoticonType.kDynamic + "_" + i;
            objEmoticonBtn.transform.GetComponent<UISprite>().color = new Color((253 / 255f), (244 / 255f), (255 / 255f));
            objEmoticonBtn.transform.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;

            UISprite objShadow = objEmoticonBtn.transform.GetChild(1).GetComponent<UISprite>();
            if (objShadow != null)
            {
                emoticonBtnShadows.Add(objShadow);
            }
        }
        AddLine(m_fOrigenY + (nLine + 1 - 75));
        // Example from a cursor of -164 with one line: the divider sits at -238, and the new
        // cursor is -164 + (1 - 84) + 10 = -237.
        m_fOrigenY = m_fOrigenY + (nLine + 1 - 84) + 10;
    }

    /// <summary>
    /// Lays out up to FIXED_TEXT_COUNT text buttons in two columns, 267 apart across and 110 down,
    /// starting at x 0. Each uses the Emoticon_text prefab, whose EmoticonText component owns the
    /// button. Label i comes from m_EmoStr[i], so m_EmoStr must hold at least as many texts as
    /// buttons are made (the lesser of the clip-name count and 4).
    /// </summary>
    private void SetFixedTextEmoticon()
    {
        if (m_dicCharAniName[EmoticonType.kFixedText].Count <= 0)
        {
            return;
        }
        int nCountOneLine = 2;
        int nRow = 0;
        int nLine = 0;
        float fAddX = 267f;
        float fAddY = -110f;
        m_fOrigenX = 0f; 

        GameObject objEmoticonBtn;
        for (int i = 0; i < m_dicCharAniName[EmoticonType.kFixedText].Count && i < FIXED_TEXT_COUNT; i++)
        {
            nLine = i / nCountOneLine;
            nRow = i % nCountOneLine;

            Vector3 vPos = new Vector3(m_fOrigenX + (nRow * fAddX), m_fOrigenY + (nLine * fAddY));
            objEmoticonBtn = MBUtil.LoadPrefabOrigTransform(string.Format("{0}{1}", MBResConst.IN_GAME_PREFAB_PATH, "Emoticon_text"), m_emoticonParent, true, 1);
            EmoticonText script = objEmoticonBtn.GetComponent<EmoticonText>();
            objEmoticonBtn.transform.localPosition = vPos;

            EventDelegate.Parameter p = new EventDelegate.Parameter();
            p.obj = objEmoticonBtn;
            EventDelegate event_func = new EventDelegate(this, "OnClickEmotiCon");
            event_func.parameters[0] = p;
            EventDelegate.Add(script.m_bt.onClick, event_func);
            script.LabelText = m_EmoStr[i];

            objEmoticonBtn.name = m_CharIdx + "_" + (int)EmoticonType.kFixedText + "_" + i;
            script.SetInfo(EmoticonType.kFixedText, i);
            script.OnBT(true);
            emoticonTexts.Add(script);
        }
        // The divider sits below the last row. With 4 texts nLine is 1, so it is placed at cursor
        // + 2 * -110 + 42 = cursor - 178, and the cursor then moves by 1 + 1 - 173 - 77 = -248.
        AddLine(m_fOrigenY + (((nLine + 1) * fAddY) + 49 - 7));
        m_fOrigenY = m_fOrigenY + (nLine + 1 - 173) - 62 - 15;
    }

    /// <summary>
    /// Always builds CUSTOM_TEXT_COUNT custom-text buttons in the same two-column grid, named with
    /// type 4 (kInputText), and then adds the edit toggle. Each button goes both into
    /// emoticonCustomGroup for edit handling and into emoticonTexts for chat on/off. Unlike the
    /// other blocks, it does not move the cursor afterwards.
    /// </summary>
    private void SetCustomEmoticon()
    {
        int nCountOneLine = 2;
        int nRow = 0;
        int nLine = 0;
        float fAddX = 267f;
        float fAddY = -110f;
        m_fOrigenX = 0f;

        for (int i = 0; i < CUSTOM_TEXT_COUNT; i++)
        {
            nLine = i / nCountOneLine;
            nRow = i % nCountOneLine;

            Vector3 vPos = new Vector3(m_fOrigenX + (nRow * fAddX), m_fOrigenY + (nLine * fAddY));
            GameObject objEmoticonBtn = MBUtil.LoadPrefabOrigTransform(string.Format("{0}{1}", MBResConst.IN_GAME_PREFAB_PATH, "Emoticon_text"), m_emoticonParent, true, 1);
            EmoticonText script = objEmoticonBtn.GetComponent<EmoticonText>();
            objEmoticonBtn.transform.localPosition = vPos;

            EventDelegate.Parameter p = new EventDelegate.Parameter();
            p.obj = objEmoticonBtn;
            EventDelegate event_func = new EventDelegate(this, "OnClickEmotiCon");
            event_func.parameters[0] = p;
            EventDelegate.Add(script.m_bt.onClick, event_func);
            script.LabelText = m_EmoCustomStr[i];

            objEmoticonBtn.name = m_CharIdx + "_" + (int)EmoticonType.kInputText + "_" + i;
            script.SetInfo(EmoticonType.kInputText, i);
            emoticonCustomGroup.Add(script);

            // Submit and change on the input both call back with the button object, so onSubmit
            // and OnChange reach the EmoticonText through it; both methods are bound by their
            // string names.
            if (script.m_input != null)
            {
                EventDelegate.Parameter p_input = new EventDelegate.Parameter();
                p_input.obj = objEmoticonBtn;
                EventDelegate event_func1 = new EventDelegate(this, "onSubmit");
                event_func1.parameters[0] = p_input;
                EventDelegate.Add(script.m_input.onSubmit, event_func1);
                EventDelegate event_func2 = new EventDelegate(this, "OnChange");
                event_func2.parameters[0] = p_input;
                EventDelegate.Add(script.m_input.onChange, event_func2);
            }
            
            string str = ReadMent((FM_EMOTICONTEXT)i);
            script.m_input.defaultText = str;
            // A slot still holding the dummy default opens for input, while a saved slot puts its
            // text into the input. Both paths then call OnBT(false), and the label and
            // m_EmoCustomStr are set to the stored text.
            if (str == MBText.chat_dummy_text1)
            {
                script.OnInput();
            }
            else
            {
                script.m_input.Set(str);
                script.OnBT(false);
            }
            script.OnBT(false);
            script.LabelText = str;
            m_EmoCustomStr[i] = str;
            
            emoticonTexts.Add(script);
        }

        GameObject objEditBtn = MBUtil.LoadPrefabOrigTransform(string.Format("{0}{1}", MBResConst.IN_GAME_PREFAB_PATH, "Emoticon_edit"), m_emoticonParent, true, 1);
        Vector3 vPos1 = new Vector3(m_fOrigenX + (1 * fAddX), m_fOrigenY + (nLine * fAddY));
        if (objEditBtn != null)
        {
            m_editSelectToggle = objEditBtn.GetComponent<UIToggle>();
            EventDelegate event_func = new EventDelegate(this, "OnClickChangeEditMode");
            // The toggle's onChange calls OnClickChangeEditMode with its default argument, so
            // toggling by hand plays the touch sound.
            EventDelegate.Add(m_editSelectToggle.onChange, event_func);

            objEditBtn.transform.localPosition = vPos1;
            Transform shadow = objEditBtn.transform.Find("shadow");
            if (shadow != null) { m_objEditShadow = shadow.gameObject; }
            Transform on = objEditBtn.transform.Find("On");
            if (on != null) { m_objEditOn = on.gameObject; }
            Transform off = objEditBtn.transform.Find("Off");
            if (off != null) { m_objEditOff = off.gameObject; }

        }

    }

    /// <summary>
    /// Creates the chat input prefab under the emoticon parent at a fixed position and links it to
    /// this panel; the MBChatting from the first call is kept on later calls. It then applies the
    /// user's saved chat on/off state, which touches the custom buttons and edit toggle parts built
    /// earlier in Set.
    /// </summary>
    private void SetInput()
    {
        //채팅창
        GameObject objChattingInput = MBUtil.LoadPrefabOrigTransform(string.Format("{0}{1}", MBResConst.IN_GAME_PREFAB_PATH, "Chatting_new2"), m_emoticonParent, true, 1);
        if (m_chatScript == null)
        {
            m_chatScript = objChattingInput.transform.GetComponent<MBChatting>();
        }

        if (m_chatScript != null)
        {
            m_chatScript.InitChatOnOff(this);
            SetChattingOnOff(MBUserInfo.Instance.IsMyChattingOnOff);
        }

        objChattingInput.transform.localPosition = new Vector3(138, -621, 1);
    }
    #endregion

    #region Set Line Function

    /// <summary>
    /// Creates one divider prefab under the emoticon parent at x 140 and the given y.
    /// </summary>
    private void AddLine(float y)
    {
        GameObject objLine = MBUtil.LoadPrefabOrigTransform(string.Format("{0}{1}", MBResConst.IN_GAME_PREFAB_PATH, "Emoticonline"), m_emoticonParent, true, 1);
        objLine.transform.localPosition = new Vector3(140, y, 1);

    }

    #endregion

    #region Activisation Emoticon Function

    /// <summary>
    /// Hides every balloon that is still alive, without destroying it; empty slots and destroyed
    /// balloons compare equal to null and are skipped.
    /// </summary>
    public void CloseEmoticonAll()
    {
        if (m_dicEmoticon == null) return;
        if (m_dicEmoticon.Count > 0)
        {
            foreach (KeyValuePair<MB_CHESSMAN, FMChatBalloon> chatData in m_dicEmoticon)
            {
                if (chatData.Value == null) continue;
                CloseEmoTicon(chatData.Key);
            }
        }

    }

    /// <summary>
    /// Hides the balloon of one slot; unknown slots, empty slots and destroyed balloons return
    /// early.
    /// </summary>
    public void CloseEmoTicon(MB_CHESSMAN eChessman)
    {
        if (m_dicEmoticon == null) return;

        FMChatBalloon emoticon = null;
        if (m_dicEmoticon.Count > 0)
        {
            if (m_dicEmoticon.ContainsKey(eChessman))
            {
                emoticon = m_dicEmoticon[eChessman];
            }
        }
        if (emoticon == null) return;
        emoticon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends the clicked emoticon. The click is ignored while the cooldown flag is set. Otherwise
    /// the flag is set here and on the chat input, the panel closes, and the button name
    /// "charIdx_type_idx" is split into three integers; for example "2_1_3" sends character 2,
    /// silence type, index 3.
    /// </summary>
    public void OnClickEmotiCon(GameObject _obj)
    {
        if (_obj == null) return;
        if (EmoTiconDelay)
        {
            return;
        }
        // Read only on the kInputText path, where the object comes from the Emoticon_text prefab
        // that carries EmoticonText.
        EmoticonText emoText = _obj.GetComponent<EmoticonText>();

        EmoTiconDelay = true;
        if(m_chatScript != null)
        {
            m_chatScript.EmoTiconDelay = true;
        }

        string[] strObjName = _obj.name.Split('_');
        int[] nObjName = new int[3];

        for (int i = 0; i < strObjName.Length; i++)
        {
            nObjName[i] = int.Parse(strObjName[i]);
        }

        Open(false);

        // Out of game the sender slot is the room wait position, and a room entry whose eOrder is
        // NULL sends nothing.
        if (m_gameState == GameState.OutGame)
        {
            if(m_roomData.eOrder == MB_CHESSMAN.NULL) return;
            FM_Chat_Option eChatOption = FM_Chat_Option.None;
            // In team play with the user's chat type other than All, the message is scoped to the
            // sender's team: TEAM_A_1 and TEAM_A_2 give TeamA, and any other team gives TeamB. In
            // all other cases the option stays None.
            if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
            {
                if(MBUserInfo.Instance.userChatType != FM_CHAT_TYPE.All)
                {
                    if(m_roomData.e_TeamType == MB_TEAM.TEAM_A_1 || m_roomData.e_TeamType == MB_TEAM.TEAM_A_2)
                    {
                        eChatOption = FM_Chat_Option.TeamA;
                    }
                    else
                    {
                        eChatOption = FM_Chat_Option.TeamB;
                    }
                }
            }
            // Custom texts are sent as character 0 (the value of kFace), type kInputText and index
            // 0, with the label text as payload; every other button sends its parsed name and no
            // text.
            if (nObjName[1] == (int)EmoticonType.kInputText)
            {
                MBNetworkTCP.SendEmoticon((int)EmoticonType.kFace, (int)EmoticonType.kInputText, 0, m_roomData.byWaitPosition, emoText.LabelText, eChatOption);
            }
            else
            {
                MBNetworkTCP.SendEmoticon(nObjName[0], nObjName[1], nObjName[2], m_roomData.byWaitPosition, null, eChatOption);
            }
        }
        else
        {
            // In game the sender slot is the local chessman's e_Order; without a local chessman
            // found by Set(), nothing is sent.
            if (m_curChessman == null) return;
            FM_Chat_Option eChatOption = FM_Chat_Option.None;
            if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
            {
                if (MBUserInfo.Instance.userChatType != FM_CHAT_TYPE.All)
                {
                    if (m_curChessman.e_Team == MB_TEAM.TEAM_A_1 || m_curChessman.e_Team == MB_TEAM.TEAM_A_2)
                    {
                        eChatOption = FM_Chat_Option.TeamA;
                    }
                    else
                    {
                        eChatOption = FM_Chat_Option.TeamB;
                    }
                }
            }

            if (nObjName[1] == (int)EmoticonType.kInputText)
            {
                MBNetworkTCP.SendEmoticon((int)EmoticonType.kFace, (int)EmoticonType.kInputText, 0, (int)m_curChessman.e_Order, emoText.LabelText, eChatOption);
            }
            else
            {
                MBNetworkTCP.SendEmoticon(nObjName[0], nObjName[1], nObjName[2], (int)m_curChessman.e_Order, null, eChatOption);
            }
        }
    }

    /// <summary>
    /// Handles submit in a custom input. When CompleteEdit reports success, the text is sent at
    /// once as if the button were clicked, which also closes the panel; CheckEmpty runs whether or
    /// not it was sent.
    /// </summary>
    void onSubmit(GameObject _obj)
    {
        if (_obj == null) return;
        EmoticonText emoText = _obj.GetComponent<EmoticonText>();

        bool result = emoText.CompleteEdit();
        if (result)
        {
            OnClickEmotiCon(_obj);
        }
        emoText.CheckEmpty();
    }

    /// <summary>
    /// Runs on each change of a custom input. With chatting off the panel closes instead; otherwise
    /// the value is passed through MBChatting.SlangCheck and written back to the input.
    /// </summary>
    void OnChange(GameObject _obj)
    {
        if (_obj == null) return;
        if(MBUserInfo.Instance.IsMyChattingOnOff == false)
        {
            Open(false);
            return;
        }

        EmoticonText emoText = _obj.GetComponent<EmoticonText>();
        emoText.m_input.value = MBChatting.SlangCheck(emoText.m_input.value);
    }

    /// <summary>
    /// Applies the edit toggle. With chatting off, edit mode is not entered: the toggle shows its
    /// On part and hides Off, and every call after the first closes the panel. With chatting on, a
    /// checked toggle sets the shared mode to kEdit and readies each custom text, while an
    /// unchecked one completes and checks each text before returning to kNoneEdit. Open passes
    /// false for _bSound so closing makes no sound.
    /// </summary>
    void OnClickChangeEditMode(bool _bSound = true)
    {
        if(MBUserInfo.Instance.IsMyChattingOnOff == false)
        {
            if(m_objEditOn != null)
            {
                m_objEditOn.gameObject.SetActive(true);
            }
            if(m_objEditOff != null)
            {
                m_objEditOff.gameObject.SetActive(false);
            }
            if (bFirstTouch == false)
            {
                Open(false);
            }
            bFirstTouch = false;
            return;
        }

        if (m_editSelectToggle == null) return;
        if(_bSound) MBSoundManager.Instance().PlayOneEffect("touch");
        if (m_editSelectToggle.value)
        {
            m_editMode = CustomMode.kEdit;

            for (int i = 0; i < emoticonCustomGroup.Count; i++)
            {
                emoticonCustomGroup[i].ReadyEdit();
            }
        }
        else
        {
            for (int i = 0; i < emoticonCustomGroup.Count; i++)
            {
                emoticonCustomGroup[i].CompleteEdit();
                emoticonCustomGroup[i].CheckEmpty();
            }

            m_editMode = CustomMode.kNoneEdit;
        }
    }

    /// <summary>
    /// Opens the panel only when MBGamePlayManager does not already mark an emoticon view as shown;
    /// Open keeps that flag in step with the panel.
    /// </summary>
    public void OnClickOpen()
    {
        Debug.Log1("OnClickOpen");
        Debug.Log1("MBGamePlayManager.Instance().m_emoTiconView" + MBGamePlayManager.Instance().m_emoTiconView);
        if (MBGamePlayManager.Instance().m_emoTiconView == false)
        {
            Open(true);
        }
    }

    public void OnClickClose()
    {
        Open(false);
    }

    /// <summary>
    /// Shows the chat-scope button that matches the type and stores the type on MBUserInfo. All
    /// three buttons from SetBtn are required; if any is missing nothing changes, including the
    /// stored type. Outside team play the type is forced to All, both scope buttons hide and the x
    /// button shows, so a Team request still yields All there.
    /// </summary>
    public void SetChatType(FM_CHAT_TYPE _eChatType)
    {
        if(m_objxBtn == null || m_objAllBtn == null || m_objTeamBtn == null)
        {
            return;
        }

        // 경쟁전일 경우 전체 시허 팀에서 택 1
        if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
        {
            // 팀3vs3일 경우
            if (_eChatType == FM_CHAT_TYPE.All)
            {
                MBUserInfo.Instance.userChatType = FM_CHAT_TYPE.All;
                m_objTeamBtn.SetActive(false);
                m_objAllBtn.SetActive(true);
            }
            else // 팀 채팅임
            {
                MBUserInfo.Instance.userChatType = FM_CHAT_TYPE.Team;
                m_objTeamBtn.SetActive(true);
                m_objAllBtn.SetActive(false);
            }
            m_objxBtn.SetActive(false);
        }
        else
        {
            MBUserInfo.Instance.userChatType = FM_CHAT_TYPE.All;
            m_objAllBtn.SetActive(false);
            m_objTeamBtn.SetActive(false);
            m_objxBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Stores All even when SetChatType returned early because a button was missing.
    /// </summary>
    public void OnclickedAll()
    {
        SetChatType(FM_CHAT_TYPE.All);
        MBUserInfo.Instance.userChatType = FM_CHAT_TYPE.All;
    }

    /// <summary>
    /// The team scope applies only in team play; in other modes the click does nothing.
    /// </summary>
    public void OnclickedTeam()
    {
        if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
        {
            SetChatType(FM_CHAT_TYPE.Team);
        }
    }

    /// <summary>
    /// The background's hierarchy state stands for panel visibility, since Open switches it
    /// together with the emoticon box.
    /// </summary>
    public bool IsOpen()
    {
        return m_objBackGround.activeInHierarchy;
    }

    /// <summary>
    /// Shows or hides the panel and everything tied to it. It first refreshes the scope button
    /// sprites for couple mode and reapplies the stored chat type. In the waiting room it then
    /// lowers the box to y -35 and, when opening, closes the top user info and the room's user info
    /// popup. Visibility is written to the background, to MBGamePlayManager.m_emoTiconView and to
    /// the emoticon box, and the balloon collider is set to the opposite.
    /// </summary>
    public void Open(bool _visible)
    {
        Debug.Log1("_visible : " + _visible);

        // Emoticon_box Text Refresh 작업
        if (m_objGroupIcon_all != null)
        {
            m_objGroupIcon_all.spriteName = MBGamePlayManager.Instance().IsCouple == true ? "btn_team_icon_3" : "btn_team_icon_2";
            m_objGroupText_all.spriteName = MBGamePlayManager.Instance().IsCouple == true ? "btn_team_text_3" : "btn_team_text_2";
        }

        if (m_objGroupIcon_team != null)
        {
            m_objGroupIcon_team.spriteName = MBGamePlayManager.Instance().IsCouple == true ? "btn_team_icon_3" : "btn_team_icon_2";
            m_objGroupText_team.spriteName = MBGamePlayManager.Instance().IsCouple == true ? "btn_team_text_33" : "btn_team_text_22";
        }

        // 채팅 타입 설정(내 정보를 보고 설정)
        if(MBUserInfo.Instance.userChatType == FM_CHAT_TYPE.All)
        {
            SetChatType(FM_CHAT_TYPE.All);
        }
        else
        {
            SetChatType(FM_CHAT_TYPE.Team);
        }

        // Default y for the emoticon box; the waiting room uses -35 instead.
        float fPosY = -5.0f;
        if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
        {

            fPosY = -35.0f;
            if (_visible)
            {
                //정보창이 열려있는 상태라면 닫기
                if (MBTopInfomation.Instance.m_userInfo != null && MBTopInfomation.Instance.m_userInfo.IsOpen())
                {
                    MBTopInfomation.Instance.m_userInfo.CloseStart();
                }
                Scene012WaitRoom wr = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
                if (wr != null && wr.isOpenUserInfoPopup())
                {
                    wr.CloseUserInfoPopup();
                }
            }
        }

        m_objBackGround.SetActive(_visible);
        if (_visible)
        {
            MBGamePlayManager.Instance().m_emoTiconView = _visible;

            if (MBGlobal.Instance().IsCompetition)
            {
                // Competition uses x -950 and other modes use x -265; SetPositionEmoticonTotal
                // decides which of the two boxes receives the position.
                SetPositionEmoticonTotal(new Vector3(-950, fPosY, -1000));
            }
            else
            {
                SetPositionEmoticonTotal(new Vector3(-265, fPosY, -1000));
            }

            SetActiveEmoticonTotal(_visible);            
        }
        else
        {
            MBGamePlayManager.Instance().m_emoTiconView = _visible;
            SetActiveEmoticonTotal(_visible);
        }
        EmoticonBalloon = !_visible;

        // On close, a checked edit toggle is unchecked and applied without sound, which completes
        // every custom text; otherwise each custom input is refreshed through UpdateInput.
        if(_visible == false)
        {
            if(m_editSelectToggle != null && m_editSelectToggle.value == true)
            {
                m_editSelectToggle.value = false;
                OnClickChangeEditMode(false);
            }
            else
            {
                for (int i = 0; i < emoticonCustomGroup.Count; i++)
                {
                    emoticonCustomGroup[i].UpdateInput();
                }
            }            
        }
    }

    #endregion

    #region Use Emoticon Function

    /// <summary>
    /// Destroys every live balloon. The dictionary keeps its keys and the destroyed references,
    /// which later null checks treat as empty.
    /// </summary>
    public void AllRemoveEmoticon()
    {
        Dictionary<MB_CHESSMAN, FMChatBalloon>.Enumerator iter = m_dicEmoticon.GetEnumerator();

        while (iter.MoveNext())
        {
            if (iter.Current.Value == null) continue;
            GameObject objEmoticon = iter.Current.Value.gameObject;
            if (objEmoticon != null)
            {
                Destroy(objEmoticon);
            }
        }
    }
    
    /// <summary>
    /// Shows a received emoticon above its sender's slot. It returns early when the local chat is
    /// off, when in-game play is not ready, when the sender is banned, or when a team-scoped
    /// message is meant for the other team. Otherwise it replaces the slot's balloon with a new
    /// prefab chosen by game state, positions it, fills it with text or an animated sprite, and
    /// schedules its destruction.
    /// </summary>
    public void PlayEmoTicon(int nCharIdx, int nEmoType, int nIdx, MB_CHESSMAN eChessman, string strChat = "", FM_Chat_Option _eChatOption = FM_Chat_Option.None)
    {
        if(MBUserInfo.Instance.IsMyChattingOnOff == false)
        {
            Debug.Log("## 채팅 OFF 상태: " + strChat);
            return;
        }


        MBChessMan tempChessman = null;
        MB_CHESSMAN_USERINFO tempOrder = MB_CHESSMAN_USERINFO.NULL;

        // InGame & CreateRoom Data Settting
        if (m_gameState == GameState.InGame) {
            if (MBGamePlayManager.Instance ().IsGamePlayReady == false) {
                return;
            }

            //채팅 Ban 처리
            tempChessman = GetChessMan (eChessman);
            if (tempChessman != null) {
                tempOrder = tempChessman.e_UserInfoOrder;
                //상대이고 내가 적용받는 인원일 경우
                if(Singleton<FMChatBanData>.Instance.IsBanPlayer(tempChessman.str_uid) == true)
                {
                    return;
                }

                MBChessMan localUser = MBChessManManager.Instance ().GetLocalUser ();
                if (localUser == null)
                {
                    return;
                }
                // 팀3vs3 경우 
                if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
                {
                    // 채팅 Ban 처리
                    if (_eChatOption == FM_Chat_Option.TeamA)
                    {
                        // TeamA messages are dropped for a local user on team B, and TeamB
                        // messages for a local user on team A; None always passes.
                        if (localUser.e_Team == MB_TEAM.TEAM_B_1 || localUser.e_Team == MB_TEAM.TEAM_B_2)
                        {
                            return;
                        }
                    }
                    else if (_eChatOption == FM_Chat_Option.TeamB)
                    {
                        if (localUser.e_Team == MB_TEAM.TEAM_A_1 || localUser.e_Team == MB_TEAM.TEAM_A_2)
                        {
                            return;
                        }
                    }
                }
            }
        }
        else
        {
            // 팀3vs3 경우 
            if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
            {
                // 채팅 Ban 처리
                if (_eChatOption == FM_Chat_Option.TeamA)
                {
                    // Out of game the team check uses this panel's own room team rather than a
                    // chessman's team.
                    if (m_roomData.e_TeamType == MB_TEAM.TEAM_B_1 || m_roomData.e_TeamType == MB_TEAM.TEAM_B_2)
                    {
                        return;
                    }
                }
                else if (_eChatOption == FM_Chat_Option.TeamB)
                {
                    if (m_roomData.e_TeamType == MB_TEAM.TEAM_A_1 || m_roomData.e_TeamType == MB_TEAM.TEAM_A_2)
                    {
                        return;
                    }
                }
            }

            //1. CreateRoom의 경우 0번 index
            //2. 대기방의 경우 byWaitPosition과 eChessman 비교 한다.
            //3. 0~3번 index의 경우 정렬시점에 넣음
            //4. 서버에서 idx 혹은 진영 정보를 가지고 start 하기 때문에 플레이어의 UserInfoOrder가 중요함

            //채팅 Ban 처리
            bool isBan = false;
            // A sender counts as banned when a room entry with a non-null uid has the same wait
            // position as the sender slot and that uid is on the ban list.
            for (int i = 0; i < MBChessManManager.Instance().l_ChessManRoomInfo.Count; i++ )
            {
                int nWaitPos = MBChessManManager.Instance().l_ChessManRoomInfo[i].byWaitPosition;
                string uid = MBChessManManager.Instance().l_ChessManRoomInfo[i].str_uid;
                if(uid == null)
                {
                    continue;
                }
                
                //idx 정렬 후 왼쪽 상단 -> index 0번부터 시작함 / 방에서는 새로 들어온 유저는 
                //Idx 정렬이 끝남, 플레이어 대기순서를 기존 대기 순서(eChessman:byWaitPosition)와 매칭해서 체크를 해야함   
                if ((int)eChessman == nWaitPos && Singleton<FMChatBanData>.Instance.IsBanPlayer(uid) == true)
                {
                    isBan = true;
                    break;
                }
            }

            if (isBan == true)
            {
                return;
            }
        }

        if (m_gameState == GameState.OutGame)
        {
            m_nPanelDepth = 1;
        }
        else
        {
            m_nPanelDepth = 61;
        }

        // Custom texts arrive as kInputText and are rendered through the fixed-text path, with
        // strChat as the text.
        if (nEmoType == (int)EmoticonType.kInputText)
        {
            nEmoType = (int)EmoticonType.kFixedText;
        }

        // Only the sender's own slot is cleared, so balloons of other slots stay up.
        Dictionary<MB_CHESSMAN, FMChatBalloon>.Enumerator iter = m_dicEmoticon.GetEnumerator();

        while (iter.MoveNext())
        {
            if (eChessman == iter.Current.Key)
            {
                if (iter.Current.Value != null)
                {
                    if (iter.Current.Value.gameObject != null)
                    {
                        Destroy(iter.Current.Value.gameObject);
                    }
                }
                break;
            }
        }

        if (this.gameObject == null) return;
        // Out of game, GetBalloonSpriteName ignores tempOrder and returns the waiting-room prefab.
        GameObject objEmoTicon = MBUtil.LoadPrefabOrigTransform(string.Format("{0}{1}", MBResConst.IN_GAME_PREFAB_PATH, GetBalloonSpriteName(tempOrder)), gameObject, true, 1);

        FMChatBalloon objEmoTicon_Script = objEmoTicon.GetComponent<FMChatBalloon>();

		if (objEmoTicon != null && objEmoTicon_Script != null)
		{
			// Registering the new balloon lets CloseEmoTicon and the next message from this slot
			// find it.
			m_dicEmoticon[eChessman] = objEmoTicon_Script;
		}

        //넣어줌
        objEmoTicon_Script.SetBGColorInGame(tempChessman);
        // Out of game the position comes from the fixed table by slot; in game it is relative to
        // the sender's user info panel.
        objEmoTicon.transform.localPosition = (m_gameState == GameState.OutGame) ? GetBalloonPos(eChessman) : GetBalloonPos(tempOrder);

        if (nEmoType == (int)EmoticonType.kFixedText)
        {
            string strText;
            // A non-empty strChat wins; otherwise nIdx indexes this client's m_EmoStr, so the text
            // shown is the local fixed text for that index.
            if (strChat != string.Empty)
            {
                strText = strChat;
            }
            else
            {
                strText = m_EmoStr[nIdx];
            }

            // 팀이고 내가 보는 시야 상 InGame이고 옵션이 있다면 teamA or teamB
            // OR OutGame의 팀전 및 옵션이 있다면...
            MB_TEAM eTeamType = MB_TEAM.NULL;
            // The team tint is passed only in team play with a scoped option: in game it comes
            // from the sender chessman's team, out of game from this panel's room team. In all
            // other cases it stays NULL.
            if(MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
            {
                if(m_gameState == GameState.InGame && _eChatOption != FM_Chat_Option.None && tempChessman != null)
                {
                    eTeamType = tempChessman.e_Team;
                }

                else if (m_gameState == GameState.OutGame && _eChatOption != FM_Chat_Option.None)
                {
                    eTeamType = m_roomData.e_TeamType;
                }                
            }

            objEmoTicon_Script.SetTextEmoticon(strText, m_nPanelDepth, m_gameState, eTeamType);
        }
        else
        {
            // Example: character 2, type 1, index 3 gives the sprite name "2_1_3". The clip name
            // comes from the list for that type built for this panel's character, at index 3, and
            // an index outside that list leaves the balloon without a sprite.
            string strAniName = string.Format("{0}_{1}_{2}", nCharIdx, nEmoType, nIdx);

            if (m_dicCharAniName.ContainsKey((EmoticonType)nEmoType) == true)
            {
                List<string> l = m_dicCharAniName[(EmoticonType)nEmoType];

                if (l != null && l.Count > nIdx && nIdx >= 0)
                {
                    // 팀이고 내가 보는 시야 상 InGame이고 옵션이 있다면 teamA or teamB
                    // OR OutGame의 팀전 및 옵션이 있다면...
                    MB_TEAM eTeamType = MB_TEAM.NULL;
                    if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
                    {
                        if (m_gameState == GameState.InGame && _eChatOption != FM_Chat_Option.None && tempChessman != null)
                        {
                            eTeamType = tempChessman.e_Team;
                        }

                        else if (m_gameState == GameState.OutGame && _eChatOption != FM_Chat_Option.None)
                        {
                            eTeamType = m_roomData.e_TeamType;
                        }
                    }

                    string strEmoClipName = l[nIdx];
                    objEmoTicon_Script.SetSpriteEmoticon(strAniName, strEmoClipName, m_nPanelDepth, m_gameState, eTeamType);

                }

            }
        }

        // Each balloon is destroyed after MBConst.CHATTINGVIEWTIME; the null check covers balloons
        // already destroyed by a newer message or by AllRemoveEmoticon.
        MBGlobal.Instance().DelayFunc(MBConst.CHATTINGVIEWTIME, () => {
            if (objEmoTicon != null)
            {
                Destroy(objEmoTicon);
        } });
    }
    #endregion

    #region Get GameObject Function

    /// <summary>
    /// Finds the chessman whose e_Order equals the slot, but only in game and not on the result
    /// screen. It returns the last match and logs an error when none matches; out of game it always
    /// returns null.
    /// </summary>
    private MBChessMan GetChessMan(MB_CHESSMAN eChessman)
    {
        if (m_gameState == GameState.InGame)
        {
            if (MBGamePlayManager.Instance().e_GameState == MB_GAME_STATE.RESULT)
            {
                return null;
            }

            //내가 보는 곳 기준 위치에 캐릭터를 출력해야 하기 때문에 e_Order 값으로 리스트에서 찾기
            //체스맨 매니저의 정렬 후에 찾는 것이기 때문에 find는 체스맨을 찾기 전에 실행함
            List<MBChessMan> l = MBChessManManager.Instance().GetChessManList();
            MBChessMan chessMan = null;
            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].e_Order == eChessman)
                {
                    chessMan = l[i];
                }
            }
            if (chessMan == null)
            {
                Debug.LogError("chessMan Null");
                return null;
            }

            return chessMan;
        }

        return null;
    }

    /// <summary>
    /// In game, ORDER_0, ORDER_1 and ORDER_2 each map to their own balloon prefab, and every other
    /// order uses the left-down one; out of game the waiting-room prefab is always used.
    /// </summary>
    private string GetBalloonSpriteName(MB_CHESSMAN_USERINFO e_UserInfoOrder)
    {
        if (m_gameState == GameState.InGame)
        {
            switch (e_UserInfoOrder)
            {
                case MB_CHESSMAN_USERINFO.ORDER_0:
                    {
                        return "emo_balloon";
                    }
                case MB_CHESSMAN_USERINFO.ORDER_1:
                    {
                        return "emo_balloonRD";
                    }
                case MB_CHESSMAN_USERINFO.ORDER_2:
                    {
                        return "emo_balloonRU";
                    }
                default:
                    {
                        return "emo_balloonLD";
                    }
            }
        }

        return "emo_balloon_waitingroom";

    }

    /// <summary>
    /// Fixed waiting-room balloon positions by slot. Team play uses one table, placed 52 units
    /// lower in couple mode; other modes use another table, where ORDER_3 sits at x 1500. A slot
    /// not listed returns the zero vector.
    /// </summary>
    private Vector3 GetBalloonPos(MB_CHESSMAN eChessman)
    {
        Vector3 pos = Vector3.zero;

        if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
        {
            if (MBGamePlayManager.Instance().IsCouple == true)
            {
                switch (eChessman)
                {
                    case MB_CHESSMAN.ORDER_0: { pos = new Vector3(-295, 155); } break;
                    case MB_CHESSMAN.ORDER_2: { pos = new Vector3(255, 155); } break;
                    case MB_CHESSMAN.ORDER_1: { pos = new Vector3(-650, 125); } break;
                    case MB_CHESSMAN.ORDER_3: { pos = new Vector3(603, 125); } break;
                }
            }
            else
            {
                switch (eChessman)
                {
                    case MB_CHESSMAN.ORDER_0: { pos = new Vector3(-295, 207); } break;
                    case MB_CHESSMAN.ORDER_2: { pos = new Vector3(255, 207); } break;
                    case MB_CHESSMAN.ORDER_1: { pos = new Vector3(-650, 177); } break;
                    case MB_CHESSMAN.ORDER_3: { pos = new Vector3(603, 177); } break;
                }
            }
        }
        else
        {
            switch (eChessman)
            {
                case MB_CHESSMAN.ORDER_0: { pos = new Vector3(-478, 177); } break;
                case MB_CHESSMAN.ORDER_1: { pos = new Vector3(-19, 207); } break;
                case MB_CHESSMAN.ORDER_2: { pos = new Vector3(449, 177); } break;
                case MB_CHESSMAN.ORDER_3: { pos = new Vector3(1500, 0); } break;
            }
        }
        return pos;
    }

    /// <summary>
    /// Places an in-game balloon relative to the sender's user info panel: each order picks a named
    /// panel and adds an offset, for example ORDER_1 uses UserInfo_right_bottom plus (224, 86). If
    /// the order is not listed or the panel is not found, an error is logged and the zero vector is
    /// returned.
    /// </summary>
    private Vector3 GetBalloonPos(MB_CHESSMAN_USERINFO e_UserInfoOrder)
    {
        Vector3 pos = Vector3.zero;

        GameObject objChessManTag = null;

        switch (e_UserInfoOrder)
        {
            case MB_CHESSMAN_USERINFO.ORDER_0:
                {
                    objChessManTag = MBGameUserInfoManager.Instance().GetUserInfoUI("UserInfo_left_top");
                    pos = new Vector3(-224, -85 + 1);
                } break;
            case MB_CHESSMAN_USERINFO.ORDER_1:
                {
                    objChessManTag = MBGameUserInfoManager.Instance().GetUserInfoUI("UserInfo_right_bottom");
                    pos = new Vector3(224, 86);
                } break;
            case MB_CHESSMAN_USERINFO.ORDER_2:
                {
                    objChessManTag = MBGameUserInfoManager.Instance().GetUserInfoUI("UserInfo_right_top");
                    pos = new Vector3(224, -85 + 1);
                } break;
            case MB_CHESSMAN_USERINFO.ORDER_3:
                {
                    objChessManTag = MBGameUserInfoManager.Instance().GetUserInfoUI("UserInfo_left_bottom");
                    pos = new Vector3(-224, 86);
                } break;
        }

        if (objChessManTag == null)
        {
            Debug.LogError("GetBalloonPos userInfoUI is null");
            return Vector3.zero;
        }

        return objChessManTag.transform.localPosition + pos;
    }
    #endregion

    #region Chatting On_Off
    /// <summary>
    /// Asks every in-game user info UI to refresh its chat on/off display.
    /// </summary>
    public void SetGameUserInfoChatOnOff()
    {
        // On_Off 체크 여부
        List<MBGameUserInfo> userInfoList = MBGameUserInfoManager.Instance().GetUserInfoList();
        Debug.Log("### SetGameUserInfoChatOnOff: " + userInfoList.Count.ToString());
        for (int i = 0; i < userInfoList.Count; ++i)
        {
            userInfoList[i].RefreshChatOnOff();
        }
    }

    /// <summary>
    /// Applies the chat on/off state to the whole panel. Any pending edit is completed and edit
    /// mode is left, the edit toggle shows On, and text buttons receive the state. Every button
    /// shadow, the edit shadow and the OffChat marker are shown when chat is off and hidden when it
    /// is on.
    /// </summary>
    public void SetChattingOnOff(bool bOn)
    {
        m_bChatOn = bOn;
        if(m_objEditOn != null)
        {
            m_objEditOn.gameObject.SetActive(true);
        }
        if(m_objEditOff != null)
        {
            m_objEditOff.gameObject.SetActive(false);
        }

        for (int i = 0; i < emoticonCustomGroup.Count; i++)
        {
            emoticonCustomGroup[i].CompleteEdit();
            emoticonCustomGroup[i].CheckEmpty();
        }
        m_editMode = FMChat.CustomMode.kNoneEdit;

        // Update(Edit mode되었는지 체크 후 변경.
        for (int i = 0; i < emoticonCustomGroup.Count; i++)
        {
            emoticonCustomGroup[i].UpdateInput();
        }

        for (int i = 0; i < emoticonTexts.Count; i++)
        {
            emoticonTexts[i].SetChatOnOff(bOn);
        }

        for (int i = 0; i < emoticonBtnShadows.Count; ++i)
        {
            emoticonBtnShadows[i].gameObject.SetActive(!bOn);
        }

        if (m_objEditShadow != null)
        {
            m_objEditShadow.SetActive(!bOn);
        }

        if(m_emoBox != null)
        {
            // OffChat is looked up under Animation first and then directly under the box.
            var tr = m_emoBox.transform.Find("Animation/OffChat");
            if(tr != null)
            {
                tr.gameObject.SetActive(!bOn);
            }
            else
            {
                tr = m_emoBox.transform.Find("OffChat");
                if(tr != null)
                {
                    tr.gameObject.SetActive(!bOn);
                }
            }
        }
    }

    #endregion

    #region MBGamePlayManager ShowEmoticonTotalPopUp
    /// <summary>
    /// The competition box is used only for competition in game; in every other case the regular
    /// box moves, so competition out of game uses the regular box.
    /// </summary>
    public void SetPositionEmoticonTotal(Vector3 pos)
    {
        if(MBGlobal.Instance().IsCompetition && m_gameState == GameState.InGame)
        {
            if(m_objEmoticonTotal_Competition != null)
            {
                m_objEmoticonTotal_Competition.transform.localPosition = pos;
            }
        }
        else
        {
            m_objEmoticonTotal.transform.localPosition = pos;
        }        
    }

    /// <summary>
    /// Activates one of the two boxes, using the same case split as SetPositionEmoticonTotal, and
    /// always deactivates the other; a missing competition box is skipped.
    /// </summary>
    public void SetActiveEmoticonTotal(bool visible)
    {
        if (MBGlobal.Instance().IsCompetition && m_gameState == GameState.InGame)
        {
            if (m_objEmoticonTotal_Competition != null)
            {
                m_objEmoticonTotal_Competition.SetActive(visible);
            }
            m_objEmoticonTotal.SetActive(false);
        }
        else
        {
            if (m_objEmoticonTotal_Competition != null)
            {
                m_objEmoticonTotal_Competition.SetActive(false);
            }
            m_objEmoticonTotal.SetActive(visible);
        }
    }

    #endregion

} // class FMChat

/*
 * Runs a standalone test scene for in-game board effects. Awake loads language, UI text and
 * building-card JSON, spawns five card-roulette prefabs, builds a ten-entry chance-card list, and
 * seats four chess men with fixed orders, teams and money. Start registers four test panels in
 * dicTestType, and OnGUI draws a column of panel buttons that keeps at most one panel on, then
 * draws that panel's controls. Roulette starts go through SetRoulette on the roulette picked by
 * step count, either at once or after the building balloon raises a flag that Update polls each
 * frame. The rent and skill popups chain through delayed calls, a coroutine and iTween callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake dereferences the inspector-wired player objects, m_objMoneyText and m_objGameCard before
/// any panel is shown, so all of them must be assigned in the scene.
/// </summary>
public class IngameBoardTest : MonoBehaviour
{
    /// <summary>
    /// Keys of dicTestType; Start never adds NULL, so NULL never gets a button in OnGUI.
    /// </summary>
    public enum TESTTYPE
    {
        NULL,
        ROULETTE,
        MONEY,
        RENTAL,
        SIMPLEROULETTE,
    }

    /// <summary>
    /// Chooses which SetRoulette call PlayRoullet makes once the building balloon is ready: NONE
    /// and CUSTOM use the bool overload at normal speed, and SHORT uses ROULETTE_SPEED.FAST.
    /// </summary>
    public enum SHORT_ROULETTE
    {
        NONE,
        SHORT,
        CUSTOM
    }

    public bool m_bPlayRoullete = false;
    /// <summary>
    /// When true, the Normal and custom Start buttons show the building balloon through CardStart
    /// instead of spinning at once; the spin then starts from Update.
    /// </summary>
    public bool m_bMyBuildingView = false;
    public SHORT_ROULETTE m_eShortRoullete = SHORT_ROULETTE.NONE;
    /// <summary>
    /// Balloon created by CardStart; Update reads its StartRouletteState every frame while it
    /// exists.
    /// </summary>
    private GameObject m_ObjBalloon;

    public GameObject m_objPlayer;
    public GameObject m_objPlayer2;
    public GameObject m_objPlayer3;
    public GameObject m_objPlayer4;

    public GameObject m_objGame;
    public GameObject m_objBoardOver;
    public GameObject m_objChessManOver;
    public GameObject m_objGameHighlight;
    public GameObject m_objGameHighlightOver;
    public GameObject m_objGameCard;
    public GameObject m_objGameUI;
    public GameObject m_objStartEffect;
    public GameObject m_objGameUIOver;
    public GameObject m_objMiniPuzzleText;
    public GameObject m_objGame3DDice;
    public GameObject m_objMoneyText;

    /// <summary>
    /// Main money label and the label on the money object's first child; both always get the same
    /// text. They are cached in SetPlayInfoDataByTest and re-fetched by SetMoneyText if still null.
    /// </summary>
    private UILabel m_labelMoneyText;
    private UILabel m_labelMoneyTextChild;
    public GameObject m_objSlot;
    public GameObject m_objSlotMini;

    /// <summary>
    /// Five roulettes loaded from CardRoulette1 to CardRoulette5, indexed by step count minus one,
    /// with steps 0 and 1 both using index 0.
    /// </summary>
    private MBCardRoulette[] m_CardRouletteList = new MBCardRoulette[5];
    private GameObject m_testEffect;
    /// <summary>
    /// Roulette picked by the last start button; SetRoulette writes the result card into it, and
    /// OnGUI reads its start and brake state to decide between the Start and Stop buttons.
    /// </summary>
    private MBCardRoulette m_testRoulette;

    /// <summary>
    /// Amount shown in the money text; AddMoneyText adds to it and SetMoneyText replaces it.
    /// </summary>
    private double dBundleMoney = 0;
    /// <summary>
    /// When true, SetMoneyText hides the money text and returns without changing dBundleMoney.
    /// </summary>
    public bool bCompulsionVisibleOff = false;

    /// <summary>
    /// Chance cards built in SetRouletteDataByTest, each tagged with a current ID from 1 to 10 that
    /// the Card field looks up.
    /// </summary>
    private List<MBInfoCard> m_listCardInfo = new List<MBInfoCard>();
    private GameObject m_ObjBalloon2;

    public float fBundleMoveTime = MBConst.MONEYBUNDLE_SPEED;

    /// <summary>
    /// Which panel OnGUI draws; its buttons leave at most one entry true.
    /// </summary>
    public Dictionary<TESTTYPE, bool> dicTestType = new Dictionary<TESTTYPE, bool>();

    public bool scrollStart = false;

    public GameObject m_buildObj;
    public int m_nSelectNum = 0;
    public int n_nCardCount = 8;

    #region private값
    /// <summary>
    /// Speed handed to the int overload of SetRoulette; it is read from strCustomSpeed only when
    /// the custom Start button is pressed.
    /// </summary>
    private int CUSTOM_SPEED = 500;
    /// <summary>
    /// Step count parsed from strChanceCount by Normal Start and Skip Start; it selects one of the
    /// five roulettes.
    /// </summary>
    private int CHANCECARD_COUNT = 0;
    private int DRAWINGCARDID = 0;
    /// <summary>
    /// Text buffers for the GUI fields; OnGUI writes the edited text back into them on every GUI
    /// event.
    /// </summary>
    private string strDrawingCardID = "1";
    private string strChanceCount = "3";
    private string strCustomSpeed = "800";

    private bool bRoullete = false;
    private bool bMoneyBundle = false;

    private string strGoldCount = "1";
    private string strMoneyCount = "0";

    private string strXPos = "0";
    private string strYPos = "0";

    /// <summary>
    /// Sixteen direction toggles for the money panel, filled once on first display; insertion order
    /// fixes each key's button position and its index in the selection rules.
    /// </summary>
    private Dictionary<string, bool> m_listDirectionBundle = new Dictionary<string, bool>();

    /// <summary>
    /// Layout cursor, recomputed from the screen size and advanced within each OnGUI call.
    /// </summary>
    private float fPosY = 0f;
    private float fPosX = 0f;
    #endregion
    private GameObject m_objSimple;

    /// <summary>
    /// Values parsed from the SimpleRoulette panel's three card and three lap fields; a field that
    /// fails to parse leaves the previous value in place.
    /// </summary>
    private int[] nSelectCard = new int[3];
    private int[] nSelectLab = new int[3];

    private string strCard1 = "1";
    private string strCard2 = "2";
    private string strCard3 = "3";

    private string strlab1 = "1";
    private string strlab2 = "2";
    private string strlab3 = "3";
    private float fScrollSpeed = 0.35f;
    private float fScaleDelay;
    private float fScaleTime = 0.2f;

    private float lastDelayTime = 1.0f;
    private float rentPopupUpSpeed = 0.1f;
    private float rentPopupViewTime = 0.8f;

    private GameObject skillPopupObj;
    private float fSkillUpTime = 0.3f;

    /// <summary>
    /// Counter shown on m_objMiniPuzzleText; SetBuildParts increments it and may start the pulse
    /// that Update drives through BuildingPartsEffect.
    /// </summary>
    private float m_nBuildPartsCount = 0;
    private bool bBuildingPartsEffect = false;
    private float fBuildingPartsTime = 0;
    private float fOriginScale = 0;
    private float fCurScale = 0f;
    /// <summary>
    /// Pulse length in seconds and the peak extra scale added on top of 1.
    /// </summary>
    private float fBuildingPartsEffectDurationTime = 0.3f;
    private float fAddScale = 0.5f;

    private bool bState = false;

    /// <summary>
    /// Puts MBCardRoulette into test mode and sets the starting scene to MB_SCENE.NULL before
    /// loading. JSON has to load first, because SetRouletteDataByTest reads MBCard.s_listCard.
    /// </summary>
    private void Awake()
    {
        MBCardRoulette.IS_TEST = true;
        MBMainFrame.s_StartingScene = MB_SCENE.NULL;
        TestLoadJsonData();
        TestLoadData();
    }

    /// <summary>
    /// Loads the language table and the "uitext" array, then passes the building text and the card
    /// list to MBCard.LoadData, which fills the MBCard.s_listCard read later.
    /// </summary>
    private void TestLoadJsonData()
    {
        SimpleJSON.JSONNode Jlanguage = MBCommonData.JsonParseBundle("TextAssets", "Language");
        MBLanguage.LoadData(Jlanguage);
        SimpleJSON.JSONNode uiTextJCharInfo = MBCommonData.JsonParseBundle("TextAssets", "UIText@kor");
        MBText.readJson(uiTextJCharInfo["uitext"].AsArray);

        SimpleJSON.JSONNode buildingJInfo = MBCommonData.JsonParseBundle("TextAssets", "Building@kor");
        SimpleJSON.JSONNode buildCardJInfo = MBCommonData.JsonParseBundle("Data", "bdcardlist");

        MBCard.LoadData(buildingJInfo, buildCardJInfo);
    }

    /// <summary>
    /// Roulette data comes first, then player data, which also caches the money labels.
    /// </summary>
    private void TestLoadData()
    {
        SetRouletteDataByTest();
        SetPlayInfoDataByTest();
    }

    /// <summary>
    /// Spawns one shared CardRouletteList and five roulettes under m_objGameCard, moves each
    /// roulette 3000 units down, links each to the shared list, then collects the chance cards.
    /// </summary>
    private void SetRouletteDataByTest()
    {
        GameObject objRouletteList = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "CardRouletteList", m_objGameCard);
        MBCardRouletteList _cspt_CardRouleteList = objRouletteList.GetComponent<MBCardRouletteList>();
        for (int i = 0; i < m_CardRouletteList.Length; i++)
        {
            GameObject objRoulette = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "CardRoulette" + (i + 1), m_objGameCard);
            m_CardRouletteList[i] = objRoulette.GetComponent<MBCardRoulette>();
            m_CardRouletteList[i].transform.localPosition = new Vector3(0f, -3000f, 0f);
            m_CardRouletteList[i].SetCardRouletteList(_cspt_CardRouleteList);
        }

        // Ten card IDs to collect and the current IDs 1 to 10 they receive, paired by array index.
        int[] cardChanceCount = { 80101, 80102, 80103, 80104, 80105, 80196, 80197, 80198, 80199, 80201 };
        byte[] tmpCardChanceIndex = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

        // Walks s_listCard in order and compares each card only with the next wanted ID, so the
        // wanted IDs have to appear in s_listCard in the same order as cardChanceCount. If 80102
        // came before 80101, 80102 would be passed over and the list would stop at one entry.
        int nChanceCardIndex = 0;
        m_listCardInfo.Clear();
        for (int i = 0; i < MBCard.s_listCard.Count; i++)
        {
            MBCard card = (MBCard)MBCard.s_listCard[i];
            int nChanceCardID = cardChanceCount[nChanceCardIndex];
            if (card.m_nId == nChanceCardID)
            {
                MBInfoCard tmpInfoCard = new MBInfoCard();
                tmpInfoCard.m_nId = nChanceCardID;
                tmpInfoCard.m_currentCardID = tmpCardChanceIndex[nChanceCardIndex];
                tmpInfoCard.m_blnChanceCard = 0;
                tmpInfoCard.m_objCard = card;
                m_listCardInfo.Add(tmpInfoCard);

                nChanceCardIndex++;
                // Breaks as soon as all ten are found, which also keeps nChanceCardIndex inside
                // the array.
                if (m_listCardInfo.Count == cardChanceCount.Length)
                    break;
            }
        }
    }

    /// <summary>
    /// Sets up a four-player single game: adds the four player chess men to the manager's list in
    /// player order, fills their data, then builds each user info UI, the shared user info and each
    /// money bundle, in that order.
    /// </summary>
    public void SetPlayInfoDataByTest()
    {
        m_labelMoneyText = m_objMoneyText.transform.GetComponent<UILabel>();
        m_labelMoneyTextChild = m_objMoneyText.transform.GetChild(0).GetComponent<UILabel>();

        // n_ChessManNumber drives both loops below, so it must not exceed the four chess men added
        // here.
        MBGamePlayManager.Instance().n_ChessManNumber = 4;
        MBGamePlayManager.Instance().SetPlayType(MB_TYPE_PLAY.SINGLE);

        // ---------------------------------------
        // ChessMan - add complete
        // ---------------------------------------
        MBChessManManager.Instance().InitRoomInfo();
        MBChessManManager.Instance().SetRoomInfoNumber(4);

        // Appends to the list the manager returns, so indexes 0 to 3 map to m_objPlayer through
        // m_objPlayer4 in that order.
        List<MBChessMan> listChessMan = MBChessManManager.Instance().GetChessManList();
        listChessMan.Add(m_objPlayer.GetComponent<MBChessMan>());
        listChessMan.Add(m_objPlayer2.GetComponent<MBChessMan>());
        listChessMan.Add(m_objPlayer3.GetComponent<MBChessMan>());
        listChessMan.Add(m_objPlayer4.GetComponent<MBChessMan>());

        // Must run after the list is filled, because it fetches chess men by index 0 to 3.
        SetPlayDataByTest();
        for (int i = 0; i < MBGamePlayManager.Instance().n_ChessManNumber; ++i)
        {
            MBChessMan _chessMan = MBChessManManager.Instance().GetChessManByIndex(i);
            _chessMan.InitUserInfoUI();
        }

        // Runs between the two per-player loops: each user info UI is set up first, and money
        // bundles load only after CreateUserInfo.
        MBGameUserInfoManager.Instance().CreateUserInfo();

        for (int i = 0; i < MBGamePlayManager.Instance().n_ChessManNumber; ++i)
        {
            MBChessMan _chessMan = MBChessManManager.Instance().GetChessManByIndex(i);
            _chessMan.LoadMoneyBundle();
        }
    }

    /// <summary>
    /// Gives the four chess men orders in reverse of their list index (index 0 gets ORDER_3, index
    /// 3 gets ORDER_0), 10,000,000 in both money values, two teams of two, rank ORDER_0, level and
    /// grade 1, max level 10, and distinct nations and names.
    /// </summary>
    public void SetPlayDataByTest()
    {
        MBChessMan _chessMan = null;

        // red
        _chessMan = MBChessManManager.Instance().GetChessManByIndex(0);
        _chessMan.SetChessManOrder(MB_CHESSMAN.ORDER_3);

        _chessMan.SetMoneyData(10000000, 10000000);
        // Indexes 0 and 1 share the B team and indexes 2 and 3 share the A team.
        _chessMan.SetTeam(MB_TEAM.TEAM_B_2);

        _chessMan.SetMyRank(MB_CHESSMAN.ORDER_0);
        _chessMan.CharLevel = 1;
        _chessMan.CharGrade = 1;
        _chessMan.m_nMaxLeve = 10;
        _chessMan.m_nNation = 20;
        _chessMan.str_Name = "TestPlayer1";


        // qreen
        _chessMan = MBChessManManager.Instance().GetChessManByIndex(1);
        _chessMan.SetChessManOrder(MB_CHESSMAN.ORDER_2);

        _chessMan.SetMoneyData(10000000, 10000000);
        _chessMan.SetTeam(MB_TEAM.TEAM_B_1);

        _chessMan.SetMyRank(MB_CHESSMAN.ORDER_0);
        _chessMan.CharLevel = 1;
        _chessMan.CharGrade = 1;
        _chessMan.m_nMaxLeve = 10;
        _chessMan.m_nNation = 1;
        _chessMan.str_Name = "TestPlayer2";

        // blue
        _chessMan = MBChessManManager.Instance().GetChessManByIndex(2);
        _chessMan.SetChessManOrder(MB_CHESSMAN.ORDER_1);

        _chessMan.SetMoneyData(10000000, 10000000);
        _chessMan.SetTeam(MB_TEAM.TEAM_A_2);

        _chessMan.SetMyRank(MB_CHESSMAN.ORDER_0);
        _chessMan.CharLevel = 1;
        _chessMan.CharGrade = 1;
        _chessMan.m_nMaxLeve = 10;
        _chessMan.m_nNation = 16;
        _chessMan.str_Name = "TestPlayer3";

        // yellow
        _chessMan = MBChessManManager.Instance().GetChessManByIndex(3);
        _chessMan.SetChessManOrder(MB_CHESSMAN.ORDER_0);

        _chessMan.SetMoneyData(10000000, 10000000);
        _chessMan.SetTeam(MB_TEAM.TEAM_A_1);

        _chessMan.SetMyRank(MB_CHESSMAN.ORDER_0);
        _chessMan.CharLevel = 1;
        _chessMan.CharGrade = 1;
        _chessMan.m_nMaxLeve = 10;
        _chessMan.m_nNation = 3;
        _chessMan.str_Name = "TestPlayer4";
    }

    /// <summary>
    /// Money text add 
    /// </summary>
    public void AddMoneyText(double _dMoney)
    {
        dBundleMoney += _dMoney;
        m_labelMoneyText.text = MBUtil.GetMoneyStringTwoLayer(dBundleMoney, false);
        m_labelMoneyTextChild.text = MBUtil.GetMoneyStringTwoLayer(dBundleMoney, false);

        if (dBundleMoney > 0)
        {
            m_objMoneyText.SetActive(true);
        }
        else
        {
            m_objMoneyText.SetActive(false);
        }
    }

    /// <summary>
    /// Money text set 
    /// </summary>
    public void SetMoneyText(double _dMoney)
    {
        // 서버에서 받은 돈 값을 표시 해주는 것인데
        // 강제로 보이질 않게 해달라는 옵션 걸어 달라고 한다.
        if (bCompulsionVisibleOff)
        {
            m_objMoneyText.SetActive(false);
            return;
        }

        dBundleMoney = (float)(Mathf.Floor((float)_dMoney));
        // Only a null reference causes the label to be fetched here, so this can run before
        // SetPlayInfoDataByTest has cached the labels.
        if (IngameBoardTest.Equals(m_labelMoneyText, null))
        {
            m_labelMoneyText = m_objMoneyText.transform.GetComponent<UILabel>();
        }
        if (IngameBoardTest.Equals(m_labelMoneyTextChild, null))
        {
            m_labelMoneyTextChild = m_objMoneyText.transform.GetChild(0).GetComponent<UILabel>();
        }

        m_labelMoneyText.text = MBUtil.GetMoneyStringTwoLayer(dBundleMoney, false);
        m_labelMoneyTextChild.text = MBUtil.GetMoneyStringTwoLayer(dBundleMoney, false);

        if (dBundleMoney > 0)
        {
            m_objMoneyText.SetActive(true);
        }
        else
        {
            m_objMoneyText.SetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides the money text without touching dBundleMoney, and does nothing while the
    /// reference is null.
    /// </summary>
    public void MoneyTextVisible(bool _bVisible)
    {
        if (!IngameBoardTest.Equals(m_objMoneyText, null))
        {
            m_objMoneyText.SetActive(_bVisible);
        }
    }

    /// <summary>
    /// Hides every roulette and spawns the building balloon at player 3's position on the chess-man
    /// overlay layer. The spin itself starts later, when Update sees the balloon's
    /// StartRouletteState flag.
    /// </summary>
    private void CardStart()
    {
        for (int i = 0; i < m_CardRouletteList.Length; i++)
        {
            m_CardRouletteList[i].HideCardRoulette();
        }

        m_ObjBalloon = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Balloon 2", m_objChessManOver);
        m_ObjBalloon.name = "inGamePoupBuilding";
        Vector3 vPos = m_objPlayer3.transform.localPosition;
        m_ObjBalloon.transform.localPosition = new Vector3(vPos.x, vPos.y, 1.0f);
        m_ObjBalloon.transform.localPosition = new Vector3(vPos.x, vPos.y, 1.0f);
        // Update polls StartRouletteState on this same component to call PlayRoullet.
        m_ObjBalloon.GetComponent<MBInGamePopupMyBuilding>().CardMoveUp();
    }

    /// <summary>
    /// Called from Update once the balloon is ready; it uses the DRAWINGCARDID stored by the start
    /// button that created the balloon.
    /// </summary>
    private void PlayRoullet()
    {
        if (m_eShortRoullete == SHORT_ROULETTE.NONE)
        {
            SetRoulette(m_listCardInfo, (byte)DRAWINGCARDID, false);
        }
        else if (m_eShortRoullete == SHORT_ROULETTE.SHORT)
        {
            SetRoulette(m_listCardInfo, (byte)DRAWINGCARDID, false, ROULETTE_SPEED.FAST);
        }
        else if (m_eShortRoullete == SHORT_ROULETTE.CUSTOM)
        {
            SetRoulette(m_listCardInfo, (byte)DRAWINGCARDID, false);
        }
    }

    /// <summary>
    /// Destroys any earlier OtherBuild popup, hides the roulettes and spawns a new one 50 units
    /// below player 3 at scale 0.001. It then hands the popup n_nCardCount cards, the Card field's
    /// number to stop on, and a scale of 1.5.
    /// </summary>
    private void BuildScrollPlay()
    {
        if (m_ObjBalloon2 != null)
        {
            Destroy(m_ObjBalloon2);
        }

        for (int i = 0; i < m_CardRouletteList.Length; i++)
        {
            m_CardRouletteList[i].HideCardRoulette();
        }
        m_ObjBalloon2 = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "OtherBuild", m_objGameUIOver);

        Vector3 vPos = m_objPlayer3.transform.localPosition;
        float fPosOffsetY = -50f;
        m_ObjBalloon2.transform.localPosition = new Vector3(vPos.x, vPos.y + fPosOffsetY, m_ObjBalloon2.transform.localPosition.z);
        m_ObjBalloon2.transform.localScale = Vector3.one * 0.001f;
        float fScale = 1.5f;

        // Non-numeric text makes TryParse set m_nSelectNum to 0.
        int.TryParse(strDrawingCardID, out m_nSelectNum);

        m_ObjBalloon2.transform.GetComponent<MBOtherBuildingPopUp>().ScrollBuildingSet(n_nCardCount, m_nSelectNum, fScale);
    }

    // Use this for initialization
    private void Start()
    {
        dicTestType.Add(TESTTYPE.ROULETTE, false);
        dicTestType.Add(TESTTYPE.MONEY, false);
        dicTestType.Add(TESTTYPE.RENTAL, false);
        dicTestType.Add(TESTTYPE.SIMPLEROULETTE, false);
    }

    /// <summary>
    /// Flips one panel's flag without clearing the others, unlike the panel buttons in OnGUI.
    /// </summary>
    private void CheckTestKey(TESTTYPE key)
    {
        if (dicTestType[key])
        {
            dicTestType[key] = false;
        }
        else
        {
            dicTestType[key] = true;
        }

        if (dicTestType[key])
        {
            dicTestType[key] = true;
        }
    }

    private void AllTestoff()
    {
        foreach (TESTTYPE key in dicTestType.Keys)
        {
            dicTestType[key] = false;

        }
    }

    /// <summary>
    /// Creates the simple roulette at the origin of the chess-man overlay layer. A slot type value
    /// of 0 picks SimpleRoulette and any other value picks SimpleRoulette_mini. The play manager
    /// then builds its slot items.
    /// </summary>
    private void SimpleRoulette(int[] _nSelectCard, int[] _nSelectLab, MB_SlotType eType)
    {
        string strPrefab = string.Empty;
        if (eType == 0)
        {
            strPrefab = "SimpleRoulette";
        }
        else
        {
            strPrefab = "SimpleRoulette_mini";
        }
        // An earlier instance is destroyed before the new one loads, so at most one stays
        // referenced.
        if (IngameBoardTest.Equals(m_objSimple, null))
        {
            m_objSimple = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + strPrefab, m_objChessManOver);
        }
        else
        {
            MBUtil.DestroyObject(m_objSimple);

            m_objSimple = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + strPrefab, m_objChessManOver);
        }

        if (m_objSimple != null)
        {
            m_objSimple.transform.localPosition = Vector3.zero;

            int[] nSelectNum = { 12, 12, 12 };
            bool[] bCardEffect = { true, false, true };
            bool[] bLabEffect = { true, false, false };
            bool bSlotBig = true;

            MBGamePlayManager.Instance().CreateSlotItem(m_objSimple);


        }
    }

    /// <summary>
    /// OnGUI can run several times per frame, so every call rebuilds the layout cursor from the
    /// screen size. Pressing an off panel button turns every panel off and then turns that one on;
    /// pressing the lit one only turns it off.
    /// </summary>
    private void OnGUI()
    {
        // For a 1920 by 1080 screen, the button column starts at x = 1760 and y = (1080 - 310) / 2
        // = 385, and each button moves down 20.
        fPosY = (Screen.height - 310) * 0.5f;
        fPosX = Screen.width - 160;

        // Copies the keys so the dictionary values can be written inside the loop.
        List<TESTTYPE> listKey = new List<TESTTYPE>(dicTestType.Keys);
        for (int i = 0; i < listKey.Count; i++)
        {
            if (GUI.Button(new Rect(fPosX, fPosY, 140, 20), listKey[i].ToString()))
            {
                if (dicTestType[listKey[i]])
                {
                    dicTestType[listKey[i]] = false;
                }
                else
                {
                    dicTestType[listKey[i]] = true;
                }

                if (dicTestType[listKey[i]])
                {
                    for (int n = 0; n < listKey.Count; n++)
                    {
                        dicTestType[listKey[n]] = false;
                    }
                    dicTestType[listKey[i]] = true;
                }
            }

            fPosY += 20f;
        }

        #region Object Test
        // Roulette panel, drawn at the left edge in a 160 by 310 box.
        if (dicTestType[TESTTYPE.ROULETTE])
        {
            fPosY = (Screen.height - 310) * 0.5f;

            GUI.Box(new Rect(0, fPosY, 160, 310), "Roulette");

            fPosY += 15;
            GUI.Label(new Rect(0, fPosY, 160, 20), "------------------------------------------------");

            fPosY += 20f;
            GUI.Label(new Rect(10, fPosY, 140, 20), "Card(1~8) :");
            strDrawingCardID = GUI.TextArea(new Rect(80, fPosY, 25, 20), strDrawingCardID);
            fPosY += 20f;

            // Parses the Card field on every event to preview the card name. Non-numeric text
            // gives 0, and the byte cast keeps only the low eight bits, so 257 looks up 1. In
            // practice only 1 to 10 find a card.
            int nDrawCardID = -1;
            int.TryParse(strDrawingCardID, out nDrawCardID);

            MBInfoCard infoCard = FindCardInfoByCurrentID((byte)nDrawCardID);
            if (infoCard != null)
            {
                GUI.Label(new Rect(10, fPosY, 140, 20), infoCard.m_objCard.StrName);
            }
            else
            {
                GUI.Label(new Rect(10, fPosY, 140, 20), "None");
            }

            fPosY += 20f;
            GUI.Label(new Rect(10, fPosY, 140, 20), "Step(1~5) :");
            strChanceCount = GUI.TextArea(new Rect(80, fPosY, 25, 20), strChanceCount);

            fPosY += 20f;
            GUI.Label(new Rect(0, fPosY, 160, 20), "------------------------------------------------");

            fPosY += 20f;
            // While the chosen roulette has no brake applied, this slot shows Stop instead of
            // Start, and Stop sets enableBrake.
            if (m_testRoulette != null && !m_testRoulette.IsBrake())
            {
                if (GUI.Button(new Rect(20, fPosY, 120, 20), "Roulette Stop"))
                {
                    m_testRoulette.enableBrake = true;
                }
            }
            else
            {
                if (m_testRoulette != null && m_testRoulette.IsStart())
                {
                    GUI.enabled = false;
                }
                else
                {
                    GUI.enabled = true;
                }

                // Reads the step and card fields, hides all roulettes, and picks one roulette by
                // step count. Then it either shows the building balloon or spins at once at normal
                // speed.
                if (GUI.Button(new Rect(20, fPosY, 120, 20), "Normal Start"))
                {
                    int tmpInt = 0;
                    if (int.TryParse(strChanceCount, out tmpInt))
                    {
                        CHANCECARD_COUNT = tmpInt;
                    }
                    if (int.TryParse(strDrawingCardID, out tmpInt))
                    {
                        DRAWINGCARDID = tmpInt;
                    }

                    for (int i = 0; i < m_CardRouletteList.Length; i++)
                    {
                        m_CardRouletteList[i].HideCardRoulette();
                    }

                    // Steps 0 and 1 share the first roulette; any other value keeps the previous
                    // choice.
                    switch (CHANCECARD_COUNT)
                    {
                        case 0: m_testRoulette = m_CardRouletteList[0]; break;
                        case 1: m_testRoulette = m_CardRouletteList[0]; break;
                        case 2: m_testRoulette = m_CardRouletteList[1]; break;
                        case 3: m_testRoulette = m_CardRouletteList[2]; break;
                        case 4: m_testRoulette = m_CardRouletteList[3]; break;
                        case 5: m_testRoulette = m_CardRouletteList[4]; break;
                    }


                    m_eShortRoullete = SHORT_ROULETTE.NONE;

                    if (m_bMyBuildingView)
                    {
                        CardStart();
                    }
                    else
                    {
                        SetRoulette(m_listCardInfo, (byte)DRAWINGCARDID, false);
                    }
                }
            }

            fPosY += 20f;
            GUI.Label(new Rect(0, fPosY, 160, 20), "------------------------------------------------");

            fPosY += 20f;
            GUI.Label(new Rect(10, fPosY, 140, 20), "Speed :");
            strCustomSpeed = GUI.TextArea(new Rect(55, fPosY, 40, 20), strCustomSpeed);
            // Sets CUSTOM mode and spins with CUSTOM_SPEED through the int overload. It reuses the
            // step count from the last Normal or Skip start, not the current Step field.
            if (GUI.Button(new Rect(100, fPosY, 55, 20), "Start"))
            {
                m_eShortRoullete = SHORT_ROULETTE.CUSTOM;
                int tmpInt = 0;
                if (int.TryParse(strCustomSpeed, out tmpInt))
                {
                    CUSTOM_SPEED = tmpInt;
                }
                if (int.TryParse(strDrawingCardID, out tmpInt))
                {
                    DRAWINGCARDID = tmpInt;
                }

                for (int i = 0; i < m_CardRouletteList.Length; i++)
                {
                    m_CardRouletteList[i].HideCardRoulette();
                }

                switch (CHANCECARD_COUNT)
                {
                    case 0: m_testRoulette = m_CardRouletteList[0]; break;
                    case 1: m_testRoulette = m_CardRouletteList[0]; break;
                    case 2: m_testRoulette = m_CardRouletteList[1]; break;
                    case 3: m_testRoulette = m_CardRouletteList[2]; break;
                    case 4: m_testRoulette = m_CardRouletteList[3]; break;
                    case 5: m_testRoulette = m_CardRouletteList[4]; break;
                }

                if (m_bMyBuildingView)
                {
                    CardStart();
                }
                else
                {
                    SetRoulette(m_listCardInfo, (byte)DRAWINGCARDID, CUSTOM_SPEED);
                }
            }

            fPosY += 20f;
            GUI.Label(new Rect(0, fPosY, 160, 20), "------------------------------------------------");

            fPosY += 20f;
            // Parses both fields like Normal Start, then calls SetRoulette in skip mode at fast
            // speed. It never shows the building balloon, even when m_bMyBuildingView is set.
            if (GUI.Button(new Rect(10, fPosY, 140, 20), "Skip Start"))
            {
                int tmpInt = 0;
                float tmpFlt = 0f;

                if (int.TryParse(strChanceCount, out tmpInt))
                {
                    CHANCECARD_COUNT = tmpInt;
                }
                if (int.TryParse(strDrawingCardID, out tmpInt))
                {
                    DRAWINGCARDID = tmpInt;
                }

                for (int i = 0; i < m_CardRouletteList.Length; i++)
                {
                    m_CardRouletteList[i].HideCardRoulette();
                }

                switch (CHANCECARD_COUNT)
                {
                    case 0: m_testRoulette = m_CardRouletteList[0]; break;
                    case 1: m_testRoulette = m_CardRouletteList[0]; break;
                    case 2: m_testRoulette = m_CardRouletteList[1]; break;
                    case 3: m_testRoulette = m_CardRouletteList[2]; break;
                    case 4: m_testRoulette = m_CardRouletteList[3]; break;
                    case 5: m_testRoulette = m_CardRouletteList[4]; break;
                }

                SetRoulette(m_listCardInfo, (byte)DRAWINGCARDID, true, ROULETTE_SPEED.FAST);
            }

            fPosY += 20f;
            GUI.Label(new Rect(0, fPosY, 160, 20), "------------------------------------------------");

            fPosY += 20f;
            // Edits the same strDrawingCardID as the first Card field, so both fields always show
            // the same text.
            GUI.Label(new Rect(10, fPosY, 140, 20), "Card(1~8) :");
            strDrawingCardID = GUI.TextArea(new Rect(80, fPosY, 25, 20), strDrawingCardID);

            fPosY += 20f;
            // The mini build scroll reads its stop number from this same card field.
            if (GUI.Button(new Rect(10, fPosY, 140, 20), "Mini Start"))
            {
                BuildScrollPlay();
            }

            fPosY += 20f;
            GUI.Label(new Rect(0, fPosY, 160, 20), "------------------------------------------------");

            fPosY += 20f;
        }

        // Money bundle panel, drawn at the left edge in a 160 by 250 box.
        if (dicTestType[TESTTYPE.MONEY])
        {
            // Filled only once, while the dictionary is empty; the first key starts selected.
            if (m_listDirectionBundle.Count == 0)
            {
                m_listDirectionBundle.Add("↽", true);
                m_listDirectionBundle.Add("↖", false);
                m_listDirectionBundle.Add("↾", false);

                m_listDirectionBundle.Add("↿", false);
                m_listDirectionBundle.Add("↗", false);
                m_listDirectionBundle.Add("⇁", false);

                m_listDirectionBundle.Add("⇀", false);
                m_listDirectionBundle.Add("↘", false);
                m_listDirectionBundle.Add("⇃", false);

                m_listDirectionBundle.Add("⇂", false);
                m_listDirectionBundle.Add("↙", false);
                m_listDirectionBundle.Add("↼", false);

                m_listDirectionBundle.Add("▲", false);
                m_listDirectionBundle.Add("▼", false);
                m_listDirectionBundle.Add("△", false);
                m_listDirectionBundle.Add("▽", false);
            }
            fPosX = 0f;
            fPosY = (Screen.height - 250) * 0.5f;

            GUI.Box(new Rect(fPosX, fPosY, 160, 250), "Money Bundle");

            fPosY += 15;
            GUI.Label(new Rect(fPosX, fPosY, 160, 20), "------------------------------------------------");

            fPosY += 20f;
            GUI.Label(new Rect(fPosX + 10, fPosY, 140, 20), "x :");
            strXPos = GUI.TextArea(new Rect(fPosX + 30, fPosY, 40, 20), strXPos);

            GUI.Label(new Rect(fPosX + 85, fPosY, 140, 20), "y :");
            strYPos = GUI.TextArea(new Rect(fPosX + 105, fPosY, 40, 20), strYPos);

            fPosY += 20f;
            GUI.Label(new Rect(fPosX + 10, fPosY, 140, 20), "Gold :");
            strGoldCount = GUI.TextArea(new Rect(fPosX + 50, fPosY, 40, 20), strGoldCount);

            fPosY += 20f;
            GUI.Label(new Rect(fPosX + 10, fPosY, 140, 20), "Money :");
            strMoneyCount = GUI.TextArea(new Rect(fPosX + 60, fPosY, 40, 20), strMoneyCount);

            fPosY += 20f;
            GUI.Label(new Rect(fPosX, fPosY, 160, 20), "------------------------------------------------");

            fPosY += 20f;
            float fBtnPosX = 0f;
            float fBtnPosY = 0f;

            MB_CHESSMAN eMyRank = MB_CHESSMAN.ORDER_0;
            MB_CHESSMAN eOtherRank = MB_CHESSMAN.ORDER_1;

            List<string> listDirectionKey = new List<string>(m_listDirectionBundle.Keys);
            int nSelect = -1;
            for (int i = 0; i < listDirectionKey.Count; i++)
            {
                string sKey = listDirectionKey[i];
                // The first twelve keys form a grid of four columns and three rows, filled down
                // each column: key i goes to column i / 3 and row i % 3. For example, key 7 sits
                // at x = fPosX + 88 in the second row. The last four keys share a fourth row at
                // column i - 12.
                if (i < (m_listDirectionBundle.Count - 4))
                {
                    fBtnPosX = fPosX + 10 + 39 * ((i / 3) % 4);
                    fBtnPosY = fPosY + 20 * (i % 3);
                }
                else
                {
                    fBtnPosX = fPosX + 10 + 39 * ((i - 12));
                    fBtnPosY = fPosY + (20 / 1) * 3;
                }

                // GUI.Toggle returns true for a key that is already on, so on each event the
                // selected key clears the others, claims itself and sets nSelect. A newly clicked
                // key wins, and clicking the lit key does nothing because a false result is never
                // stored.
                if (GUI.Toggle(new Rect(fBtnPosX, fBtnPosY, 40, 20), m_listDirectionBundle[sKey], sKey))
                {
                    for (int n = 0; n < m_listDirectionBundle.Count; n++)
                    {
                        m_listDirectionBundle[listDirectionKey[n]] = false;
                    }
                    m_listDirectionBundle[sKey] = true;
                    nSelect = i;

                    // Bottom-row keys set one side to NULL. Grid keys cast the column number to
                    // eMyRank, and cast (column + 1 + row) % 4 to eOtherRank: key 7 gives 2 and (2
                    // + 1 + 1) % 4 = 0.
                    if (i == 12 || i == 14)
                    {
                        eMyRank = MB_CHESSMAN.NULL;
                        eOtherRank = MB_CHESSMAN.ORDER_0;
                    }
                    else if (i == 13 || i == 15)
                    {
                        eMyRank = MB_CHESSMAN.ORDER_0;
                        eOtherRank = MB_CHESSMAN.NULL;
                    }
                    else
                    {
                        eMyRank = (MB_CHESSMAN)(i / 3);
                        eOtherRank = (MB_CHESSMAN)(((i / 3) + 1 + i % 3) % 4);

                    }
                }
            }

            fPosY += (20 * 4);
            GUI.Label(new Rect(fPosX, fPosY, 160, 20), "------------------------------------------------");

            fPosY += 20f;
            // Each Gold unit is worth 1,000,000 and each Money unit 100,000, so Gold 2 with Money
            // 5 gives 2,500,000.
            double fGold = 1000000;
            double fMoney = 100000;

            // float.Parse and double.Parse throw FormatException on non-numeric text, which ends
            // this OnGUI pass.
            if (GUI.Button(new Rect(fPosX + 10, fPosY, 140, 20), "Play"))
            {
                // Marks the play manager as in test mode and passes it the typed position before
                // the asset change.
                MBGamePlayManager.Instance().bTest = true;

                MBGamePlayManager.Instance().vTestPos = new Vector3(float.Parse(strXPos), float.Parse(strYPos), 0f);

                double fTmpGold1 = (double.Parse(strGoldCount) * fGold);
                double fTmpMoney1 = (double.Parse(strMoneyCount) * fMoney);

                double dAdd = fTmpGold1 + fTmpMoney1;

                MBChessMan myChessMan = null;
                MBChessMan OtherChessMan = null;

                eOtherRank = MB_CHESSMAN.ORDER_0;

                eMyRank = MB_CHESSMAN.ORDER_0;

                if (eMyRank != MB_CHESSMAN.NULL)
                {
                    myChessMan = MBChessManManager.Instance().GetChessManByOrder(eMyRank);
                }

                if (eOtherRank != MB_CHESSMAN.NULL)
                {
                    OtherChessMan = MBChessManManager.Instance().GetChessManByOrder(eOtherRank);
                }


                // test money bundle add
                MBButton btn = MBButtonManager.Instance().GetButton(MB_BUTTON_TYPE.GAME_DICE_ROLL);
                // Only the bottom-row keys 12 to 15 call ChangeAsset: 12 and 14 add dAdd for
                // eOtherRank, 13 and 15 subtract it for eMyRank. The last argument is false for 12
                // and 13 and true for 14 and 15; grid keys change nothing here.
                if (nSelect == 12)
                {
                    btn.ChangeAsset(eOtherRank, dAdd, false);
                }
                else if (nSelect == 13)
                {
                    btn.ChangeAsset(eMyRank, -(dAdd), false);
                }
                else if (nSelect == 14)
                {
                    btn.ChangeAsset(eOtherRank, dAdd, true);
                }
                else if (nSelect == 15)
                {
                    btn.ChangeAsset(eMyRank, -(dAdd), true);
                }
            }
        }

        if (dicTestType[TESTTYPE.RENTAL])
        {

        }

        // SimpleRoulette panel. Each field is parsed on every event, and a parse failure keeps the
        // previous value in its array.
        if (dicTestType[TESTTYPE.SIMPLEROULETTE])
        {
            fPosY = (Screen.height - 310) * 0.5f;

            GUI.Box(new Rect(0, fPosY, 160, 310), "SimpleRoulette");

            fPosY += 15;
            GUI.Label(new Rect(0, fPosY, 160, 20), "------------------------------------------------");

            fPosY += 20f;
            GUI.Label(new Rect(10, fPosY, 150, 20), "first Card(1~5) :");
            strCard1 = GUI.TextArea(new Rect(130, fPosY, 25, 20), strCard1);
            fPosY += 20f;

            int tmp = 0;
            if (int.TryParse(strCard1, out tmp))
            {
                nSelectCard[0] = tmp;
            }

            GUI.Label(new Rect(10, fPosY, 150, 20), "Second Card(1~5) :");
            strCard2 = GUI.TextArea(new Rect(130, fPosY, 25, 20), strCard2);
            fPosY += 20f;

            tmp = 0;
            if (int.TryParse(strCard2, out tmp))
            {
                nSelectCard[1] = tmp;
            }

            GUI.Label(new Rect(10, fPosY, 150, 20), "Third Card(1~5) :");
            strCard3 = GUI.TextArea(new Rect(130, fPosY, 25, 20), strCard3);
            fPosY += 20f;

            tmp = 0;
            if (int.TryParse(strCard3, out tmp))
            {
                nSelectCard[2] = tmp;
            }

            GUI.Label(new Rect(0, fPosY, 160, 20), "------------------------------------------------");

            fPosY += 20f;
            GUI.Label(new Rect(10, fPosY, 150, 20), "first Lap(1~5) :");
            strlab1 = GUI.TextArea(new Rect(130, fPosY, 25, 20), strlab1);
            fPosY += 20f;

            tmp = 0;
            if (int.TryParse(strlab1, out tmp))
            {
                nSelectLab[0] = tmp;
            }


            GUI.Label(new Rect(10, fPosY, 150, 20), "Second Lap(1~5) :");
            strlab2 = GUI.TextArea(new Rect(130, fPosY, 25, 20), strlab2);
            fPosY += 20f;

            tmp = 0;
            if (int.TryParse(strlab2, out tmp))
            {
                nSelectLab[1] = tmp;
            }

            GUI.Label(new Rect(10, fPosY, 150, 20), "Third Lap(1~5) :");
            strlab3 = GUI.TextArea(new Rect(130, fPosY, 25, 20), strlab3);
            fPosY += 20f;

            tmp = 0;
            if (int.TryParse(strlab3, out tmp))
            {
                nSelectLab[2] = tmp;
            }

            // The normal and mini buttons differ only in the slot type passed to SimpleRoulette.
            if (GUI.Button(new Rect(10, fPosY, 140, 20), "StartRoulette"))
            {
                SimpleRoulette(nSelectCard, nSelectLab, MB_SlotType.NORMAL);
            }

            fPosY += 20f;
            if (GUI.Button(new Rect(10, fPosY, 140, 20), "StartRoulette_mini"))
            {
                SimpleRoulette(nSelectCard, nSelectLab, MB_SlotType.MINI);
            }
        }

        #endregion
    }

    /// <summary>
    /// Linear search that returns the first entry whose current ID matches. It returns null for 0,
    /// for any ID outside the collected set, or when the list is empty.
    /// </summary>
    private MBInfoCard FindCardInfoByCurrentID(byte _drawingCardID)
    {
        for (int i = 0; i < m_listCardInfo.Count; i++)
        {
            MBInfoCard card = m_listCardInfo[i];
            if (card.m_currentCardID == _drawingCardID)
            {
                return m_listCardInfo[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns without doing anything if the card ID is unknown. Otherwise it stores the result
    /// card on m_testRoulette before starting it, so a start button must have picked the roulette
    /// first.
    /// </summary>
    public void SetRoulette(List<MBInfoCard> listInfoCard, byte _drawingCardID, int nCustomSpeed)
    {
        MBInfoCard infoCard = FindCardInfoByCurrentID(_drawingCardID);
        if (infoCard == null)
            return;

        m_testRoulette.m_rouletteResultCard = infoCard;
        m_testRoulette.SetRoulette(listInfoCard, _drawingCardID, nCustomSpeed);
    }

    /// <summary>
    /// Same lookup and result-card step as the int overload, but passes skip mode and the speed
    /// setting, which defaults to normal.
    /// </summary>
    public void SetRoulette(List<MBInfoCard> listInfoCard, byte _drawingCardID, bool bSkipMode, ROULETTE_SPEED eQuick = ROULETTE_SPEED.NORMAL)
    {
        MBInfoCard infoCard = FindCardInfoByCurrentID(_drawingCardID);
        if (infoCard == null)
            return;

        m_testRoulette.m_rouletteResultCard = infoCard;
        m_testRoulette.SetRoulette(listInfoCard, _drawingCardID, bSkipMode, eQuick);
    }

    /// <summary>
    /// Sets a uniform scale on the direct children of m_testEffect only, not on deeper descendants.
    /// </summary>
    private void UpdateEffectScale(float fScale)
    {
        for (int i = 0; i < m_testEffect.transform.childCount; ++i)
        {
            m_testEffect.transform.GetChild(i).localScale = Vector3.one * fScale;
        }
    }

    /// <summary>
    /// Applies the alpha to each direct child of m_testEffect through MBWidgetUtil.
    /// </summary>
    private void UpdateEffectAlpha(float fAlpha)
    {
        for (int i = 0; i < m_testEffect.transform.childCount; ++i)
        {
            MBWidgetUtil.SetAlpha(m_testEffect.transform.GetChild(i).gameObject, fAlpha);
        }
    }

    /// <summary>
    /// The scale follows 1 + sin(pi * t / duration) * fAddScale. With 0.3 s and 0.5 it is 1 at the
    /// start, peaks at 1.5 at 0.15 s, and returns to 1 at 0.3 s. Past the duration it is set to 1
    /// and the pulse ends.
    /// </summary>
    private void BuildingPartsEffect()
    {
        fBuildingPartsTime += Time.deltaTime;
        fCurScale = 0;
        if (fBuildingPartsTime <= fBuildingPartsEffectDurationTime)
        {
            fCurScale = Mathf.Sin(Mathf.PI * (fBuildingPartsTime / fBuildingPartsEffectDurationTime)) * fAddScale;
            fCurScale++;
        }
        else
        {
            fCurScale = 1;
            bBuildingPartsEffect = false;
        }
        m_objMiniPuzzleText.transform.localScale = new Vector3(fCurScale, fCurScale, 1);
    }

    /// <summary>
    /// Increments and shows the counter. With _bEffect, it restarts the pulse at time 0, so a call
    /// in the middle of a pulse begins a new full pulse.
    /// </summary>
    private void SetBuildParts(bool _bEffect = true)
    {
        m_nBuildPartsCount++;
        m_objMiniPuzzleText.GetComponent<UILabel>().text = m_nBuildPartsCount.ToString();

        if (_bEffect)
        {
            bBuildingPartsEffect = true;
            fBuildingPartsTime = 0;
            fOriginScale = m_objMiniPuzzleText.transform.localScale.x;
        }
    }

    /// <summary>
    /// Reached by name as iTween's oncomplete from CompletePopup, with the rent popup as its
    /// parameter, so renaming it breaks that link. It destroys both the skill popup and the rent
    /// popup.
    /// </summary>
    public void DestoryObj(GameObject rentCostPopupObj)
    {
        MBUtil.DestroyObject(skillPopupObj);
        MBUtil.DestroyObject(rentCostPopupObj);
    }

    /// <summary>
    /// Spawns the skill effect inactive at player 3, so its curve list can be edited before it
    /// plays. It drops the last two curve entries and turns off auto-destruct, so the object stays
    /// until DestoryObj removes it. The first curve is then scaled by the distance to
    /// MBConst.POPUP_MAXHEIGHT, and the object is activated.
    /// </summary>
    public void SkillUpPopup()
    {
        skillPopupObj = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "skill_cha5_1", m_objChessManOver);
        skillPopupObj.name = "skillPopup";
        skillPopupObj.SetActive(false);
        Vector3 vMyPos = m_objPlayer3.transform.localPosition;
        skillPopupObj.transform.localPosition = new Vector3(vMyPos.x, vMyPos.y, 1.0f);
        skillPopupObj.GetComponent<NcCurveAnimation>().m_bAutoDestruct = false;
        int nCount = skillPopupObj.GetComponent<NcCurveAnimation>().m_CurveInfoList.Count;
        // The list needs at least two entries here, because each RemoveAt uses the current count
        // minus one.
        skillPopupObj.GetComponent<NcCurveAnimation>().m_CurveInfoList.RemoveAt(nCount - 1);
        nCount = skillPopupObj.GetComponent<NcCurveAnimation>().m_CurveInfoList.Count;
        skillPopupObj.GetComponent<NcCurveAnimation>().m_CurveInfoList.RemoveAt(nCount - 1);
        float fDistY = MBConst.POPUP_MAXHEIGHT - skillPopupObj.transform.localPosition.y;
        skillPopupObj.GetComponent<NcCurveAnimation>().m_CurveInfoList[0].m_fValueScale = fDistY;
        skillPopupObj.SetActive(true);
    }

    /// <summary>
    /// Hides the price label and runs a scrolling price view just below the rent popup, from
    /// 1,340,000 toward 670,000. In the callback it shows the label again, removes the view, then
    /// shrinks both popups to zero while moving them to 150 below the rent popup. It relies on
    /// skillPopupObj, which RentCostPopup creates at 0.3 s, before this starts at 0.9 s.
    /// </summary>
    public void CompletePopup(GameObject rentCostPopupObj)
    {
        GameObject rentPriceObj = rentCostPopupObj.transform.Find("Edit_1").gameObject;
        // Same 1.34 million that RentCostPopup shows; the scroll target is half of it.
        double fValue = 1.34 * 1000000;

        double fValueMoveTo = 0.67d * 1000000;//fValue/2;

        Vector3 vPos = new Vector3(rentCostPopupObj.transform.localPosition.x, rentCostPopupObj.transform.localPosition.y - 10.0f, rentCostPopupObj.transform.localPosition.z);

        GameObject m_objScrollViewPrice = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Rent_Price", m_objChessManOver);
        m_objScrollViewPrice.name = "scrollView";
        m_objScrollViewPrice.transform.localPosition = vPos;
        m_objScrollViewPrice.SetActive(true);
        rentPriceObj.SetActive(false);

        StartCoroutine(MBUtil.StartBalloonRentPrice(rentPriceObj.GetComponent<UILabel>(), m_objScrollViewPrice.transform.gameObject, fValue, fValueMoveTo, fScrollSpeed, fScaleDelay, fScaleTime, lastDelayTime, () => {
            rentPriceObj.SetActive(true);
            MBUtil.DestroyObject(m_objScrollViewPrice);

            // The callback reassigns the captured vPos from the popup's position at that moment,
            // not from where the scroll view was placed.
            vPos = new Vector3(rentCostPopupObj.transform.localPosition.x, rentCostPopupObj.transform.localPosition.y - 150f, 1.0f);
            Vector3 vPos2 = new Vector3(rentCostPopupObj.transform.localPosition.x, rentCostPopupObj.transform.localPosition.y - 210f, 1.0f);
            iTween.MoveTo(rentCostPopupObj, iTween.Hash("position", vPos, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "DestoryObj", "oncompleteparams", rentCostPopupObj, "easetype", iTween.EaseType.linear, "time", rentPopupUpSpeed));
            iTween.ScaleTo(rentCostPopupObj, iTween.Hash("easetype", iTween.EaseType.linear, "scale", Vector3.zero, "time", rentPopupUpSpeed));

            iTween.ScaleTo(skillPopupObj, iTween.Hash("scale", Vector3.zero, "easetype", iTween.EaseType.linear, "time", rentPopupUpSpeed));
            iTween.MoveTo(skillPopupObj, iTween.Hash("position", vPos, "islocal", true, "easetype", iTween.EaseType.linear, "time", rentPopupUpSpeed));
        }));
    }

    /// <summary>
    /// Spawns the salary popup at player 3 at scale zero, then over rentPopupUpSpeed (0.1 s) moves
    /// it up 150 and grows it to 0.85. The skill popup follows after fSkillUpTime (0.3 s), and
    /// CompletePopup after 0.1 + 0.8 = 0.9 s.
    /// </summary>
    public void RentCostPopup()
    {
        double fValue = 1.34 * 1000000;
        GameObject rentCostPopupObj = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Popup_Salary 3", m_objChessManOver);
        rentCostPopupObj.name = "rentPopup";
        Vector3 vMyPos = m_objPlayer3.transform.localPosition;
        rentCostPopupObj.transform.localPosition = new Vector3(vMyPos.x, vMyPos.y, 1.0f);

        rentCostPopupObj.transform.Find("Edit_2").GetComponent<UILabel>().text = MBText.popup_land_info_text_2;
        GameObject rentPriceObj = rentCostPopupObj.transform.Find("Edit_1").gameObject;

        MBNGUIUtil.SetLabelText(rentPriceObj, MBUtil.GetMoneyStringTwoLayer(fValue, false));

        Vector3 vPos = new Vector3(rentCostPopupObj.transform.localPosition.x, rentCostPopupObj.transform.localPosition.y + 150f, rentCostPopupObj.transform.localPosition.z);
        rentCostPopupObj.transform.localScale = Vector3.zero;
        iTween.MoveTo(rentCostPopupObj, iTween.Hash("position", vPos, "islocal", true, "easetype", iTween.EaseType.linear, "time", this.rentPopupUpSpeed));
        iTween.ScaleTo(rentCostPopupObj, iTween.Hash("scale", new Vector3(0.85f, 0.85f, 0.85f), "easetype", iTween.EaseType.linear, "time", this.rentPopupUpSpeed, "islocal",true));
        MBGlobal.Instance().DelayFunc(rentPopupUpSpeed + rentPopupViewTime, () => {
            CompletePopup(rentCostPopupObj);
        });
        MBGlobal.Instance().DelayFunc(fSkillUpTime, () => {
            SkillUpPopup();
        });
    }

    /// <summary>
    /// Resets the balloon's StartRouletteState before calling PlayRoullet, so each time the flag is
    /// raised it starts exactly one spin. It also advances the build-parts pulse while that is
    /// active.
    /// </summary>
    private void Update()
    {
        if (m_ObjBalloon != null)
        {
            bState = m_ObjBalloon.GetComponent<MBInGamePopupMyBuilding>().StartRouletteState;
            if (bState)
            {
                m_ObjBalloon.GetComponent<MBInGamePopupMyBuilding>().StartRouletteState = false;
                bState = false;
                PlayRoullet();
            }
        }

        if (bBuildingPartsEffect)
        {
            BuildingPartsEffect();
        }
    }
}

/*
 * Drives one card tile in the NGUI card lists: Init caches child widgets by fixed hierarchy paths
 * under "InfoFrame", "InfoOver" and "ExpGauge", and SetCard then fills them from an MBInfoCard.
 * Frame, medal, corner and price colours come from the CardColor component by grade, and
 * SetGrayScale can replace them with a dimmed fixed look. SetExpBar turns total experience into
 * one of three gauges: blue while levelling, green when full or upgradable, red at max.
 * DoExpProgressBarAction runs three coroutines that share m_bExpProgressBarActionStop and
 * m_bUpdateAble, and StopExpAddAnimation resets them. m_infoCard must be set before SetExpBar,
 * SetGrayScale or Set100Buff(true) is called, because each one dereferences it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MBCardFrame2 : MonoBehaviour
{
    /// <summary>
    /// Overwritten by SetCard with its type argument on every non-null card.
    /// </summary>
    [SerializeField]
    public eFrameType m_type;
    #region ProgressBar Member
    //UI 2014.7.14
    protected UISprite      m_sprName;
    /// <summary>
    /// Main frame sprite; its sprite name comes from CardColor for the grade, or is "card_frame_7"
    /// while gray-scaled.
    /// </summary>
    protected UISprite      m_sprFrame;
    /// <summary>
    /// Pattern overlay tinted by grade; SetGrayScale also sets its alpha (0.1 normal, 0 gray).
    /// </summary>
    protected UISprite      m_sprFramePatten;
    protected UISprite      m_sprNation;
	/// <summary>
	/// Price background; its colour is the grade colour from CardColor, or a fixed gray while
	/// gray-scaled.
	/// </summary>
	protected UISprite                m_priceBG;
    /// <summary>
    /// "Sprite New" node toggled as the new-card marker.
    /// </summary>
    protected GameObject       m_sprNew;
    protected UISprite      m_sprInGameBuilding;
    /// <summary>
    /// Card picture; SetGrayScale gives it a gray-shader material on first use and drives
    /// "_EffectAmount" on it.
    /// </summary>
    protected UITexture     m_texBuilding;
    protected UIButton      m_btnCard;
    
    /// <summary>
    /// Shows "LV.n" with a 1-based level, or empty text for the NULL grade.
    /// </summary>
    protected UILabel       m_lbLevel;
    protected UILabel       m_lbName;
    protected UILabel       m_lbPrice;
    /// <summary>
    /// Numeric or text grade label; m_lbShadowGrade always gets the same text and outline colour.
    /// </summary>
    protected UILabel       m_lbGrade;
    protected UILabel       m_lbShadowGrade;
    

    //Blue
    protected UILabel       m_none;
    /// <summary>
    /// SetExpBar writes the same text to all three gauge labels and activates only one colour's
    /// parent.
    /// </summary>
    protected UILabel       m_lbGauge;          // Blue
    protected UILabel       m_lbGreenGauge;     // Green
    protected UILabel       m_lbRedGauge;       // Red
    /// <summary>
    /// The three sliders always receive the same value in 0..1 from SetExpBar.
    /// </summary>
    protected UISlider      m_progressExp;     // Blue
    protected UISlider      m_progressGreenExp;     // Green
    protected UISlider      m_progressRedExp;       // Red

    // CardMixAnimation Member
    protected GameObject    m_objExpBg;
    /// <summary>
    /// Optional glow child; StopExpAddAnimation hides it.
    /// </summary>
    protected GameObject    m_objCardGlow;

    /// <summary>
    /// Parents of the three gauge colours: blue is in progress, green is full or upgradable, red is
    /// max level at max grade.
    /// </summary>
    protected GameObject    m_objExpBlue;
    protected GameObject    m_objExpGreen;
    protected GameObject    m_objExpRed;
    /// <summary>
    /// "Sprite Icon" under Green; it is the same node whose Animation is cached in m_animArrowIcon.
    /// </summary>
    protected Transform    m_objExpArrow;

    protected UISprite      m_sprGrade;
    /// <summary>
    /// Four corner sprites, found by Init as Sprite_Bg_Border1 to 4 and all tinted with one colour.
    /// </summary>
    protected UISprite[] m_sprFrameCorner = new UISprite[4];
    
    protected UISprite      m_sprSkill;
    protected UISprite      m_sprSkillBg;

    /// <summary>
    /// Light and level-6 pattern sprites are touched only when non-null; they show for grade index
    /// 2 and up, or 5 and up.
    /// </summary>
    protected UISprite      m_sprLight01;
    protected UISprite      m_sprLight02;
    protected UISprite      m_sprPatternLv6;

	/// <summary>
	/// "InfoOver" back face, shown for an empty slot; SetCardBack keeps it and the exp gauge
	/// mutually exclusive.
	/// </summary>
	protected GameObject	m_objCardBack;

    /// <summary>
    /// Panel on InfoFrame whose depth SetCard sets from its depth argument.
    /// </summary>
    protected UIPanel       m_rootPanel;

    /// <summary>
    /// Card shown by this frame; null means an empty slot.
    /// </summary>
    [NonSerialized] public MBInfoCard              m_infoCard;

    /// <summary>
    /// Shared stop flag for the exp coroutines; true means no progress animation should keep
    /// looping.
    /// </summary>
    [NonSerialized] public bool m_bExpProgressBarActionStop = true;

    /// <summary>
    /// Base colour that UpdateGreenBlank brightens; set by PlayProgressBarBlank.
    /// </summary>
    protected Color         m_colProgress;

    protected string        m_strUpdateFuncName;
    //UI end

    protected Transform     m_root;

    /// <summary>
    /// "Idx" label on the back face, looked up lazily by SetSlotIdx; SetCard hides it only if it
    /// was already found.
    /// </summary>
    protected UILabel       m_idxLabel;

	/// <summary>
	/// "ExpGauge" root; its Animator plays the "ExpGauge_ani" clip whose length sets the exp
	/// animation period.
	/// </summary>
	protected Transform     m_expGaugeRoot;
	protected Animator      m_expAddAnim;
    /// <summary>
    /// Buff marker; its child holds the shine effect renderer.
    /// </summary>
    protected GameObject    m_objBuff;
    /// <summary>
    /// Action invoked with this GameObject by the button delegate installed in SetClick.
    /// </summary>
    Action<GameObject> m_click;

    /// <summary>
    /// Multiplier tag ("Multy_Tag") with the number label and the "x" label; Init hides it.
    /// </summary>
    protected GameObject	m_objMultyTag;
    protected UILabel		m_lbMultyTagText;
    protected UILabel		m_lbMultyTagX;

    /// <summary>
    /// Whether the buff marker is shown; set by SetCard and Set100Buff.
    /// </summary>
    bool m_isBuff = false;

    #region import UI

    /// <summary>
    /// Fetched lazily by SetButtonAndDrag, which needs all three on this GameObject.
    /// </summary>
    BoxCollider m_collider = null;
    UIButton m_button = null;
    UIDragScrollView m_dragScroll = null;
    /// <summary>
    /// Animator on this object; Init assigns the same component to m_animCardMix.
    /// </summary>
    Animator m_animator = null;
    /// <summary>
    /// Shine effect renderer under the buff sprite; ShineEffOrder sets its sorting order.
    /// </summary>
    MeshRenderer m_iconShineEff = null;

    protected Transform Root { get { return m_root; } }

    /// <summary>
    /// Throws if read before Init has found "ExpGauge".
    /// </summary>
    public GameObject ExpGaugeGo { get { return m_expGaugeRoot.gameObject; } }

    #region Card Color Info.
    /// <summary>
    /// CardColor on the same GameObject; every grade-colour lookup goes through it, so it must be
    /// present before any SetFrameImage or SetGrayScale call.
    /// </summary>
    protected CardColor m_cardColor = null;
    #endregion Card Color Info.

    #region card UpdateAble
    /// <summary>
    /// True when the gauge is full and the card can be upgraded; the animation loop plays the arrow
    /// and gauge clips only while it is set.
    /// </summary>
    protected bool m_bUpdateAble = false;
    #endregion card Update

    /// <summary>
    /// Arrow icon animation under Green; Init stops it so it does not play until the gauge turns
    /// green.
    /// </summary>
    protected Animation m_animArrowIcon;

    /// <summary>
    /// Same Animator component as m_animator, so CardAnimator and the mix animation enable and
    /// disable one component.
    /// </summary>
    protected Animator m_animCardMix;
    /// <summary>
    /// Optional "ExpAdd" label showing "+N" during the exp animation.
    /// </summary>
    protected UILabel m_lbCardMixTotalAdd;
    #endregion import UI

    /// <summary>
    /// Optional "Use" tag; Init hides it and SetNewAndUseTag shows it.
    /// </summary>
    protected GameObject m_goUse = null;
    protected UISprite m_sprBorder = null;
    protected UISprite m_sprFlagBG = null;

    /// <summary>
    /// Read by SetMultyTag to pick the outline colour.
    /// </summary>
    protected bool m_isGrayScal = false;
    public  bool    isGrayScal { get { return m_isGrayScal; } }

    /// <summary>
    /// Back-face label; Init gives it the empty-slot text.
    /// </summary>
    protected UILabel m_lbEmptySlot = null;

    /// <summary>
    /// UIPlaySound on this object; AddClickSound enables it after a click.
    /// </summary>
    protected UIPlaySound m_clickSound = null;

    /// <summary>
    /// Special-grade mark in its normal and gray variants; used only for cards whose image type is
    /// colorNotUse.
    /// </summary>
    protected GameObject m_objSpecialMark = null;
    protected UISprite m_imgSpecialMarkCircle = null;
    protected GameObject m_objSpecialMark_off = null;

    /// <summary>
    /// Optional "CardMix" overlay under the frame root, shown by SetCard when bMix is true.
    /// </summary>
    protected GameObject m_objMixDeactiveCard = null;

    /// <summary>
    /// 별 옆에 별 그레이드 표시 스트링 - 활성화 용
    /// </summary>
    protected GameObject m_objGradeSpecial = null;
    /// <summary>
    /// Special-grade label and container for the normal and gray marks; each one is optional and
    /// null-checked.
    /// </summary>
    protected UILabel m_labelGradeSpecial = null;
    protected GameObject m_objGradeSpecial_off = null;
    protected UILabel m_labelGradeSpecial_off = null;

    /// <value>The shine eff order.</value>
    public int ShineEffOrder
    {
        set
        {
            // The setter does nothing when Init found no shine renderer.
            if ( m_iconShineEff == null ) return;

            m_iconShineEff.sortingOrder = value;
        }
    }

    /// <value><c>true</c> if card animator.</value>
	public bool CardAnimator
    {
        set
        {
            // Turns the shared Animator on or off; it is the same component as m_animCardMix.
            if ( m_animator != null )
                m_animator.enabled = value;
        }
    }

    public bool IsBuff { get { return m_isBuff; } }
    #endregion
    /// <summary>
    /// Init runs only if m_root is not yet cached; SetCard does the same check, so SetCard works
    /// even before Awake has run.
    /// </summary>
    void Awake()
    {
        if ( m_root == null ) Init();
    }

    /// <summary>
    /// Caches every widget by path. Required paths chain Find(...).GetComponent directly, so a
    /// missing node throws. Optional nodes are null-checked and left null. The buff marker,
    /// multiplier tag and use tag start hidden, and the arrow animation and mix Animator start
    /// stopped.
    /// </summary>
    protected virtual void Init()
    {
        m_isBuff = false;
        m_btnCard = GetComponent<UIButton>();
        // Later paths are relative to InfoFrame (m_root) or ExpGauge; only InfoOver, ExpGauge, the
        // glow and CardMix are direct children.
        m_root = transform.Find("InfoFrame");
        m_rootPanel = m_root.GetComponent<UIPanel>();
        m_objCardBack = transform.Find("InfoOver").gameObject;
        m_expGaugeRoot = transform.Find("ExpGauge");
        m_expAddAnim = m_expGaugeRoot.GetComponent<Animator>();
        if ( transform.Find("Building_Card_glow") != null )
            m_objCardGlow = transform.Find("Building_Card_glow").gameObject;

        m_sprFrame = m_root.Find("Card_Grade/Bg/Sprite Frame").GetComponent<UISprite>();
        m_sprFramePatten = m_root.Find("Card_Grade/Bg/Sprite Pattern").GetComponent<UISprite>();
        m_sprNation = m_root.Find("Card_Common/Name/Sprite Nation").GetComponent<UISprite>();
        m_sprNew = m_root.Find("Card_Common/Sprite New").gameObject;

        m_texBuilding = m_root.Find("Card_Common/Picture/Building Img").GetComponent<UITexture>();
        m_sprBorder = m_root.Find("Card_Common/Picture/Sprite_Border").GetComponent<UISprite>();
        m_sprFlagBG = m_root.Find("Card_Common/Name/frame").GetComponent<UISprite>();
        // Path suffixes run 1..4 while the array index runs 0..3.
        for (int i = 0; i < 4; i++)
        {
            m_sprFrameCorner[i] = m_root.Find(string.Format("Card_Grade/Picture_Bg/Sprite_Bg_Border{0}", i + 1)).GetComponent<UISprite>();
        }

        m_lbLevel = m_root.Find("Card_Common/Level/Level Text").GetComponent<UILabel>();
        m_lbName = m_root.Find("Card_Common/Name/Name Text").GetComponent<UILabel>();
        m_lbPrice = m_root.Find("Card_Common/Price/Price Text").GetComponent<UILabel>();
		m_lbGrade = m_root.Find("Card_Common/Grade").GetComponent<UILabel>();
        m_lbShadowGrade = m_root.Find("Card_Common/Grade/Grade Text").GetComponent<UILabel>();

		m_sprGrade = m_root.Find ("Card_Grade/Sprite Medal").GetComponent<UISprite> ();
		m_priceBG = m_root.Find ("Card_Grade/Price/Sprite_Bg2").GetComponent<UISprite> ();

        if ( m_expGaugeRoot.Find("Sprite Gauge Bg") != null )
            m_objExpBg = m_expGaugeRoot.Find("Sprite Gauge Bg").gameObject;
        m_objExpBlue = m_expGaugeRoot.Find("Blue").gameObject;
        m_objExpGreen = m_expGaugeRoot.Find("Green").gameObject;
        m_objExpRed = m_expGaugeRoot.Find("Red").gameObject;
        m_objExpArrow = m_objExpGreen.transform.Find("Sprite Icon");
        m_none = m_expGaugeRoot.Find("None").GetComponent<UILabel>();
        m_lbGauge = m_expGaugeRoot.Find("Blue/Lavel Gauge Value").GetComponent<UILabel>();
        m_lbGreenGauge = m_expGaugeRoot.Find("Green/Lavel Gauge Value").GetComponent<UILabel>();
        m_lbRedGauge = m_expGaugeRoot.Find("Red/Lavel Gauge Value").GetComponent<UILabel>();
        m_progressExp = m_expGaugeRoot.Find("Blue/Progress Blue").GetComponent<UISlider>();
        m_progressGreenExp = m_expGaugeRoot.Find("Green/Progress Green").GetComponent<UISlider>();
        m_progressRedExp = m_expGaugeRoot.Find("Red/Progress Red").GetComponent<UISlider>();

        m_objBuff = m_root.Find("Card_Common/Sprite Buff").gameObject;
        m_objBuff.gameObject.SetActive(false);
        m_objMultyTag = m_root.Find("Card_Common/Multy_Tag").gameObject;
        m_lbMultyTagText = m_objMultyTag.transform.Find("Label1").GetComponent<UILabel>();
        m_lbMultyTagX = m_objMultyTag.transform.Find("Label2").GetComponent<UILabel>();
        m_objMultyTag.SetActive(false);
        m_animator = transform.GetComponent<Animator>();
	
        // The shine renderer lives under the buff sprite, so it shows and hides with the buff
        // marker.
        m_iconShineEff = m_root.Find("Card_Common/Sprite Buff/Sprite Buff_FX").GetComponent<MeshRenderer>();

        m_cardColor = gameObject.GetComponent<CardColor>();

        m_animArrowIcon = m_expGaugeRoot.Find("Green/Sprite Icon").GetComponent<Animation>();
        if ( m_animArrowIcon != null )
            m_animArrowIcon.Stop();

        // The mix Animator starts disabled; co_DoExpProgressBarAnim enables it and
        // StopExpAddAnimation disables it again.
        m_animCardMix = transform.GetComponent<Animator>();
        if ( m_animCardMix != null )
            m_animCardMix.enabled = false;

        Transform temp = m_expGaugeRoot.Find("ExpAdd");
        if (temp != null)
        {
            m_lbCardMixTotalAdd = m_expGaugeRoot.Find("ExpAdd").GetComponent<UILabel>();
        }

        Transform useTemp = m_root.Find("Card_Common/Use");
        if (null != useTemp)
        {
            m_goUse = m_root.Find("Card_Common/Use").gameObject;
            m_goUse.SetActive(false);
        }

        // Gives the back face the empty-slot text.
        m_lbEmptySlot = m_objCardBack.transform.Find("Label").GetComponent<UILabel>();
        if (null != m_lbEmptySlot)
        {
            m_lbEmptySlot.text = MBText.landmark_deck_text4;
        }

        m_clickSound = gameObject.GetComponent<UIPlaySound>();

        // The special-grade nodes below are optional; each field stays null when its path is
        // absent, and every user checks for that.
        Transform specialTemp = m_root.Find("Card_Common/Grade_Special");
        if (specialTemp != null)
        {
            m_objSpecialMark = specialTemp.gameObject;
        }

        Transform specialCircleTemp = m_root.Find("Card_Common/Grade_Special/decoration/circle");
        if (specialCircleTemp != null)
        {
            m_imgSpecialMarkCircle = specialCircleTemp.GetComponent<UISprite>();
        }

        Transform specialTempOff = m_root.Find("Card_Common/Grade_Special_gray");
        if (specialTempOff != null)
        {
            m_objSpecialMark_off = specialTempOff.gameObject;
        }

        Transform gradeSpecialTemp = m_root.Find("Card_Common/Grade_Special/Grade/Label");
        if (gradeSpecialTemp != null)
        {
            m_labelGradeSpecial = gradeSpecialTemp.GetComponent<UILabel>();
        }

        Transform gradeSpecialTemp2 = m_root.Find("Card_Common/Grade_Special/Grade");
        if (gradeSpecialTemp2 != null)
        {
            m_objGradeSpecial = gradeSpecialTemp2.gameObject;
        }

        Transform gradeSpecialTempOff = m_root.Find("Card_Common/Grade_Special_gray/Grade/Label");
        if (gradeSpecialTempOff != null)
        {
            m_labelGradeSpecial_off = gradeSpecialTempOff.GetComponent<UILabel>();
        }

        Transform gradeSpecialTempOff2 = m_root.Find("Card_Common/Grade_Special_gray/Grade");
        if (gradeSpecialTempOff2 != null)
        {
            m_objGradeSpecial_off = gradeSpecialTempOff2.gameObject;
        }


        // Looked up on this transform, not under InfoFrame.
        Transform mixDeactiveTemp = transform.Find("CardMix");
        if (mixDeactiveTemp != null)
        {
            m_objMixDeactiveCard = mixDeactiveTemp.gameObject;
        }
    }

    /// <summary>
    /// Uses the first ParticleSystem under the green gauge. It sets that system's sorting order and
    /// a random start size between min and max; the defaults 1 and 1 give a fixed size.
    /// </summary>
    public void SetGreenGaugeParticle( int order , float min = 1f , float max = 1f )
    {
        ParticleSystem particle = m_objExpGreen.GetComponentInChildren<ParticleSystem>();
        if ( particle != null )
        {
            particle.GetComponent<Renderer>().sortingOrder = order;
            ParticleSystem.MainModule Main = particle.main;
            Main.startSize = new ParticleSystem.MinMaxCurve(min, max);
        }
    }

    /// <summary>
    /// Scales InfoFrame only; the exp gauge and back face keep their scale.
    /// </summary>
    public void SetScale( float scale )
    {
        m_root.transform.localScale = new Vector3( scale, scale, scale );
    }

    /// <summary>
    /// Plays the level-up sound after 0.3 s and spawns the "LVUPComplete" prefab under this object.
    /// It raises each child panel's depth by addDepth and sets its sorting order (for example,
    /// depth 5 with addDepth 10 becomes 15). It returns the instance to the caller.
    /// </summary>
    public GameObject LevelUpEffect( int addDepth = 0, int sortOrder = 0 )
	{
        MBSoundManager.Instance().PlayOneShotDelay("landmark_levelup", 0.3f);
		GameObject levelUpCompleteEffect = MBUtil.LoadPrefabInitTransform(MBResConst.UI_COMMON_PATH + "LVUPComplete", gameObject);

        UIPanel[] panels = levelUpCompleteEffect.GetComponentsInChildren<UIPanel>();
        for (int i = 0; i < panels.Length; ++i)
        {
            panels[i].depth = panels[i].depth + addDepth;
            panels[i].sortingOrder = sortOrder;
        }

        return levelUpCompleteEffect;
    }

    /// <summary>
    /// Same as LevelUpEffect, but spawns "GDUPComplete"; it uses the same sound key.
    /// </summary>
    public GameObject GradeUpEffect( int addDepth = 0, int sortOrder = 0  )
    {
        MBSoundManager.Instance().PlayOneShotDelay("landmark_levelup", 0.3f);
        GameObject gradeUpCompleteEffect = MBUtil.LoadPrefabInitTransform(MBResConst.UI_COMMON_PATH + "GDUPComplete", gameObject);
        UIPanel[] panels = gradeUpCompleteEffect.GetComponentsInChildren<UIPanel>();
        for (int i = 0; i < panels.Length; ++i)
        {
            panels[i].depth = panels[i].depth + addDepth;
            panels[i].sortingOrder = sortOrder;
        }

        return gradeUpCompleteEffect;
    }

    /// <summary>
    /// Applies the grade styling like SetFrameImage(grade) and also switches the special-grade mark
    /// on or off by imgType. The special label and circle use m_infoCard.grade, not the grade
    /// argument, so m_infoCard must be set first.
    /// </summary>
    public void SetFrameImageNew(MB_CARD_GRADE grade, FM_IMG_TYPE imgType)
    {
        //card_frame_1
        //card_grade_1
        m_sprFrame.spriteName = m_cardColor.GetMainFrameNameByGrade(grade);
        Color col = m_cardColor.GetPattenColor(grade);
        m_sprFramePatten.color = col;

        Color32 col32 = m_cardColor.GetFrameCornerColorByGrade(grade);
        for (int i = 0; i < 4; ++i)
        {
            m_sprFrameCorner[i].color = col32;
        }

        Color32 priceBGCol = m_cardColor.GetPriceBGColorByGrade(grade);
        m_priceBG.color = priceBGCol;

        m_sprGrade.spriteName = m_cardColor.GetMedalNameByGrade(grade);
        // Numeric grade is the enum index plus one; for example, index 2 shows "3".
        int iGrade = (int)grade + 1;
        m_lbGrade.text = iGrade.ToString();
        m_lbShadowGrade.text = iGrade.ToString();

        Color gradeShadowColor = m_cardColor.GetGradeShadowColorByGrade(grade);
        m_lbGrade.effectColor = gradeShadowColor;
        m_lbShadowGrade.effectColor = gradeShadowColor;

        if (m_sprLight01 != null)
        {
            // Grade index 2 and up shows the first light; index 5 and up shows the second light
            // and the level-6 pattern.
            m_sprLight01.gameObject.SetActive((int)grade >= 2);
        }

        if (m_sprLight02 != null)
        {
            m_sprLight02.gameObject.SetActive((int)grade >= 5);
        }

        if (m_sprPatternLv6 != null)
        {
            m_sprPatternLv6.gameObject.SetActive((int)grade >= 5);
        }

        // The NULL grade also blanks the level text.
        if (grade == MB_CARD_GRADE.NULL)
        {
            m_lbLevel.text = string.Empty;
        }

        // colorNotUse cards replace the medal and numeric grade with the special mark and grade
        // label.
        if (imgType == FM_IMG_TYPE.colorNotUse)
        {
            if (m_objSpecialMark != null)
            {
                m_objSpecialMark.SetActive(true);
            }

            if (m_objSpecialMark_off != null)
            {
                m_objSpecialMark_off.SetActive(false);
            }

            if (m_lbGrade != null)
            {
                m_lbGrade.gameObject.SetActive(false);
            }

            if (m_lbShadowGrade != null)
            {
                m_lbShadowGrade.gameObject.SetActive(false);
            }

            if (m_sprGrade != null)
            {
                m_sprGrade.gameObject.SetActive(false);
            }

            if (m_objGradeSpecial != null)
            {
                m_objGradeSpecial.SetActive(true);
            }

            // Taken from the stored card, not from the grade parameter.
            MB_CARD_GRADE useGrade = m_infoCard.grade;

            if (m_labelGradeSpecial != null)
            {
                m_labelGradeSpecial.gameObject.SetActive(true);
                MBUtil.SetTextMultiLabel(m_labelGradeSpecial.gameObject, MBUtilBuilding.GradeToString(useGrade));
            }

            if (m_imgSpecialMarkCircle != null)
            {
                m_imgSpecialMarkCircle.color = MBUtil.GetGradeSpecialCircleColor(useGrade);
            }
        }
        else
        {
            if (m_objSpecialMark != null)
            {
                m_objSpecialMark.SetActive(false );
            }

            if (m_objSpecialMark_off != null)
            {
                m_objSpecialMark_off.SetActive(false);
            }

            if (m_objGradeSpecial != null)
            {
                m_objGradeSpecial.SetActive(false);
            }

            if (m_labelGradeSpecial != null)
            {
                m_labelGradeSpecial.gameObject.SetActive(false);
            }


        }
    }

    /// <summary>
    /// Grade styling from an explicit grade, with the grade shown as the enum index plus one.
    /// </summary>
    public void SetFrameImage(MB_CARD_GRADE grade)
    {
        //card_frame_1
        //card_grade_1
        m_sprFrame.spriteName = m_cardColor.GetMainFrameNameByGrade(grade);
        Color col = m_cardColor.GetPattenColor(grade);
        m_sprFramePatten.color = col;

        Color32 col32 = m_cardColor.GetFrameCornerColorByGrade(grade);
		for( int i=0; i<4; ++i )
		{
			m_sprFrameCorner[i].color = col32;
		}

		Color32 priceBGCol = m_cardColor.GetPriceBGColorByGrade(grade);
		m_priceBG.color = priceBGCol;

        m_sprGrade.spriteName = m_cardColor.GetMedalNameByGrade(grade);
        int iGrade = (int)grade + 1;
        m_lbGrade.text = iGrade.ToString();
        m_lbShadowGrade.text = iGrade.ToString();

        Color gradeShadowColor = m_cardColor.GetGradeShadowColorByGrade( grade );
        m_lbGrade.effectColor = gradeShadowColor;
        m_lbShadowGrade.effectColor = gradeShadowColor;

        if (m_sprLight01 != null)
        {
            m_sprLight01.gameObject.SetActive((int)grade >= 2);
        }

        if (m_sprLight02 != null)
        {
            m_sprLight02.gameObject.SetActive((int)grade >= 5);
        }

        if (m_sprPatternLv6 != null)
        {
            m_sprPatternLv6.gameObject.SetActive((int)grade >= 5);
        }

        if( grade == MB_CARD_GRADE.NULL )
        {
           m_lbLevel.text = string.Empty;
        }
    }

    /// <summary>
    /// Chooses the card's start grade or its current grade, then styles as above. The grade text
    /// comes from MBUtilBuilding.GradeToString instead of a number.
    /// </summary>
    public void SetFrameImage(MBInfoCard cardInfo, bool startGrade = false)
    {
        MB_CARD_GRADE grade = MB_CARD_GRADE.NULL;

        if (startGrade == true)
        {
            grade = cardInfo.GetCard().m_eStartGrade;
        }
        else
        {
            grade = cardInfo.grade;
        }

        //card_frame_1
        //card_grade_1
        m_sprFrame.spriteName = m_cardColor.GetMainFrameNameByGrade(grade);
        Color col = m_cardColor.GetPattenColor(grade);
        m_sprFramePatten.color = col;

        Color32 col32 = m_cardColor.GetFrameCornerColorByGrade(grade);
		for( int i=0; i<4; ++i )
		{
			m_sprFrameCorner[i].color = col32;
		}

		Color32 priceBGCol = m_cardColor.GetPriceBGColorByGrade(grade);
		m_priceBG.color = priceBGCol;

        m_sprGrade.spriteName = m_cardColor.GetMedalNameByGrade(grade);
        m_lbGrade.text = MBUtilBuilding.GradeToString(grade);
        m_lbShadowGrade.text = MBUtilBuilding.GradeToString(grade);

        Color gradeShadowColor = m_cardColor.GetGradeShadowColorByGrade(grade);
        m_lbGrade.effectColor = gradeShadowColor;
        m_lbShadowGrade.effectColor = gradeShadowColor;

        if (m_sprLight01 != null)//초월
        {
            m_sprLight01.gameObject.SetActive((int)grade >= 2);
        }

        if (m_sprLight02 != null)	//초월 L
        {
            m_sprLight02.gameObject.SetActive((int)grade >= 5);
        }

        if (m_sprPatternLv6 != null)
        {
            m_sprPatternLv6.gameObject.SetActive((int)grade >= 5);
        }

        if (grade == MB_CARD_GRADE.NULL)
        {
            m_lbLevel.text = string.Empty;
        }
    }

    /// <summary>
    /// Finds the back-face "Idx" label on first use. A negative index hides it; otherwise it shows
    /// the deck-slot prefix with a 1-based number (index 0 shows prefix + "1").
    /// </summary>
    public void SetSlotIdx(int idxNum)
    {
        if (m_idxLabel == null)
        {
            m_idxLabel = m_objCardBack.transform.Find("Idx").GetComponent<UILabel>();
        }

        if (idxNum < 0)
        {
            m_idxLabel.gameObject.SetActive(false);
            return;
        }
        m_idxLabel.gameObject.SetActive(true);
        m_idxLabel.text = string.Format("{0}{1}", MBText.landmark_deck_text2, idxNum + 1);
    }

    /// <summary>
    /// Only refreshes the price label from the card's base price.
    /// </summary>
    public void SetRouletteCardSet(MBInfoCard infoCard)
    {
        m_lbPrice.text = MBUtil.GetMoneyStringTwoLayer(infoCard.m_basePrice);
    }

    /// <summary>
    /// The delegate reads m_click when the click happens, so a later SetClick(null) silences
    /// clicks. The click sound is enabled only when an action ran.
    /// </summary>
    public void SetClick(Action<GameObject> clickAction)
    {       
        m_click = clickAction;
        UIButton uiButton = gameObject.GetComponent<UIButton>();
        MBNGUIUtil.SetButtonCallback(uiButton,
             delegate
             {
                 if (m_click != null)
                 {
                     m_click(gameObject);
                     AddClickSound();
                 }

             });
    }

    /// <summary>
    /// Main entry that fills the whole tile. A null card shows the back face and hides InfoFrame.
    /// Otherwise it loads the picture, name, special grade, level, price, frame, buff and exp bar,
    /// then applies gray-scale. Gray-scale forces the start grade, so a gray card always shows its
    /// start grade.
    /// </summary>
    public virtual void SetCard(	MBInfoCard infoCard,
                                    int depth = 20,
                                    bool showExp = false,
									eFrameType type = eFrameType.Normal,
                                    bool bGrayScale = false,
                                    int channelMultyple = 1,
                                    bool startGrade = false,
                                    float unfoldCardDelay = 0f,
                                    bool bMix = false)
    {
        // Lets SetCard be called on a frame whose Awake has not run yet.
        if (m_root == null) Init();

        m_infoCard = infoCard;

        // Gray cards display their start grade everywhere below.
        if ( bGrayScale == true )
        {
            startGrade = true;
        }

        if (m_infoCard == null)
        {
            SetCardBack( true );
            m_root.gameObject.SetActive(false);
            return;
        }

        if (m_rootPanel != null)
        {
            m_rootPanel.depth = depth;
        }

        // Clears any rotation left from an earlier flip or animation.
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        m_type = type;
        // The buff marker shows if the id is already in the user's buff list, or if the server
        // marked the card new and it is not gray.
        m_isBuff = MBUserInfo.Instance.CheckBuffList(m_infoCard.m_nId) || (m_infoCard.isNewTagForServer && !bGrayScale);
        m_root.gameObject.SetActive(true);
        SetCardBack( false );

        // Image variant 0 is used when no chess piece is current; otherwise the variant comes from
        // the current piece's order.
        int playerIndex = 0;
        if ( MBGamePlayManager.Instance().GetCurrentChessMan() != null )
        {
            playerIndex = MBUtil.GetBuildingImageNumFromChessman( 
				MBChessManManager.Instance().GetChessManByOrder(
					MBGamePlayManager.Instance().GetCurrentChessMan().e_Order )
			);
        }
        
        // Card type 0 loads from the building sprite path; other types load from the player sprite
        // path formatted with playerIndex.
        if (m_infoCard.GetCard().GetCardType() == 0) // building
        {
            MBUtil.LoadCardImgTextureBundleOrPath( m_texBuilding, m_infoCard.GetCard().GetCardImgType(playerIndex), MBResConst.sprites_building);
        }
        else // player
        {
            MBUtil.LoadCardImgTextureBundleOrPath( m_texBuilding, m_infoCard.GetCard().GetCardImgType(playerIndex), string.Format(  MBResConst.sprites_player,playerIndex));
        }

        // The nation sprite changes only when its atlas texture and the card's nation object are
        // both present.
        if( m_sprNation != null && m_sprNation.mainTexture != null && m_infoCard.GetCard().m_objNation != null )
		    m_sprNation.spriteName = m_infoCard.GetCard().m_objNation.GetSpriteName();

        m_lbName.text = m_infoCard.GetCard().StrName;
        // Gray names use alpha 80 of 255, normal names use 180.
        m_lbName.color = bGrayScale ? new Color32(0, 0, 0, 80) : new Color32(0, 0, 0, 180);

        if (m_objSpecialMark != null && m_objSpecialMark_off != null && m_infoCard.GetCard() != null)
        {
            // For colorNotUse cards the medal and numeric grade are hidden. The normal or gray
            // special mark shows instead, with its grade label.
            if (m_infoCard.GetCard().m_imgType == FM_IMG_TYPE.colorNotUse)
            {
                m_objSpecialMark.SetActive(!bGrayScale);
                m_objSpecialMark_off.SetActive(bGrayScale);

                if (m_lbGrade != null)
                {
                    m_lbGrade.gameObject.SetActive(false);
                }

                if (m_lbShadowGrade != null)
                {
                    m_lbShadowGrade.gameObject.SetActive(false);
                }

                if (m_sprGrade != null)
                {
                    m_sprGrade.gameObject.SetActive(false);
                }

                if (bGrayScale == false)
                {
                    if (m_objGradeSpecial != null)
                    {
                        m_objGradeSpecial.SetActive(true);
                    }

                    MB_CARD_GRADE useGrade = MB_CARD_GRADE.NULL;

                    if (startGrade == true)
                    {
                        useGrade = m_infoCard.GetCard().m_eStartGrade;
                    }
                    else
                    {
                        useGrade = m_infoCard.grade;
                    }

                    if (m_labelGradeSpecial != null)
                    {
                        m_labelGradeSpecial.gameObject.SetActive(true);
                        MBUtil.SetTextMultiLabel(m_labelGradeSpecial.gameObject, MBUtilBuilding.GradeToString(useGrade));
                    }

                    if (m_imgSpecialMarkCircle != null)
                    {
                        m_imgSpecialMarkCircle.color = MBUtil.GetGradeSpecialCircleColor(useGrade);
                    }
                }
                else
                {
                    MB_CARD_GRADE useGrade = MB_CARD_GRADE.NULL;

                    if (startGrade == true)
                    {
                        useGrade = m_infoCard.GetCard().m_eStartGrade;
                    }
                    else
                    {
                        useGrade = m_infoCard.grade;
                    }

                    if (m_objGradeSpecial_off != null)
                    {
                        m_objGradeSpecial_off.SetActive(true);
                    }

                    if (m_labelGradeSpecial_off != null)
                    {
                        m_labelGradeSpecial_off.gameObject.SetActive(true);
                        MBUtil.SetTextMultiLabel(m_labelGradeSpecial_off.gameObject, MBUtilBuilding.GradeToString(useGrade));
                    }
                }
            }
            else
            {
                if (m_lbGrade != null)
                {
                    m_lbGrade.gameObject.SetActive(true);
                }

                if (m_lbShadowGrade != null)
                {
                    m_lbShadowGrade.gameObject.SetActive(true);
                }

                if (m_sprGrade != null)
                {
                    m_sprGrade.gameObject.SetActive(true);
                }

                if (m_objGradeSpecial != null)
                {
                    m_objGradeSpecial.SetActive(false);
                }

                if (m_labelGradeSpecial != null)
                {
                    m_labelGradeSpecial.gameObject.SetActive(false);
                }

                if (m_objSpecialMark != null)
                {
                    m_objSpecialMark.SetActive( false );
                }

                if (m_objSpecialMark_off != null)
                {
                    m_objSpecialMark_off.SetActive( false );
                }

                if (m_objGradeSpecial_off != null)
                {
                    m_objGradeSpecial_off.SetActive(false);
                }

                if (m_labelGradeSpecial_off != null)
                {
                    m_labelGradeSpecial_off.gameObject.SetActive(false);
                }
            }
        }
        // m_nLevel is 0-based; for example, 0 shows "LV.1".
        m_lbLevel.text = string.Format("LV.{0}", m_infoCard.m_nLevel + 1);
        m_lbPrice.text = MBUtil.GetMoneyStringTwoLayer(infoCard.m_basePrice);		
        m_sprNew.SetActive(m_infoCard.isNewTag);
        // Runs before SetGrayScale, so the gray frame and medal set there override these grade
        // colours.
        SetFrameImage(m_infoCard, startGrade);
        // When the buff flag is true this also adds the card id to the user's buff list, so a
        // server-new card becomes a listed buff here.
        Set100Buff(m_isBuff);
        SetExpBar(m_infoCard.m_nExp);

		// SetCardBack(false) above has just made the back face inactive, so this reduces to
		// showExp.
		m_expGaugeRoot.gameObject.SetActive( showExp || m_objCardBack.activeSelf );
     
        if (m_idxLabel != null)
        {
            m_idxLabel.gameObject.SetActive(false);
        }

        // Gray-scale also turns the buff marker off and, for gray cards, shows the "None" label in
        // place of all three gauges.
        SetGrayScale(bGrayScale, startGrade);
        if (bGrayScale == true)
        {
            m_expGaugeRoot.gameObject.SetActive(true);

            if (m_objExpBlue != null)
            {
                m_objExpBlue.SetActive(false);
            }

            if (m_objExpGreen != null)
            {
                m_objExpGreen.SetActive(false);
            }

            if (m_objExpRed != null)
            {
                m_objExpRed.SetActive(false);
            }

            m_none.gameObject.SetActive(true);
        }


        SetNewTag( false );


        if (m_objMixDeactiveCard != null)
        {
            // The mix overlay is hidden by default and shown only for bMix.
            m_objMixDeactiveCard.SetActive(false);

            if (bMix == true)
            {
                m_objMixDeactiveCard.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Caches the collider, button and drag view on first call and enables or disables all three
    /// together. The default zero vector keeps the current collider size; only a non-zero x
    /// replaces it.
    /// </summary>
    public void SetButtonAndDrag(bool active, Vector3 boxColliderSize = new Vector3())
    {
        if ( m_collider == null )
            m_collider = transform.GetComponent<BoxCollider>();
        
        if ( m_button == null )
            m_button = transform.GetComponent<UIButton>();

        if ( m_dragScroll == null )
            m_dragScroll = transform.GetComponent<UIDragScrollView>();

        m_collider.enabled = active;
        if ( boxColliderSize.x != 0 )
            m_collider.size = boxColliderSize;

        m_button.enabled = active;
        m_dragScroll.enabled = active;
    }

	/// <summary>
	/// Fills the card through SetCard, then hides the new marker and shows the buff from the card's
	/// own buff tag, which can also add the id to the buff list.
	/// </summary>
	public virtual void SetCardOtherPlayer( MBInfoCard infoCard, int depth = 20, bool showExp = false, eFrameType type = eFrameType.Normal )
    {
        SetCard( infoCard, depth,showExp,type );

        m_sprNew.SetActive(false);

        // level default 0 and null
        Set100Buff( infoCard.isBuffTag );
    }

    /// <summary>
    /// Only toggles the marker; unlike Set100Buff it leaves m_isBuff and the buff list unchanged.
    /// </summary>
    public void SetCardBuff( bool bVisible )
    {
        if( m_objBuff != null )
            m_objBuff.SetActive( bVisible );
    }

    /// <summary>
    /// Sets the flag and marker. Turning it on also records the card id in the user's buff list
    /// once, and turning it off does not remove the id. m_infoCard is read only when onoff is true.
    /// </summary>
    public void Set100Buff(bool onoff)
    {
        m_isBuff = onoff;
        if (m_objBuff != null)
        {
            m_objBuff.SetActive(onoff);
        }

        if (onoff && !MBUserInfo.Instance.CheckBuffList(m_infoCard.m_nId))
        {
            MBUserInfo.Instance.m_BuffList.Add(m_infoCard.m_nId);
        }
    }

    public void SetPrice(double price)
    {
		m_lbPrice.text = MBUtil.GetMoneyStringTwoLayer(price);
    }

    /// <summary>
    /// The back face and the exp gauge are always set to opposite states.
    /// </summary>
    protected void SetCardBack(bool enable)
    {
        m_objCardBack.SetActive(enable);
        m_expGaugeRoot.gameObject.SetActive(!enable);
    }

    /// <summary>
    /// Clears the flag on the card data itself as well as the marker; it does nothing for an empty
    /// slot.
    /// </summary>
    public void RemoveNewTag()
    {
		if( m_infoCard == null)
		{
			return;
		}

        m_infoCard.isNewTag = false;
		m_sprNew.SetActive(false);
    }

    private void SetNewTag( bool isVisible )
    {
        m_sprNew.SetActive(isVisible);
    }

    public void RemoveLevel()
    {
        if (m_lbLevel != null)
        {
            m_lbLevel.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Shows the tag only when bVisible is true and nMulty is at least 2; for example, (1, true)
	/// stays hidden and (3, true) shows "3". The outline uses the gray-scale colour or the dark
	/// colour.
	/// </summary>
	public void SetMultyTag(int nMulty, bool bVisible)
	{
		if (m_objMultyTag != null)
		{
			m_objMultyTag.SetActive(bVisible);
			m_lbMultyTagText.text = nMulty.ToString();

			if (nMulty < 2)
			{
				m_objMultyTag.SetActive(false);
			}
		}

		m_lbMultyTagText.effectColor = m_isGrayScal ? new Color32(151, 161, 166, 255) : new Color32(38, 21, 0, 255);
		m_lbMultyTagX.effectColor = m_isGrayScal ? new Color32(151, 161, 166, 255) : new Color32(38, 21, 0, 255);
	}

    /// <summary>
    /// Always shows the tag, whatever the value, and applies the same outline choice as the
    /// overload above.
    /// </summary>
    public void SetMultyTag( int nMulty )
    {
        if( m_objMultyTag != null )
        {
            m_objMultyTag.SetActive(true);
            m_lbMultyTagText.text = nMulty.ToString();
            
            m_lbMultyTagText.effectColor = m_isGrayScal ? new Color32(151, 161, 166, 255) : new Color32(38, 21, 0, 255);
            m_lbMultyTagX.effectColor = m_isGrayScal ? new Color32(151, 161, 166, 255) : new Color32(38, 21, 0, 255);
        }
    }

    /// <summary>
    /// Progress is measured inside the current level: exp = total minus current-level start, span =
    /// next-level start minus current-level start. For example, start 100, next 300, total 250
    /// gives 150/200, value 0.75, blue gauge. At max level and max grade the gauge is red "MAX". If
    /// total reaches the card's overall max exp it is green "FULL" and upgradable.
    /// </summary>
    public void SetExpBar(float totalExp)
    {
        float exp = totalExp - m_infoCard.GetExpCurentLv();
        float expToNext = m_infoCard.GetExpToNextLv() - m_infoCard.GetExpCurentLv();

        float value = 0;
        string valueStr = string.Empty;
        MBDataExp expData = MBCard.GetExpData(m_infoCard.GetCard().m_nExpType, m_infoCard.GetCard().m_eStartGrade);
        float expRate = 1.0f;

        // A span of zero or less means the level table has no next entry. The span is then taken
        // from the first exp entry of the next grade's table.
        if (expToNext <= 0)
        {
             int nextGrade = (int)m_infoCard.grade + 1;
             MBDataExp nextExpData = MBCard.GetExpData(m_infoCard.GetCard().m_nExpType, (MB_CARD_GRADE)nextGrade);
            expToNext = nextExpData.GetExp(0) - m_infoCard.GetExpCurentLv();
        }

        MBDataExp expMaxData = m_infoCard.GetCard().GetExpMaxData();
        // The max exp is the entry at m_nLvMax - 1; for example, a level cap of 30 reads index 29.
        int maxExp = expMaxData.m_listExp[m_infoCard.GetCard().m_nLvMax - 1];

        if (m_infoCard.IsLevelMax() && m_infoCard.GetCard().m_eMaxGrade == m_infoCard.grade)
        {
            if (m_objExpBlue != null)
            {
                m_objExpBlue.SetActive(false);
            }

            if (m_objExpGreen != null)
            {
                m_objExpGreen.SetActive(false);
            }

            if (m_objExpRed != null)
            {
                m_objExpRed.SetActive(true);
            }

            value = 1.0f;
            valueStr = "MAX";
            m_bUpdateAble = false;
        }
            // 강화가 가능함.
        else if (maxExp <= totalExp)
        {
            if (m_objExpBlue != null)
            {
                m_objExpBlue.SetActive(false);
            }

            if (m_objExpGreen != null)
            {
                m_objExpGreen.SetActive(true);
            }

            if (m_objExpRed != null)
            {
                m_objExpRed.SetActive(false);
            }

			if (m_objExpArrow != null)
			{
				Animation temp = m_objExpArrow.GetComponent<Animation>();
				if (temp != null)
				{
					temp.enabled = true;
					temp.Play();
				}
			}

            value = 1.0f;
            valueStr = "FULL";
			// "FULL" is centred on the green gauge.
			m_lbGreenGauge.pivot = UIWidget.Pivot.Center;
			m_lbGreenGauge.transform.localPosition = Vector3.zero;

            m_bUpdateAble = true;
        }
        else
        {
            // expRate is 1, so these divisions leave the values unchanged. The ratio is clamped to
            // 0..1.
            float expText = exp / expRate;
            float expToNextText = expToNext / expRate;
            value = Mathf.Max(0, Mathf.Min(1f, expText / expToNextText));

            // Enough exp for the next step turns the gauge green with the arrow playing, even
            // below the overall max.
            if (exp >= expToNext)
            {
                if (m_objExpBlue != null)
                {
                    m_objExpBlue.SetActive(false);
                }

                if (m_objExpGreen != null)
                {
                    m_objExpGreen.SetActive(true);
                }

                if (m_objExpRed != null)
                {
                    m_objExpRed.SetActive(false);
                }

				if (m_objExpArrow != null)
				{
					Animation temp = m_objExpArrow.GetComponent<Animation>();
					if (temp != null)
					{
						temp.enabled = true;
						temp.Play();
					}
				}

                m_lbGreenGauge.pivot = UIWidget.Pivot.Left;
            }
            else
            {
                if (m_objExpBlue != null)
                {
                    m_objExpBlue.SetActive(true);
                }

                if (m_objExpGreen != null)
                {
                    m_objExpGreen.SetActive(false);
                }

                if (m_objExpRed != null)
                {
                    m_objExpRed.SetActive(false);
                }
            }

            // Numbers are truncated toward zero; for example, 149.9 shows "149".
            valueStr = string.Format("{0}/{1}", (int)expText, (int)expToNextText);
            // Upgradable here means the in-level exp has reached the span, which matches the green
            // branch above.
            m_bUpdateAble = expText >= expToNextText;
        }

        m_lbGauge.text = valueStr;
        m_lbGreenGauge.text = valueStr;
        m_lbRedGauge.text = valueStr;
        m_progressExp.value = value;
        m_progressGreenExp.value = value;
        m_progressRedExp.value = value;

        // The "None" label is hidden after every update; SetCard shows it again for gray cards
        // after this runs.
        if (m_none != null)
        {
            m_none.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides the whole exp gauge root.
    /// </summary>
    public virtual void ActiveProgress(bool active, bool animation = false)
    {
		m_expGaugeRoot.gameObject.SetActive( active );
    }

    /// <summary>
    /// Stores the base colour for UpdateGreenBlank and the given name, then tints the blue slider
    /// with the colour.
    /// </summary>
    private void PlayProgressBarBlank(Color defaultColor, string UpdateFunc)
    {
        m_colProgress = defaultColor;
        m_strUpdateFuncName = UpdateFunc;

        if (m_progressExp != null)
        {
            MBWidgetUtil.SetColor(m_progressExp.gameObject, defaultColor);
        }
    }

	/// <summary>
	/// Rebuilds the card with the Normal frame type, then forces the buff marker on, which also
	/// records the id in the buff list.
	/// </summary>
	public virtual void UpdateInfoByUpgrade( MBInfoCard infoCard, int depth = 20, bool showExp = false, eFrameType type = eFrameType.Normal)
    {
        SetCard(infoCard, depth, showExp, eFrameType.Normal);

        Set100Buff(true);
    }

	/// <summary>
	/// Same steps as UpdateInfoByUpgrade.
	/// </summary>
	public virtual void UpdateInfoByLevelUp( MBInfoCard infoCard, int depth = 20, bool showExp = false, eFrameType type = eFrameType.Normal)
    {
        SetCard(infoCard, depth, showExp, eFrameType.Normal);

        Set100Buff(true);
    }

    public void BlankOff()
    {
    }

    // UI 임시
    public void UpdateRedBlank( float fValue )
    {
        // Red ramps from (0.7, 0, 0) at fValue 0 to (1, 0.25, 0.25) at fValue 1.
        MBWidgetUtil.SetColor(m_progressRedExp.gameObject, 
            new Color(0.7f + 0.3f * fValue, fValue * 0.25f, fValue * 0.25f, 1.0f));
    }

    public void UpdateBlueBlank( float fValue )
    {
        // Blue ramps from (0, 0, 0.7) at fValue 0 to (0.25, 0.25, 1) at fValue 1.
        MBWidgetUtil.SetColor(m_progressExp.gameObject, 
            new Color(fValue * 0.25f, fValue * 0.25f, 0.7f + 0.3f * fValue, 1.0f));
    }

    public void UpdateGreenBlank(float fValue)
    {
        // Adds 0.25 × fValue to each channel of the colour stored by PlayProgressBarBlank.
        MBWidgetUtil.SetColor(m_progressGreenExp.gameObject, 
            new Color(m_colProgress.r + fValue * 0.25f, m_colProgress.g + fValue * 0.25f, m_colProgress.b + fValue * 0.25f, 1.0f));
    }

    /// <summary>
    /// The new tag takes priority: when bNew is true the use tag is hidden whatever bUse says.
    /// </summary>
    public void SetNewAndUseTag(bool bNew, bool bUse)
    {
        SetNewTag(bNew);
        if(true == bNew)
        {
            SetUseTag(false);
        }
        else
        {
            SetUseTag(bUse);
        }
    }

    private void SetUseTag(bool bActive)
    {
        if(null != m_goUse)
        {
            m_goUse.SetActive(bActive);
        }
    }

	/// <summary>
	/// Cancels every coroutine on this component, hides "+N", rewinds the mix Animator, stops the
	/// arrow and clears both shared flags. The deactivate-then-activate pair at the end re-runs
	/// OnDisable and OnEnable on this object and its children.
	/// </summary>
	public void StopExpAddAnimation ()
	{
		StopAllCoroutines ();

		if( null != m_lbCardMixTotalAdd )
		{
			m_lbCardMixTotalAdd.gameObject.SetActive ( false );
		}

		if( null != m_animCardMix )
		{
			m_animCardMix.enabled = false;
			m_animCardMix.playbackTime = 0f;
		}

		if( null != m_animArrowIcon )
		{
			m_animArrowIcon.Stop();
		}

		m_bUpdateAble = false;
		m_bExpProgressBarActionStop = true;

		if (m_objExpBg != null)
		{
			m_objExpBg.transform.localScale = Vector3.one;
		}

		if (m_objCardGlow != null)
		{
			m_objCardGlow.SetActive(false);
		}

		gameObject.SetActive (false);
		gameObject.SetActive (true);
	}

    /// <summary>
    /// Does nothing unless endExp is greater than startExp. It reads the "ExpGauge_ani" clip length
    /// as the animation period (0 if the Animator or clip is absent) and then starts the label,
    /// loop and value coroutines, which share the stop flag.
    /// </summary>
    public void DoExpProgressBarAction(float startExp, float endExp)
    {
        if( startExp >= endExp ) return;

        m_bExpProgressBarActionStop = false;
        
        float animTime = 0f;

        if (m_expAddAnim != null)
        {
			// The gauge Animator stays disabled until the loop coroutine finds the card
			// upgradable.
			m_expAddAnim.enabled = false;
            AnimationClip[] clips = m_expAddAnim.runtimeAnimatorController.animationClips;
            for (int i = 0; i < clips.Length; ++i)
            {
                if (clips[i].name.CompareTo("ExpGauge_ani") == 0)
                {
                    animTime = clips[i].length;
                    break;
                }
            }
        }
		StartCoroutine (co_CardMixTotalAddExpAction ((int)(endExp - startExp)));
        StartCoroutine(co_DoExpProgressBarAnim(animTime));
        StartCoroutine(co_DoExpProgressBarValue(startExp, endExp, animTime));
    }

	/// <summary>
	/// Shows the gain as "+N" with N truncated; for example, 120.7 to 200 shows "+79". The label is
	/// hidden for a frame and then shown again so it is re-enabled; it is skipped when the label is
	/// missing or N is 0.
	/// </summary>
	IEnumerator co_CardMixTotalAddExpAction( int TotalAddExp )
	{
		if (m_lbCardMixTotalAdd && TotalAddExp > 0 )
		{
			m_lbCardMixTotalAdd.text = "+" + TotalAddExp.ToString();
			m_lbCardMixTotalAdd.gameObject.SetActive (false);
			yield return new WaitForEndOfFrame ();
			m_lbCardMixTotalAdd.gameObject.SetActive (true);
		}
	}

    /// <summary>
    /// Starts the mix clip, then repeats once per animTime while the stop flag is clear. Each pass
    /// restarts the arrow and replays the gauge clip from the start, but only while m_bUpdateAble
    /// is true.
    /// </summary>
    IEnumerator co_DoExpProgressBarAnim(float animTime)
    {
        if (m_animCardMix)
        {
            m_animCardMix.enabled = true;
            m_animCardMix.Play("Building_Grade_ani");
        }

        while (!m_bExpProgressBarActionStop)
        {
            if (m_bUpdateAble && m_animArrowIcon != null && !m_animArrowIcon.isPlaying)
            {
                m_animArrowIcon.Play();
            }

            if (m_expAddAnim != null && m_bUpdateAble)
            {
				m_expAddAnim.enabled = true;
                m_expAddAnim.Play("ExpGauge_ani", 0, 0f);
            }

            yield return new WaitForSeconds(animTime);
        }
    }

    /// <summary>
    /// Spreads the gain over min(10, gain) periods. For example, a gain of 50 with a 0.5 s clip
    /// takes 5 s (10 exp/s), and a gain of 4 takes 2 s. Each frame adds gain × deltaTime /
    /// totalTime, then redraws through SetExpBar, which also updates m_bUpdateAble for the loop
    /// coroutine.
    /// </summary>
    IEnumerator co_DoExpProgressBarValue(float startExp, float endExp, float animTime)
    {
        float fAnimMaxCount = 10f;

        float fTotalAddExp = endExp - startExp;

        if (fTotalAddExp < fAnimMaxCount) fAnimMaxCount = fTotalAddExp;

        float fAnimCount = fAnimMaxCount;
        // A clip length of 0 makes this 0, so the first step becomes infinite and the value clamps
        // straight to endExp.
        float fTotalTime = fAnimCount * animTime;

        float currentExp = startExp;
        float gapExp = 0;

        while (currentExp < endExp)
        {
            gapExp = fTotalAddExp * Time.deltaTime / fTotalTime;
            currentExp += gapExp;

            if (currentExp > endExp)
            {
                currentExp = endExp;
                // Overshooting clamps to endExp and raises the stop flag, so the loop coroutine
                // ends after its current wait.
                m_bExpProgressBarActionStop = true;
            }

            SetExpBar(currentExp);

            yield return null;
        }        
    }

    public enum eFrameType
    {
        Normal,
        Small
    };

    /// <summary>
    /// Picks the start grade or the current grade, as SetCard does. Gray swaps in the fixed "_7"
    /// frame and medal, fixed gray colours, lower alphas and no outlines. Non-gray restores the
    /// grade colours from CardColor. Gray also turns the buff marker off.
    /// </summary>
    public void SetGrayScale( bool bGray , bool startGrade = false )
    {
        MB_CARD_GRADE grade = MB_CARD_GRADE.NULL;

        if ( startGrade == true )
        {
            grade = m_infoCard.GetCard().m_eStartGrade;
        }
        else
        {
            grade = m_infoCard.grade;
        }

        m_isGrayScal = bGray;

        m_sprNation.GrayScale(bGray);
        m_sprNation.alpha = ( bGray ) ? 0.27f : 1.0f;

        m_sprFlagBG.enabled = (bGray) ? false : true;

        // The gray-shader material is created only once; later calls reuse it and only change
        // "_EffectAmount" (1 for gray, 0 for colour).
        if (null == m_texBuilding.material)
        {
            Shader shader = Shader.Find("Unlit/Transparent Colored (Gray)");
            if (null != shader)
            {
                m_texBuilding.material = new Material(shader);
            }
        }

        float grayScale = (bGray) ? 1.0f : 0f;
        m_texBuilding.material.SetFloat("_EffectAmount", grayScale);

        m_texBuilding.alpha = (bGray) ? 0.27f : 1.0f;

        m_sprBorder.alpha = (bGray) ? 0.7f : 1.0f;

        m_sprFrame.spriteName = (bGray) ? "card_frame_7" : m_cardColor.GetMainFrameNameByGrade( grade );
        m_sprFramePatten.color = (bGray) ? Color.white : m_cardColor.GetPattenColor( grade );
        m_sprFramePatten.alpha = (bGray) ? 0f : 0.1f;
        m_priceBG.color = bGray? MBUtil.ColorBy256(184, 195, 200): m_cardColor.GetPriceBGColorByGrade( grade );

        m_sprGrade.spriteName = (bGray) ? "card_grade_7" : m_cardColor.GetMedalNameByGrade( grade );

        for (int i = 0; i < 4; ++i)
        {
			m_sprFrameCorner[i].color = bGray ? MBUtil.ColorBy256( 215, 225, 230 ) : m_cardColor.GetFrameCornerColorByGrade(grade);
        }
		m_lbGrade.alpha = bGray ? 0.5f : 1.0f;
		m_lbGrade.effectStyle = bGray ? UILabel.Effect.None : UILabel.Effect.Outline;

        // Gray hides the shadow grade label instead of dimming it.
        m_lbShadowGrade.enabled = ( bGray ) ? false : true;
		m_lbLevel.alpha = bGray ? 0.6f : 1f;
		m_lbLevel.effectStyle = bGray ? UILabel.Effect.None : UILabel.Effect.Outline;

        m_lbPrice.color = bGray ? MBUtil.ColorBy256(195, 205,210 ) : Color.white;

        if (bGray == true)
        {
            Set100Buff(false);
        }
    }

    /// <summary>
    /// Only enables the UIPlaySound component; it does nothing when the object has none.
    /// </summary>
    public void AddClickSound()
    {
        if (m_clickSound != null)
        {
            m_clickSound.enabled = true;
        }
    }
}

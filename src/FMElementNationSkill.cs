/*
 * Draws a nation skill slot in one of three exclusive child states: skill shown, locked, or open
 * and empty. SetData fills grade, icon, level and flag and keeps the data for GetSkillData. The
 * lock and empty setters leave that stored data unchanged.
 */
using UnityEngine;

public class FMElementNationSkill : MonoBehaviour
{
    public GameObject  m_objSkill;
    public GameObject  m_objLock;
    public GameObject  m_objOpen;

    [Header( "[스킬정보]")]
    public UISprite    m_sprGrade;
    public UISprite    m_sprSkill;
    public UISprite    m_sprBg;
    public UILabel     m_lbLevel;
    public UISprite    m_sprFlag;

    [Header( "[잠김,열림]")]
    public UISprite     m_sprLock;
    public UISprite     m_sprOpen;

    private FMNationSkillServerData m_nationSkillData;


    public string[] m_SpriteNames = 
    {
        "txt_up_B",
        "txt_up_B",
        "txt_up_A",
        "txt_up_A+",
        "txt_up_S",
        "txt_up_S+",
        "txt_up_SS"
    };

    /// <summary>
    /// The background sits at the base depth and the icon, lock and open overlays one above it.
    /// Grade, level and flag sit two above so they draw on top.
    /// </summary>
    public void SetDepth(int depth)
    {
        m_sprGrade.depth  = depth + 2;
        m_sprSkill.depth  = depth + 1;
        m_sprBg.depth     = depth;
        m_lbLevel.depth   = depth + 2;
        m_sprFlag.depth   = depth + 2;

        m_sprLock.depth   = depth + 1;
        m_sprOpen.depth   = depth + 1;
    }

    /// <summary>
    /// size scales uniformly, so 0.8 gives a localScale of (0.8, 0.8, 0.8).
    /// </summary>
    public void SetData_Lock(float size = 1.0f)
    {
        m_objSkill.SetActive(false);
        m_objLock.SetActive(true);
        m_objOpen.SetActive(false);

        this.transform.localScale = Vector3.one * size;
    }

    public void SetData_NoneSkill(float size = 1.0f)
    {
        m_objSkill.SetActive(false);
        m_objLock.SetActive(false);
        m_objOpen.SetActive(true);

        this.transform.localScale = Vector3.one * size;
    }

    public void SetData_InSlot(FMNationSkillServerData inputData, float size)
    {
        SetData(inputData);

        this.transform.localScale = Vector3.one * size;
    }

    public void SetData(FMNationSkillServerData inputData)
    {
        m_objSkill.SetActive(true);
        m_objLock.SetActive(false);
        m_objOpen.SetActive(false);

        m_nationSkillData = inputData;
        
        // grade indexes m_SpriteNames directly, so it must lie in 0 to 6; grades 0 and 1 give the
        // same sprite.
        m_sprGrade.spriteName = m_SpriteNames[inputData.grade];
        m_sprSkill.spriteName = MBDesignData.GetNationSkillData(inputData.id).img_num.ToString();
        // Level 3 shows "+3"; level 0 or less shows nothing.
        if (inputData.level > 0)
            m_lbLevel.text = string.Format("+{0}", inputData.level);
        else
            m_lbLevel.text = string.Empty;

        // A positive deck nation code shows that nation's flag; 0 or below hides it.
        if (inputData.deck_nation_code > 0)
        {
            m_sprFlag.gameObject.SetActive(true);
            m_sprFlag.spriteName = MBNationData.GetNationSpriteName((MB_NATION)inputData.deck_nation_code);
        }
        else
        {
            m_sprFlag.gameObject.SetActive(false);
        }
    }

    public FMNationSkillServerData GetSkillData()
    {
        return m_nationSkillData;
    }
}

/*
 * Drives one stat row: a name label, a value label, a signed difference label and up to five NGUI
 * sliders whose fill is a stat value divided by m_slickerMax. InitObj binds these parts by child
 * path; Awake calls it, and nearly every public method calls it again while m_labelName is null,
 * so the row works even before Awake. Callers set the stat and scale with Init or InitValueMax,
 * then fill bars through SetSlider, SetSliderRed, SetTowLayerSlider or the colour-based methods.
 * Bar changes can run as AnimateSlider coroutines kept in m_gaugeAni, which several bar methods
 * stop first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MBDiceStatusBar : MonoBehaviour 
{
    private UISlider m_barBlue;
    private UISlider m_barGreen;
    private UISlider m_barRed;
    private UISlider m_barGrey;
    private UISlider m_barBuff;

    private UILabel m_labelName;
    private UILabel m_labelValue;
    private UILabel m_labelCompareValue;
    /// <summary>
    /// Last difference shown in the compare label; Init animates from it, and AnimateNum stores the
    /// new value only when it runs to the end.
    /// </summary>
    private int m_compareValue = 0;
    private Coroutine m_compareAni;
    public GameObject m_stateBar;
    public GameObject m_objMaxLvLock;

    private MB_STAT m_eStat;
    /// <summary>
    /// Stat value that fills a bar completely; with 50, a value of 20 gives a fill of 0.4 and 60 is
    /// capped at 1.
    /// </summary>
    private float m_slickerMax = 50;
    private Color m_textColor = new Color();

    private GameObject m_event;
    private UILabel m_buffLabel;
    /// <summary>
    /// Buff amount from the last SetEvent, reset to 0 by OffEvent and read through EventBuffValue.
    /// </summary>
    private int m_eventBuffValue;

    /// <summary>
    /// Gauge coroutines indexed by the before eColor: 0 blue, 1 green, 2 red, 3 grey, 4 max.
    /// </summary>
    private Coroutine[] m_gaugeAni = new Coroutine[(int)eColor.kMax + 1];

    /// <summary>
    /// kBlue to kGrey select a bar; kMax matches none and sizes m_gaugeAni.
    /// </summary>
    public enum eColor
    {
        kBlue = 0,
        kGreen,
        kRed,
        kGrey,
        kMax
    };

    public int EventBuffValue
    {
        get
        {
            return m_eventBuffValue;
        }
    }

    /// <summary>
    /// StatusBar, its Bar Val, Bar Plus and Bar Base sliders, textName, textVal, textbox, SET_Event
    /// and SET_Event/Label must exist, or a NullReferenceException is thrown here. Bar Lock, Bar
    /// Buff and MaxLv are optional and leave their fields unchanged when absent. Green is Bar Val,
    /// red is Bar Plus, blue is Bar Base and grey is Bar Lock.
    /// </summary>
    private void InitObj()
    {
        m_stateBar = transform.Find("StatusBar").gameObject;
        m_barGreen = transform.Find("StatusBar/Bar Val").GetComponent<UISlider>();
        m_barRed = transform.Find("StatusBar/Bar Plus").GetComponent<UISlider>();
        m_barBlue = transform.Find("StatusBar/Bar Base").GetComponent<UISlider>();

        if (null != transform.Find("StatusBar/Bar Lock"))
        {
            m_barGrey = transform.Find("StatusBar/Bar Lock").GetComponent<UISlider>();
        }

        if (null != transform.Find("StatusBar/Bar Buff"))
        {
            m_barBuff = transform.Find("StatusBar/Bar Buff").GetComponent<UISlider>();
        }

        m_labelName = transform.Find("textName").GetComponent<UILabel>();
        m_labelValue = transform.Find("textVal").GetComponent<UILabel>();
        m_labelCompareValue = transform.Find("textbox").GetComponent<UILabel>();
        m_event = transform.Find("SET_Event").gameObject;
        m_buffLabel = transform.Find("SET_Event/Label").GetComponent<UILabel>();

        if (null != transform.Find("MaxLv"))
        {
            m_objMaxLvLock = transform.Find("MaxLv").gameObject;
        }
    }

    void Awake()
    {
        InitObj();
    }

    /// <summary>
    /// Shows selectValue and animates the compare label from the last shown difference to
    /// selectValue minus baseValue; base 10 and select 16 end at +6.
    /// </summary>
    public void Init(MB_STAT stat, int baseValue, int selectValue, float max, MB_STAT_TYPE statType, bool isAnimate = true)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        m_eStat = stat;
        m_slickerMax = max;
        m_labelName.text = MBUtil.GetStatText(m_eStat, statType);
        m_labelValue.text = selectValue.ToString();
        

        m_labelCompareValue.text = string.Empty;

        // A running compare animation is stopped first so two coroutines never write the label at
        // once; m_compareValue then keeps its older value.
        if (m_compareAni != null)
        {
            StopCoroutine(m_compareAni);
            m_compareAni = null;
        }

        if (isAnimate)
        {
            m_compareAni = StartCoroutine(AnimateNum(m_labelCompareValue, m_compareValue, selectValue - baseValue));
        }
        else
        {
            int val = selectValue - baseValue;
            SetCompareText(m_labelCompareValue, val);
            m_compareValue = val;
        }
    }

    /// <summary>
    /// Shows value against a maximum, so 3 and 10 give "3 / 10P"; the name turns grey when
    /// bHideSkill is set, and m_compareValue is left unchanged.
    /// </summary>
    public void InitValueMax(MB_STAT stat, int value, int valueMax, 
                            float max, MB_STAT_TYPE statType, bool isUpdateText = true, bool bHideSkill = false)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        m_eStat = stat;
        m_slickerMax = max;
        m_labelName.text = MBUtil.GetStatText(m_eStat, statType);

        m_labelCompareValue.text = string.Empty;

        if (!bHideSkill)
        {
            m_labelName.color = new Color32(34, 82, 132, 255);
        }
        else
        {
            m_labelName.color = new Color32(102, 102, 102, 255);
        }

        m_labelName.effectStyle = UILabel.Effect.None;

        if (isUpdateText)
            m_labelValue.text = string.Format("{0} / {1}P", value, valueMax);
    }

    /// <summary>
    /// Multiplies the width of each UISprite directly under StatusBar, truncating to whole pixels;
    /// calls compound, so 0.5 twice turns 200 into 50.
    /// </summary>
    public void SetScale( float scale = 1f )
    {
        if ( null == m_labelName )
        {
            InitObj();
        }

        Transform t = null;
        UISprite sprite = null;

        for( int i=0; i< m_stateBar.transform.childCount; ++i )
        {
            t = m_stateBar.transform.GetChild( i );
            sprite = t.GetComponent<UISprite>();

            if( null != sprite )
            {
                int width = (int)(sprite.width * scale);
                sprite.width = width;
            }
        }
    }

    /// <summary>
    /// Stops all bar coroutines, blanks the labels and hides the green, blue and red bars and the
    /// event badge; the grey bar is not touched.
    /// </summary>
    public void Disable()
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        for (int i = 0; i < m_gaugeAni.Length; i++)
        {
            if (m_gaugeAni[i] != null)
            {
                StopCoroutine(m_gaugeAni[i]);
            }
        }

        m_eStat = MB_STAT.NULL;
        m_slickerMax = 0;
        m_labelName.text = MBText.stat_name_none;
        m_labelValue.text = string.Empty;
        m_labelCompareValue.text = string.Empty;
        m_labelName.color = new Color32(197, 197, 198, 255);
        m_labelName.effectStyle = UILabel.Effect.None;

        m_barGreen.gameObject.SetActive(false);
        m_barBlue.gameObject.SetActive(false);
        m_barRed.gameObject.SetActive(false);

        OffEvent();
    }

    /// <summary>
    /// Steps the compare label toward end every 0.05 s and lands exactly on end; when end is 0 it
    /// clears the label at once.
    /// </summary>
    private IEnumerator AnimateNum(UILabel label, int start, int end)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        // The step is a third of the gap, at least 1, only when rising: 0 to 9 shows 3, 6, 9. When
        // falling, that third is negative, so the step is -1 and 9 to 3 counts down one at a time.
        int addValue = (start > end ? -1 : 1);
        addValue *= Mathf.Max((end - start) / 3, 1);
        int value = start;

        while (true)
        {
            if (0 == end)
            {
                SetCompareText(label, 0);
                break;
            }
            else if (value == end)
            {
                SetCompareText(label, value);
                break;
            }

            value += addValue;

            // Overshoot is clamped so the last step lands on end.
            if (addValue > 0 && value > end ||
                addValue < 0 && value < end)
            {
                value = end;
            }

            SetCompareText(label, value);
            yield return new WaitForSeconds(0.05f);
        }

        m_compareValue = end;
    }

    /// <summary>
    /// Above the base, green fills to baseVal and red to iVal; below it, green fills to iVal and
    /// blue to baseVal; when they are equal only green shows. With max 50, base 20 and value 30
    /// give green 0.4 and red 0.6.
    /// </summary>
    public void SetSlider(int baseVal, int iVal, bool isAnimate = true)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        float greenVal = Mathf.Min(iVal / m_slickerMax , 1);
        float redVal = 0f;
        float blueVal = 0f;

        if (iVal > baseVal)
        {
            greenVal = (Mathf.Min(baseVal / m_slickerMax, 1));
            redVal = (Mathf.Min(iVal / m_slickerMax, 1));
        }
        else if (iVal < baseVal)
        {
            blueVal = (Mathf.Min(baseVal / m_slickerMax, 1));
        }

        for (int i = 0; i < m_gaugeAni.Length; i++)
        {
            if(m_gaugeAni[i] != null)
            {
                StopCoroutine(m_gaugeAni[i]);
            }
        }

        if (isAnimate)
        {
            // 숫자가 같지 않으면 빨간색 슬라이더 애니메이션을 실행시켜준다.
            if (redVal != m_barRed.value)
            {
                m_gaugeAni[2] = StartCoroutine(AnimateSlider(m_barRed, redVal));
            }

            // Blue animates only when it shrinks; a growing blue bar is set at once.
            if (blueVal < m_barBlue.value)
            {
                m_gaugeAni[0] = StartCoroutine(AnimateSlider(m_barBlue, blueVal));
            }
            else
            {
                m_barBlue.value = blueVal;
            }

            if (greenVal != m_barGreen.value)
            {
                m_gaugeAni[1] = StartCoroutine(AnimateSlider(m_barGreen, greenVal));
            }
        }
        else
        {
            m_barGreen.value = greenVal;
            m_barBlue.value = blueVal;
            m_barRed.value = redVal;
        }

        // Visibility follows the target fills, but a running AnimateSlider resets it from the
        // current fill each frame, so a bar shrinking to 0 shows until it gets there.
        m_barGreen.gameObject.SetActive(greenVal > 0);
        m_barBlue.gameObject.SetActive(blueVal > 0);
        m_barRed.gameObject.SetActive(redVal > 0);
    }


    /// <summary>
    /// Moves the red bar from start to end and does nothing on an inactive object, where a
    /// coroutine cannot be started. Only the red slot of m_gaugeAni is stopped and reused, so other
    /// bars keep animating.
    /// </summary>
    public void SetSliderRed(int start, int end, bool isAnimate = true, bool endZero = false)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        if (gameObject.activeInHierarchy == false)
            return;

        float endValue = Mathf.Min(end / m_slickerMax, 1);        
        float startValue = start / m_slickerMax;
        float greenValue = Mathf.Min(start, end) / m_slickerMax;

        m_barRed.value = startValue;

        if (m_gaugeAni[2] != null)
            StopCoroutine(m_gaugeAni[2]);

        if (isAnimate)
        {
            Action fnEndCallback = null;
            // With endZero, the bar is zeroed and hidden once the animation reaches its end.
            if (endZero)
            {
                fnEndCallback = delegate()
                {            
                    SetSliderZero(eColor.kRed);
                };
            }
            m_gaugeAni[2] = StartCoroutine(AnimateSlider(m_barRed, endValue, fnEndCallback));            
        }
        else
        {
            m_barRed.value = endValue;
        }
    }

    /// <summary>
    /// Uses the same "value / max P" form as InitValueMax and makes the label visible; it is grey
    /// when bHideSkill is set.
    /// </summary>
    public void SetText(int value, int valueMax, bool bHideSkill = false)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        m_labelValue.gameObject.SetActive(true);

        m_labelValue.text = string.Format("{0} / {1}P", value, valueMax);

        if (bHideSkill)
        {
            m_labelValue.color = new Color(0.4f, 0.4f, 0.4f);
        }
        else
        {
            m_labelValue.color = new Color(0.13333334f, 0.31764707f, 0.5176471f);
        }
    }

    /// <summary>
    /// Fills cur's bar, then leaves only that bar visible and hides the others. On an inactive
    /// object the fill comes back as 0, so every bar is hidden.
    /// </summary>
    public void SetSliderWithColor(eColor cur, int val, bool isAnimate = true, eColor before = eColor.kRed)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        float value = SetValueWithColor(cur, val, isAnimate, before);

        m_barGreen.gameObject.SetActive(cur == eColor.kGreen && value > 0);
        m_barBlue.gameObject.SetActive(cur == eColor.kBlue && value > 0);
        m_barRed.gameObject.SetActive(cur == eColor.kRed && value > 0);

        if (null != m_barGrey)
        {
            m_barGrey.gameObject.SetActive(cur == eColor.kGrey && value > 0);
        }
    }

    /// <summary>
    /// Empties cur's bar; only red is also hidden, and grey is not handled.
    /// </summary>
    public void SetSliderZero(eColor cur)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        if (cur == eColor.kGreen)
        {
            m_barGreen.value = 0f;
        }

        if (cur == eColor.kBlue)
        {
            m_barBlue.value = 0f;
        }

        if (cur == eColor.kRed)
        {
            m_barRed.value = 0f;
            m_barRed.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Like SetSliderWithColor, but only cur's own bar changes visibility, so colours can be
    /// layered with one call each.
    /// </summary>
    public void AddSliderWithColor(eColor cur, int val, bool isAnimate = true, eColor before = eColor.kRed)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        float value = SetValueWithColor(cur, val, isAnimate, before);

        if (cur == eColor.kGreen)
        {
            m_barGreen.gameObject.SetActive(value > 0);
        }

        if (cur == eColor.kBlue)
        {
            m_barBlue.gameObject.SetActive(value > 0);
        }

        if (cur == eColor.kRed)
        {
            m_barRed.gameObject.SetActive(value > 0);
        }

        if (cur == eColor.kGrey)
        {
            if (m_barGrey != null)
            {
                m_barGrey.gameObject.SetActive(value > 0);
            }
        }
    }

    public void SetTextColor(eColor curColor)
    {
        if (null == m_labelName)
        {
            InitObj();
        }
    }

    /// <summary>
    /// Hides and empties cur's bar, grey only when the row has one.
    /// </summary>
    public void OffSliderWithColor(eColor cur)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        if (cur == eColor.kGreen)
        {
            m_barGreen.gameObject.SetActive(false);
            m_barGreen.value = 0;
        }

        if (cur == eColor.kBlue)
        {
            m_barBlue.gameObject.SetActive(false);
            m_barBlue.value = 0;
        }

        if (cur == eColor.kRed)
        {
            m_barRed.gameObject.SetActive(false);
            m_barRed.value = 0;
        }

        if (cur == eColor.kGrey)
        {
            if (m_barGrey != null)
            {
                m_barGrey.gameObject.SetActive(false);
                m_barGrey.value = 0;
            }
        }
    }

    /// <summary>
    /// Returns 0 with no change on an inactive object; otherwise it returns val's fill, capped at
    /// 1, and applies it to cur's bar after stopping every bar coroutine.
    /// </summary>
    public float SetValueWithColor(eColor cur, int val, bool isAnimate = true, eColor before = eColor.kRed)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        if (gameObject.activeInHierarchy == false)
            return 0f;

        float value = Mathf.Min(val / m_slickerMax, 1);
        float beforeValue = 0f;

        UISlider targetSlider = null;

        switch (cur)
        {
            case eColor.kBlue:
                {
                    targetSlider = m_barBlue;
                    break;
                }
            case eColor.kGreen:
                {
                    targetSlider = m_barGreen;
                    break;
                }
            case eColor.kRed:
                {
                    targetSlider = m_barRed;
                    break;
                }
            case eColor.kGrey:
                {
                    if (m_barGrey != null)
                    {
                        targetSlider = m_barGrey;
                    }
                    break;
                }
        }

        for (int i = 0; i < m_gaugeAni.Length; i++)
        {
            if(m_gaugeAni[i] != null)
            {
                StopCoroutine(m_gaugeAni[i]);
            }
        }

        // Without a bar for cur, such as grey on a row lacking Bar Lock, or kMax, the fill is
        // returned unused.
        if (targetSlider == null)
        {
            return value;
        }

        if (isAnimate)
        {
            // cur's bar first jumps to the before bar's fill and eases from there: with red at 0.6
            // and green set to 20 of 50, green jumps to 0.6 and shrinks to 0.4.
            switch (before)
            {
                case eColor.kBlue:
                    {
                        targetSlider.value = m_barBlue.value;
                        beforeValue = m_barBlue.value;
                        break;
                    }
                case eColor.kGreen:
                    {
                        targetSlider.value = m_barGreen.value;
                        beforeValue = m_barGreen.value;
                        break;
                    }
                case eColor.kRed:
                    {
                        targetSlider.value = m_barRed.value;
                        beforeValue = m_barRed.value;
                        break;
                    }
                case eColor.kGrey:
                    {
                        if (m_barGrey != null)
                        {
                            targetSlider.value = m_barGrey.value;
                            beforeValue = m_barGrey.value;
                        }
                        break;
                    }
            }

            if (value != beforeValue)
            {
                // Stored under the before colour's slot.
                m_gaugeAni[(int)before] = StartCoroutine(AnimateSlider(targetSlider, value));
            }
        }
        else
        {
            targetSlider.value = value;
        }

        return value;
    }

    /// <summary>
    /// Blue shows base and green shows base plus otherVal: 20 and 10 at max 50 give 0.4 and 0.6,
    /// labelled 30. Running bar coroutines are not stopped here.
    /// </summary>
    public void SetTowLayerSlider(int baseVal, int otherVal)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        m_barBlue.value = Mathf.Min(baseVal / m_slickerMax, 1);
        m_barBlue.gameObject.SetActive(m_barBlue.value > 0);

        m_barGreen.value = Mathf.Min((otherVal + baseVal) / m_slickerMax, 1);
        m_barGreen.gameObject.SetActive(m_barGreen.value > 0);
        m_labelValue.text = (baseVal + otherVal).ToString();

        m_labelCompareValue.text = string.Empty;
    }

    /// <summary>
    /// Waits a frame before each step, and progress grows by 3.5 times the frame time, so a move
    /// takes about 0.29 s. Lerp at 1 returns iVal exactly, so the loop ends there and then calls
    /// cb.
    /// </summary>
    private IEnumerator AnimateSlider(UISlider slider, float iVal, System.Action cb = null)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        float value_bf = slider.value;
        float deltaTime = 0;

        while (true)
        {
            yield return null;
            deltaTime += Time.deltaTime * 3.5f;

            float time = Mathf.Min(deltaTime, 1);
            slider.value = Mathf.Lerp(value_bf, iVal, time);
            slider.gameObject.SetActive(slider.value > 0);
            if (slider.value == iVal)
            {
                if (cb != null)
                {
                    cb();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Zero clears the label; a negative difference shows as formatted in blue, and a positive one
    /// gets a leading + in red.
    /// </summary>
    private void SetCompareText(UILabel label, int value)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        if (0 == value)
        {
            label.text = string.Empty;
            label.color = new Color(0.47058824f, 0.47058824f, 0.47058824f);
        }
        else if (value < 0)
        {
            label.text = MBUtil.NumberFormat(value);
            label.color = new Color(0, 0.4627451f, 0.81960785f);
        }
        else
        {
            label.text = "+" + MBUtil.NumberFormat(value);
            label.color = new Color(1, 0.3372549f, 0.3372549f);
        }
    }

    /// <summary>
    /// Unlike the other methods, this does not call InitObj.
    /// </summary>
    public void SetHideSkill(bool bVisible)
    {
        if (null != m_objMaxLvLock)
        {
            m_objMaxLvLock.SetActive(bVisible);
        }
    }

    /// <summary>
    /// The badge and its +buffValue label show only for a positive buff, but the buff bar, when
    /// present, is shown and filled from val even at 0.
    /// </summary>
    public void SetEvent(int buffValue, int val)
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        m_event.SetActive(buffValue > 0);
        
        if (buffValue > 0)
        {
            m_buffLabel.text = string.Format("+{0}", buffValue);
        }

        if (null != m_barBuff)
        {
            m_barBuff.gameObject.SetActive(true);
            m_barBuff.value = Mathf.Min(val / m_slickerMax, 1);
        }

        m_eventBuffValue = buffValue;
    }

    /// <summary>
    /// Hides the badge and buff bar and resets EventBuffValue to 0.
    /// </summary>
    public void OffEvent()
    {
        if (null == m_labelName)
        {
            InitObj();
        }

        m_event.SetActive(false);

        if (null != m_barBuff)
        {
            m_barBuff.gameObject.SetActive(false);
        }
        
        m_eventBuffValue = 0;
    }
}

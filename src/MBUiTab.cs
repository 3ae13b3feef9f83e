/*
 * Runs a tab bar made of the GameObjects in m_listElement. Awake gives each element a UIButton
 * whose click calls OnClicked with that element, then applies the start index. Set marks one tab
 * as selected. Through SetUI it switches each element's MBUISelector state (0 normal, 1 selected,
 * 2 disabled) and tweens its scale, and it moves the highlight image m_objButtonImg. A click goes
 * to onSelect, to onOverlabClicked when Set refuses a repeat selection, or to onDisableClicked for
 * a disabled tab. An optional drop-down is opened by m_openButton and closed by StartClose.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[ExecuteInEditMode()]
public class MBUiTab : MonoBehaviour
{
	public UIButton m_openButton;
	public GameObject m_dropDownObj;
	[HideInInspector]
	public UITweener[] dropDonwTweeners;
    public List<GameObject> m_listElement;
    public GameObject m_objButtonImg;

    public MB_TAB_STYLE m_eTabStyle = MB_TAB_STYLE.FIXED_BUTTON;
    public int m_iStartIndex = 0;
    public bool applyCustomEvent = false;
    /// <summary>
    /// When true, Set reapplies even the current index, so clicking the selected tab fires onSelect
    /// instead of onOverlabClicked.
    /// </summary>
    public bool m_EnableClickAble;
    /// <summary>
    /// Parallel to m_listElement. Awake rebuilds it with every tab enabled. An index passed to
    /// SetEnableTab or GetEnableTab must be within the element count.
    /// </summary>
    public List<bool> m_listElementEnable = new List<bool>();


    public float m_fTabMoveSpeed = 0.1f;

    public float m_fNormalScale = 1.0f;
    public float m_fPressScale = 1.15f;
    public float m_fOverScale = 1.35f;
    public float m_fScelectionScale = 1.25f;

    /// <summary>
    /// Set only while the onDisableClicked listeners run, and -1 at all other times.
    /// </summary>
    int m_nCurrentClickedIndex = -1;
    /// <summary>
    /// -1 means nothing is selected yet, so the first Set is never rejected as a repeat.
    /// </summary>
    int m_nCurrentIdx = -1;

    public List<EventDelegate> onSelect = new List<EventDelegate>();
    public List<EventDelegate> onDisableClicked = new List<EventDelegate>();
    public List<EventDelegate> onOverlabClicked = new List<EventDelegate>();

    public int SelectIndex
    {
        get { return m_nCurrentIdx; }
    }

    public int CurrentClickedIndex
    {
        get { return m_nCurrentClickedIndex; }
    }

    /// <summary>
    /// The duration is 0.02 divided by the speed, so the default 0.1 gives 0.2 seconds. A speed of
    /// 0 gives 0, meaning no tween time.
    /// </summary>
    float GetAniDuration()
    {
        if (m_fTabMoveSpeed == 0f)
            return 0f;

        return 0.02f / m_fTabMoveSpeed;
    }

    /// <summary>
    /// The drop-down is switched on briefly because GetComponentsInChildren skips inactive children
    /// by default, then it is hidden again. When m_openButton is assigned, m_dropDownObj must be
    /// assigned too.
    /// </summary>
    public void InitDropDownTweens()
    {
		if (m_openButton != null) 
		{
			m_dropDownObj.gameObject.SetActive(true);
			dropDonwTweeners = m_dropDownObj.GetComponentsInChildren<UITweener>();
			// Each open rewinds every tweener to factor 0 before playing it forward, so reopening
			// always starts from the closed pose.
			EventDelegate.Set (m_openButton.onClick, () => 
			{
				m_dropDownObj.gameObject.SetActive(true);
				for(int i = 0; i < dropDonwTweeners.Length; i++)
				{
					dropDonwTweeners[i].tweenFactor = 0;
					dropDonwTweeners[i].PlayForward();
				}
			});
			m_dropDownObj.gameObject.SetActive(false);
		}        
    }

    void Awake()
    {
		InitDropDownTweens ();
        m_listElementEnable.Clear();
        for (int i = 0; i < m_listElement.Count; i++)
        {
            // The list was just cleared, so inserting at i appends.
            m_listElementEnable.Insert(i, true);
            UIButton btn = m_listElement[i].GetComponent<UIButton>();
            if (btn == null)
            {
                btn = m_listElement[i].AddComponent<UIButton>();
            }

            // When applyCustomEvent is set, no click handler is wired here and the buttons only do
            // what is set up elsewhere.
            if (!applyCustomEvent)
            {
                // The method is bound by its name and parameter 0 is fixed to this element, so
                // OnClicked receives the exact tab that was pressed.
                EventDelegate ed = new EventDelegate(this, "OnClicked");
                ed.parameters[0] = new EventDelegate.Parameter();
                ed.parameters[0].expectedType = typeof(GameObject);
                ed.parameters[0].obj = m_listElement[i];
                EventDelegate.Set(btn.onClick, ed);
            }

            UIEventTrigger trigger = m_listElement[i].GetComponent<UIEventTrigger>();
            if (trigger != null)
            {
                // DestroyImmediate, unlike Destroy, is permitted in edit mode, and this Awake also
                // runs in the editor because of ExecuteInEditMode.
                DestroyImmediate(trigger);
            }
        }

        // Applies the start index without animation. Because m_nCurrentIdx is still -1, the repeat
        // check in Set cannot reject it.
        Set(m_iStartIndex, false);
    }

    void Update()
    {

    }

    void OnDrawGizmos()
    {

    }

    /// <summary>
    /// Runs only when the start index differs from the current one. It marks each selector's
    /// StartSelectIndex (1 for the start tab, 0 for the others) and then applies the selection
    /// without animation.
    /// </summary>
    void CheckInit()
    {
        if (m_iStartIndex != m_nCurrentIdx)
        {
            for (int i = 0; i < m_listElement.Count; ++i)
            {
                MBUISelector selector = m_listElement[i].GetComponent<MBUISelector>();
                if (selector != null)
                {
                    if (i == m_iStartIndex)
                        selector.StartSelectIndex = 1;
                    else
                        selector.StartSelectIndex = 0;
                }
            }

            Set(m_iStartIndex, false);
        }
    }

    /// <summary>
    /// Has no visible effect when index is already selected and m_EnableClickAble is false, because
    /// Set returns early.
    /// </summary>
    public void SetDefualtSelect(int index)
    {
        m_iStartIndex = index;
        Set(index, false);
    }

    /// <summary>
    /// Returns early when the state is unchanged. Otherwise the selector switches right away to
    /// state 0 (enabled) or state 2 (disabled).
    /// </summary>
    public void SetEnableTab(int index, bool bEnable)
    {
        if (m_listElementEnable[index] == bEnable)
            return;

        m_listElementEnable[index] = bEnable;
        MBUISelector selector = m_listElement[index].GetComponent<MBUISelector>();
        if (selector != null)
        {
            if (m_listElementEnable[index])
            {
                selector.SetActiveUI(0);
            }
            else
            {
                selector.SetActiveUI(2);
            }
        }
    }

    public bool GetEnableTab(int index)
    {
        return m_listElementEnable[index];
    }

    /// <summary>
    /// Out-of-range indices are ignored. blnSrc tells whether this element is the selected one.
    /// Without bAnimation only the selector state changes.
    /// </summary>
    void SetUI(int nIdx, bool blnSrc, bool bAnimation)
    {
        if (nIdx < 0 || nIdx >= m_listElement.Count)
            return;

        MBUISelector selector = m_listElement[nIdx].GetComponent<MBUISelector>();

        if (blnSrc)
        {

            if (bAnimation)
            {
                if (GetAniDuration() > 0)
                {
                    // The selected tab first grows to m_fOverScale, then settles to
                    // m_fScelectionScale. With the defaults that is 1.35 and then 1.25, each stage
                    // taking GetAniDuration.
                    UITweener tween = TweenScale.Begin(m_listElement[nIdx], GetAniDuration(), Vector3.one * m_fOverScale);
                    tween.method = UITweener.Method.EaseInOut;
                    tween.SetOnFinished(delegate ()
                    {
                        UITweener tween2 = TweenScale.Begin(m_listElement[nIdx], GetAniDuration(), Vector3.one * m_fScelectionScale);
                        tween2.method = UITweener.Method.EaseIn;							
						// TweenScale.Begin reuses the object's TweenScale component, so clearing
						// onFinished here keeps this callback from firing again when the second
						// stage ends.
						tween.onFinished.Clear();		
                    });
                }
            }

            if (selector != null)
            {
                selector.SetActiveUI(1);
            }
        }
        else
        {
            if (bAnimation)
            {
                UITweener defaultTween = TweenScale.Begin(m_listElement[nIdx], GetAniDuration(), Vector3.one * m_fNormalScale);
                defaultTween.method = UITweener.Method.EaseOut;
				// Clears any callback left by a selected-stage tween on the same component, so a
				// tab that loses selection is not scaled back up when its shrink tween ends.
				defaultTween.onFinished.Clear();
            }

            if (selector != null)
            {
                // An unselected tab shows the disabled look (2) when it is disabled and the normal
                // look (0) otherwise.
                if (m_listElementEnable[nIdx])
                {
                    selector.SetActiveUI(0);
                }
                else
                {
                    selector.SetActiveUI(2);
                }
            }
        }
    }

    /// <summary>
    /// Returns -1 when obj is not one of the elements.
    /// </summary>
    public int GetIndex(GameObject obj)
    {
        for (int i = 0; i < m_listElement.Count; ++i)
        {
            if (m_listElement[i] == obj)
                return i;
        }
        return -1;
    }

    public bool Set(int nIdx, bool bAni = true)
    {
        // The start index is stored before any check, so it changes even when Set goes on to
        // return false.
        m_iStartIndex = nIdx;
        // A false return means a repeat or invalid selection. OnClicked uses it to fire
        // onOverlabClicked instead of onSelect.
        if (!m_EnableClickAble && m_nCurrentIdx == nIdx)
            return false;

        if (nIdx < 0 || nIdx >= m_listElement.Count) return false;

        m_nCurrentIdx = nIdx;

        for (int i = 0; i < m_listElement.Count; ++i)
        {
            SetUI(i, (i == nIdx), bAni);
        }

        // Only the animated FIXED_BUTTON case slides the highlight, and there the element scales
        // come from the SetUI tweens. Every other case snaps the highlight and sets the scales
        // directly.
        if (bAni && m_eTabStyle == MB_TAB_STYLE.FIXED_BUTTON)
        {
            if (m_objButtonImg != null)
            {
                TweenPosition pos = TweenPosition.Begin(m_objButtonImg, GetAniDuration(), m_listElement[nIdx].transform.localPosition);
                pos.method = UITweener.Method.EaseOut;
            }

        }
        else
        {
            if (m_objButtonImg != null)
                m_objButtonImg.transform.localPosition = m_listElement[nIdx].transform.localPosition;
            if (m_dropDownObj != null && m_objButtonImg != null)
                m_objButtonImg.GetComponent<TweenPosition>().to = m_objButtonImg.transform.localPosition;

            for (int i = 0; i < m_listElement.Count; i++)
            {
                if (i == m_iStartIndex)
                    m_listElement[i].transform.localScale = Vector3.one * m_fScelectionScale;
                else
                    m_listElement[i].transform.localScale = Vector3.one * m_fNormalScale;
            }
        }

        return true;
    }

    /// <summary>
    /// Registers a one-shot callback that clears itself after the grid lays out. The callback
    /// resets m_nCurrentIdx to -1 so Set accepts the same index again, and reapplies the selection
    /// so the highlight follows the new element positions.
    /// </summary>
    public void Reposition()
    {
        UIGrid grid = GetComponent<UIGrid>();
        if (grid == null) return;
        grid.onReposition = delegate ()
        {
            grid.onReposition = null;
            var idx = m_nCurrentIdx;
            m_nCurrentIdx = -1;
            SetDefualtSelect(idx);
        };
        grid.Reposition();
    }

    public void OnClicked(GameObject objClicked)
    {
        for (int i = 0; i < m_listElement.Count; ++i)
        {
            if (objClicked == m_listElement[i])
            {
                if (GetEnableTab(i))
                {
                    // Set returns true for a new selection, which goes to onSelect. A repeat goes
                    // to onOverlabClicked.
                    if (Set(i))
                        EventClickExecute();
                    else
                        EventOverlabClickExecute();
                }
                else
                {
                    EventDisableClickExecute(i);
                }
            }
        }
    }

    /// <summary>
    /// Rewinds every drop-down tweener from factor 1 in reverse. It hides the object only after the
    /// longest delay plus duration has passed, for example tweeners of 0.1+0.3 and 0+0.5 give 0.5
    /// seconds.
    /// </summary>
    public void StartClose()
    {
        if (m_dropDownObj != null)
        {
            if (m_objButtonImg != null)
                m_objButtonImg.GetComponent<TweenPosition>().to = m_objButtonImg.transform.localPosition;
            float maxTime = 0;
            for (int i = 0; i < dropDonwTweeners.Length; i++)
            {
                dropDonwTweeners[i].tweenFactor = 1;
                dropDonwTweeners[i].PlayReverse();
                maxTime = Mathf.Max(maxTime, dropDonwTweeners[i].delay + dropDonwTweeners[i].duration);
            }
            MBGlobal.Instance().DelayFunc(maxTime, () =>
            {
                m_dropDownObj.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Before the listeners run, each one's first parameter is set to this tab, so every listener
    /// must take a parameter.
    /// </summary>
    public void EventClickExecute()
    {
        foreach (var a in onSelect)
        {
            a.parameters[0] = new EventDelegate.Parameter();
            a.parameters[0].expectedType = typeof(MBUiTab);
            a.parameters[0].obj = this;
        }
        EventDelegate.Execute(onSelect);
    }

    public void EventDisableClickExecute(int index)
    {
        m_nCurrentClickedIndex = index;
        foreach (var a in onDisableClicked)
        {
            a.parameters[0] = new EventDelegate.Parameter();
            a.parameters[0].expectedType = typeof(MBUiTab);
            a.parameters[0].obj = this;
        }
        EventDelegate.Execute(onDisableClicked);
        // Reset once the callbacks have run, so CurrentClickedIndex only holds the clicked index
        // while they execute.
        m_nCurrentClickedIndex = -1;
    }

    public void EventOverlabClickExecute()
    {
        foreach (var a in onOverlabClicked)
        {
            a.parameters[0] = new EventDelegate.Parameter();
            a.parameters[0].expectedType = typeof(MBUiTab);
            a.parameters[0].obj = this;
        }
        EventDelegate.Execute(onOverlabClicked);
    }
}

/*
 * Controls a compare screen with two character panels, one for the character in use and one for a
 * selected character, plus toggles for a max gauge view and a 3D preview. The toggles are kept
 * mutually exclusive: turning either one on switches the other off through _ToggleOff_Left or
 * _ToggleOff_Right, which also run that toggle's off path. Init clears both toggles and the
 * selection and shows the in-use character's 3D model in the selected panel.
 */
using UnityEngine;

public class MBCharacterInfoTapNew : MonoBehaviour
{
    [SerializeField] private MBCharacterInfoWin m_useCharNew;
    public MBCharacterInfoWin UseCharNew { get { return m_useCharNew; } }
    [SerializeField] private MBCharacterInfoWin m_selectCharNew;

    [SerializeField] private UIToggle m_maxToggle;
    [SerializeField] private UIToggle m_previewToggle;
    
    private MBInfoCharacterData m_select;
    
    [SerializeField] private GameObject m_tooltip;
    [SerializeField] private GameObject m_tooltip_select;

	public UISprite m_dot;

    void Awake()
    {
        m_tooltip.SetActive(false);
        m_tooltip_select.SetActive(false);
		
		// 16:9의 최대크기이상인 경우만 리사이즈 해준다
		if (MBCameraScale.GetSize(1f) > 1f)
		{
			// Widens the dot in proportion to the aspect ratio on screens beyond the base size,
			// adding 30 more units when the gap exceeds 0.15.
			int width = (int)(m_dot.width * (MBCameraScale.AspectRatio / 0.5622189f));
			m_dot.width = width;

			//원작에서 16:190의 경우 간혹 뭉개지므로 조금더 꼬리를 길게 해주는게 좋다
			if (MBCameraScale.Gap > 0.15f)
			{
				m_dot.width += 30;
			}
		}
    }

    /// <summary>
    /// Shows a tooltip once per user. The user's PlayerPrefs key stays 0 until the first show and
    /// is then set to 1, so later calls only hide both tooltips. use picks the in-use panel's
    /// tooltip; otherwise the selected panel's tooltip is shown.
    /// </summary>
    public void ShowToolTip(bool use = true)
    {
        int isFirstGo = PlayerPrefs.GetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_TOOL_TIP.FriendsLock), 0);
        if (isFirstGo == 0 && MBConst.EVENT_TOOLTIP_ENABLE)
        {
            if (use)
            {
                var comp_list = m_tooltip.GetComponentsInChildren<TweenAlpha>();
                for (var i=0;i<comp_list.Length;i++)
                {
                    // Alpha tweens restart from their beginning so the fade plays in full.
                    comp_list[i].ResetToBeginning();
                    comp_list[i].PlayForward();
                }
                m_tooltip.SetActive(true);
            }
            else
            {
                var comp_list = m_tooltip_select.GetComponentsInChildren<TweenAlpha>();
                for (var i = 0; i < comp_list.Length; i++)
                {
                    comp_list[i].ResetToBeginning();
                    comp_list[i].PlayForward();
                }
                m_tooltip_select.SetActive(true);
            }

            PlayerPrefs.SetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_TOOL_TIP.FriendsLock), 1);
        }
        else
        {
            m_tooltip.SetActive(false);
            m_tooltip_select.SetActive(false);
        }
    }

    public void Init()
    {
        // Toggle values are set directly, without running OffMax or OffPreview.
        m_maxToggle.value = false;
        m_previewToggle.value = false;

        m_useCharNew.SetCharacter(MBUserInfo.Instance.usingCharacter, false);
        m_select = null;
        m_selectCharNew.SetCharacter(null, false);
        m_selectCharNew.Set3DCharacter(MBUserInfo.Instance.usingCharacter, true);
    }
    
    /// <summary>
    /// A null selection falls back to Init, resetting both panels and toggles. Otherwise, the
    /// in-use panel gets its preview button enabled and its preview turned off.
    /// </summary>
    public void SetCharacter(MBInfoCharacterData info)
    {
        m_select = info;
        
        if (m_select == null)
        {
            Init();
        }
        else
        {
            m_useCharNew.SetPreviewBT(true);
            m_useCharNew.OffPreview();
            m_selectCharNew.SetCharacter(info, true);
        }
    }

    public void Set3DCharacter(MBInfoCharacterData info)
    {
        m_selectCharNew.Set3DCharacter(info, false);
    }

    public void SetMax()
    {
        // Turning max on first turns the preview off.
        if (m_maxToggle.value)
        {
            _ToggleOff_Right();
        }
        m_useCharNew.SetGauge(true, m_maxToggle.value, true);
        m_selectCharNew.SetGauge(true, m_maxToggle.value, true);
    }
    public void OffMax()
    {
        m_useCharNew.SetGauge(false, m_maxToggle.value, false);
        m_selectCharNew.SetGauge(false, m_maxToggle.value, false);
    }
    public void SetPreview()
    {
        if (m_previewToggle.value)
        {
            // Turning preview on first turns max off, then loads the 3D model for both sides.
            _ToggleOff_Left();

            m_useCharNew.Set3DCharacter(MBUserInfo.Instance.usingCharacter, false);
            m_selectCharNew.Set3DCharacter(m_select, false);
        }
        else
        {
            m_useCharNew.OffPreview();
            m_selectCharNew.OffPreview();
        }
    }

    void _ToggleOff_Left()
    {
        // Acts only if max is on: clears the toggle, runs OffMax and syncs its toggled objects.
        if (m_maxToggle.value)
        {
            m_maxToggle.value = false;
            OffMax();
            var tg = m_maxToggle.GetComponent<UIToggledObjects>();
            if (tg)
            {
                tg.SetToggle(false);
            }
        }
    }
    void _ToggleOff_Right()
    {
        if (m_previewToggle.value)
        {
            // The value is cleared before SetPreview so that SetPreview takes its off branch.
            m_previewToggle.value = false;
            SetPreview();
            var tg = m_previewToggle.GetComponent<UIToggledObjects>();
            if (tg)
            {
                tg.SetToggle(false);
            }
        }
    }

    public void Init_Toggle()
    {
        _ToggleOff_Left();
        _ToggleOff_Right();
    }
    
}

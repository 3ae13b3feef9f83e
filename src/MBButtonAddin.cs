/*
 * Gives a button a shared press style in Awake. It adds or removes offset, scale and click-sound
 * components according to the static commonSetting, and doubles the box collider while pressed.
 * Because of ExecuteInEditMode, these components are also added or destroyed in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MBButtonAddin : MonoBehaviour
{
    BoxCollider boxCollider;
    Vector3 originSize;
    private bool isInitCommonSetting = false;

    /// <summary>
    /// One setting object shared by all instances. Since it is only applied in Awake, a change
    /// affects only buttons that wake later.
    /// </summary>
    public static CommonButtonSetting commonSetting = new CommonButtonSetting();
    public class CommonButtonSetting
    {
        public Vector3 vecPressScale = new Vector3(1.1f, 1.1f, 1.1f);
        public Vector3 vecPressOffset = new Vector3(2, -3, 0);
        public float fPressDuration = 0.1f;        
        public bool IsPressScale = false;
        public bool IsButtonOffset = false;
        public AudioClip clickSound = null;
    };

    public bool IsCommonSound = true;

    void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();

        if (boxCollider != null)
        {
            originSize = boxCollider.size;
        }

        SetSetting(commonSetting);
    }

    void SetSetting(CommonButtonSetting setting)
    {
        // Ensures the setting is applied once per component.
        if (isInitCommonSetting)
            return;

        isInitCommonSetting = true;
        
        UIButtonOffset uiOffset = this.gameObject.GetComponent<UIButtonOffset>();
        if (setting.IsButtonOffset == true)
        {
            if (uiOffset == null)
                uiOffset = this.gameObject.AddComponent<UIButtonOffset>();

            uiOffset.duration = setting.fPressDuration;
            uiOffset.hover = Vector3.zero;
            uiOffset.pressed = setting.vecPressOffset;
            uiOffset.enabled = true;
        }
        else if (uiOffset != null)
        {
            // DestroyImmediate is used because Destroy is not allowed in edit mode.
            DestroyImmediate(uiOffset);
        }

        UIButtonScale uiScale = this.gameObject.GetComponent<UIButtonScale>();
        if (setting.IsPressScale == true)
        {
            if (uiScale == null)
                uiScale = this.gameObject.AddComponent<UIButtonScale>();

            uiScale.duration = setting.fPressDuration;
            // A hover scale of one means hovering does not resize the button.
            uiScale.hover = Vector3.one;
            uiScale.pressed = setting.vecPressScale;
            uiScale.enabled = true;
        }
        else if (uiScale != null)
        {
            DestroyImmediate(uiScale);
        }

        UIPlaySound uiPlaySound = this.gameObject.GetComponent<UIPlaySound>();
        if (IsCommonSound == true)
        {
            if (uiPlaySound == null)
                uiPlaySound = this.gameObject.AddComponent<UIPlaySound>();

            uiPlaySound.trigger = UIPlaySound.Trigger.OnClick;

            if (setting.clickSound == null)
            {
                // Loaded once and stored in the shared setting, so later buttons reuse the same
                // clip.
                setting.clickSound = Resources.Load("Sound/touch") as AudioClip;
            }

            uiPlaySound.audioClip = setting.clickSound;
        }
        else if (uiPlaySound != null)
        {
            DestroyImmediate(uiPlaySound);
        }
    }
    
    /// <summary>
    /// The collider doubles while held and returns to the size recorded in Awake on release.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            boxCollider.size = originSize * 2;
        }
        else
        {
            boxCollider.size = originSize;
        }
    }
}

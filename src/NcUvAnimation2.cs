/*
 * Scrolls the main texture offset of this object's renderer at the set X and Y speeds, using the
 * timer from the base class. In repeat mode the offset returns to its start values every
 * m_RepeatTime seconds. Otherwise the animation runs once for m_RepeatTime, snaps X to the end
 * offset, disables itself, reports the end and may destroy its object. Start saves the start
 * offsets and repeat time on the first call only, so ResetAnimation restarts from the same values.
 */
using UnityEngine;

public class NcUvAnimation2 : NcEffectAniBehaviour
{
    public float m_fScrollSpeedX = 1.0f;
    public float m_fScrollSpeedY = 0.0f;
    public float m_fTilingX = 1.0f;
    public float m_fTilingY = 1.0f;

    public float m_fOffsetX = 0.0f;
    public float m_fOffsetY = 0.0f;

    public bool m_bRepeat = true;

    /// <summary>
    /// When true, tiling is rescaled every frame by the ratio of the current lossyScale to the
    /// baseline stored by OnUpdateToolData.
    /// </summary>
    public bool m_bFixedTileSize = false;

    public bool m_bAutoDestruct = false;


    protected Renderer m_Renderer;

    protected Vector3 m_OriginalScale = new Vector3();
    protected Vector2 m_OriginalTiling = new Vector2();
    // 종료 좌표
    protected Vector2 m_EndOffset = new Vector2();

    private float m_fSaveOffsetX;
    private float m_fSaveOffsetY;

    public float m_RepeatTime = 1.0f;
    private float m_SaveRepeatTime;
    private bool m_bSavedStartValues = false;

    public void SetFixedTileSize(bool bFixedTileSize)
    {
        m_bFixedTileSize = bFixedTileSize;
    }

    /// <summary>
    /// Returns -1 in repeat mode, which never ends. In one-shot mode it returns 1 while running and
    /// 0 once the animation has ended or the component is inactive.
    /// </summary>
    public override int GetAnimationState()
    {
        if (!m_bRepeat)
        {
            if (enabled && IsActive(gameObject) && !IsEndAnimation()) return 1;
            return 0;
        }

        return -1;
    }

    public override void ResetAnimation()
    {
        if (!enabled) enabled = true;

        Start();
    }

    void Start()
    {
        m_Renderer = GetComponent<Renderer>();

        // Disables itself when there is no renderer, material or main texture to scroll.
        if (m_Renderer == null || m_Renderer.sharedMaterial == null || m_Renderer.sharedMaterial.mainTexture == null)
        {
            enabled = false;
            return;
        }

        // Reading Renderer.material gives this renderer its own material instance, so other
        // objects sharing the material are not changed.
        GetComponent<Renderer>().material.mainTextureScale = new Vector2(m_fTilingX, m_fTilingY);

        // The end offset is 1 minus the tiling's fractional part, with the fraction brought into
        // [0,1). Tiling 2.5 gives 0.5, tiling -0.25 gives fraction 0.75 and end 0.25, and a whole
        // tiling gives 1.
        m_EndOffset.x = 1.0f - (m_fTilingX - (int)m_fTilingX + (((m_fTilingX - (int)m_fTilingX) < 0.0f) ? 1 : 0));
        m_EndOffset.y = 1.0f - (m_fTilingY - (int)m_fTilingY + (((m_fTilingY - (int)m_fTilingY) < 0.0f) ? 1 : 0));

        // Only the first call records the start values. Later calls, including those through
        // ResetAnimation, restore them.
        if (!m_bSavedStartValues)
        {
            m_SaveRepeatTime = m_RepeatTime;

            m_fSaveOffsetX = m_fOffsetX;
            m_fSaveOffsetY = m_fOffsetY;
            m_bSavedStartValues = true;
        }
        m_RepeatTime = m_SaveRepeatTime;
        m_fOffsetX = m_fSaveOffsetX;
        m_fOffsetY = m_fSaveOffsetY;
        InitAnimationTimer();
    }

    void Update()
    {
        if (enabled == false || gameObject.activeInHierarchy == false)
        {
            return;
        }

        if (m_Renderer == null || m_Renderer.sharedMaterial == null || m_Renderer.sharedMaterial.mainTexture == null) return;

        if (m_bFixedTileSize)
        {
            if ((m_fScrollSpeedX != 0.0f) && (m_OriginalScale.x != 0.0f))
            {
                // Example: baseline tiling 1 at scale 2, current scale 4, gives tiling 2. Only
                // axes with a nonzero speed and a nonzero baseline scale are adjusted.
                m_fTilingX = m_OriginalTiling.x * (transform.lossyScale.x / m_OriginalScale.x);

            }
            if ((m_fScrollSpeedY != 0.0f) && (m_OriginalScale.y != 0.0f))
            {
                m_fTilingY = m_OriginalTiling.y * (transform.lossyScale.y / m_OriginalScale.y);
            }

            GetComponent<Renderer>().material.mainTextureScale = new Vector2(m_fTilingX, m_fTilingY);
        }

        // The offset grows by elapsed time times speed, for example speed 1 over 0.5 seconds adds
        // 0.5.
        m_fOffsetX += (m_Timer.GetDeltaTime() * m_fScrollSpeedX);
        m_fOffsetY += (m_Timer.GetDeltaTime() * m_fScrollSpeedY);

        bool bEndAnimation = false;

        if (!m_bRepeat)
        {
            m_RepeatTime -= m_Timer.GetDeltaTime();
            if (m_RepeatTime <= 0)
            {
                // Only X is snapped to the end offset, and Y keeps its scrolled value.
                m_fOffsetX = m_EndOffset.x;

                enabled = false;
                bEndAnimation = true;
            }
        }
        else
        {
            m_RepeatTime -= m_Timer.GetDeltaTime();
            if (m_RepeatTime <= 0)
            {
                // Time that ran past zero is dropped, and the next cycle starts from the full
                // saved repeat time.
                m_fOffsetX = m_fSaveOffsetX;
                m_fOffsetY = m_fSaveOffsetY;

                m_RepeatTime = m_SaveRepeatTime;
            }
        }

        m_Renderer.material.mainTextureOffset = new Vector2(m_fOffsetX, m_fOffsetY);

        if (bEndAnimation)
        {
            OnEndAnimation();
            if (m_bAutoDestruct)
            {
                // Destroys the whole GameObject, not just this component.
                DestroyObject(this.gameObject);
            }
        }
    }

    public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
    {
        // Only the speeds scale, so in one-shot mode the run still lasts m_RepeatTime and covers
        // more or less distance.
        m_fScrollSpeedX *= fSpeedRate;
        m_fScrollSpeedY *= fSpeedRate;
    }

    public override void OnUpdateToolData()
    {
        // Records the current world scale and tiling as the baseline that m_bFixedTileSize scales
        // against.
        m_OriginalScale = transform.lossyScale;
        m_OriginalTiling.x = m_fTilingX;
        m_OriginalTiling.y = m_fTilingY;
    }
}

/*
 * Price button that stores a price type and amount and shows them through a label and an icon.
 * Every frame, the price label turns white or the red gold color depending on whether
 * MBUtil.CheckForBuyV2 accepts that type and amount. Start captures the label's original outline
 * color so it can be restored when the price is accepted or is zero.
 */
using UnityEngine;

public class MBBuyButton : MonoBehaviour
{
    UIButton _button;
    /// <summary>
    /// Looks up the UIButton on first access and caches it.
    /// </summary>
    public UIButton button
    {
        get
        {
            if (_button == null)
            {
                _button = GetComponent<UIButton>();
            }
            return _button;
        }
    }

    public UILabel  m_textPrice;
    public MBUISelector m_priceTypeSelector;
    public UISprite m_sprPrice;
    public UILabel m_textName;
    public BoxCollider m_collider;

    MB_SHOP_TYPE_PRICE m_ePriceType;
    int m_nPrice;
    private Color m_orgOutlineColor;

    public void Start()
    {
        if(null != m_textPrice)
        {
            m_orgOutlineColor = m_textPrice.effectColor;
        }
    }

    public void SetPriceType(MB_SHOP_TYPE_PRICE type)
    {
        m_ePriceType = type;
        // The selector wins over the sprite; the price type's numeric value picks which selector
        // child is active.
        if (m_priceTypeSelector != null)
            m_priceTypeSelector.SetActiveUI((int) type);
        else if (m_sprPrice != null)
            m_sprPrice.spriteName = MBGlobal.GetPriceIconSpriteName(type);
    }

    /// <summary>
    /// Same as SetPriceType, but the sprite name comes from the New icon lookup.
    /// </summary>
    public void SetPriceTypeNew(MB_SHOP_TYPE_PRICE type)
    {
        m_ePriceType = type;
        if (m_priceTypeSelector != null)
            m_priceTypeSelector.SetActiveUI((int)type);
        else if (m_sprPrice != null)
            m_sprPrice.spriteName = MBGlobal.GetPriceIconSpriteNameNew(type);
    }

    public void SetPrice(int num)
    {
        m_nPrice = num;
        m_textPrice.text = MBUtil.GetCommaNumber(num);
    }

    public void SetPriceMultiLabel(int num)
    {
        m_nPrice = num;
        
        // GetComponentsInChildren includes m_textPrice itself, so it is written in the loop and
        // again below.
        UILabel[] labels = m_textPrice.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < labels.Length; ++i)
            labels[i].text = MBUtil.GetCommaNumber(num);

        m_textPrice.text = MBUtil.GetCommaNumber(num);
    }

    public void SetEnabled(bool enabled)
    {
        // Falls back to this object's BoxCollider and caches it for later calls.
        if (m_collider == null)
        {
            m_collider = gameObject.GetComponent<BoxCollider>();
        }
        if (m_collider != null)
        {
            m_collider.enabled = enabled;
        }

        if (button != null)
        {
            button.enabled = enabled;
        }
    }

    private void Update()
    {
        if(m_textPrice == null)
        {
            return;
        }

        // A price of zero or below always shows white. Colors are assigned only when they differ,
        // so an unchanged label is not rewritten every frame.
        if (m_nPrice > 0)
        {
            if(MBUtil.CheckForBuyV2(m_ePriceType, m_nPrice))
            {
                if (m_textPrice.color != Color.white)
                {
                    m_textPrice.color = Color.white;
                }

                if(m_textPrice.effectColor != m_orgOutlineColor)
                {
                    m_textPrice.effectColor = m_orgOutlineColor;
                }
            }
            else
            {
                if (m_textPrice.color != MBConstUI.GoldRedTextColor)
                {
                    m_textPrice.color = MBConstUI.GoldRedTextColor;
                }

                if (m_textPrice.effectColor != MBConstUI.GoldRedTextColor_Outline)
                {
                    m_textPrice.effectColor = MBConstUI.GoldRedTextColor_Outline;
                }                
            }
        }
        else
        {
            if (m_textPrice.color != Color.white)
            {
                m_textPrice.color = Color.white;
            }

            if (m_textPrice.effectColor != m_orgOutlineColor)
            {
                m_textPrice.effectColor = m_orgOutlineColor;
            }
        }
    }

    
}

/*
 * Stores the chosen nation and updates the button. None shows a fixed prompt and hides the flag;
 * any other nation shows its name and flag. The flag sprite is optional and null-checked, while
 * the label is required.
 */
using UnityEngine;

public class FMNationSelectButton : MonoBehaviour 
{
    public MB_NATION m_eSelectNation;

    public UILabel   m_lbText;
    public UISprite  m_sprFlag;

    public void SelectNation(MB_NATION eNation)
    {
        m_eSelectNation = eNation;

        switch (m_eSelectNation)
        {
        case MB_NATION.None:
            m_lbText.text = "국가를 선택해 주세요.";

            if (m_sprFlag != null)
                m_sprFlag.gameObject.SetActive(false);
            break;

        default:
            m_lbText.text = MBNationData.GetNationName(m_eSelectNation);
            
            if (m_sprFlag != null)
            {
                m_sprFlag.spriteName = MBNationData.GetNationSpriteName(m_eSelectNation);
                m_sprFlag.gameObject.SetActive(true);
            }
            break;
        }
    }
}

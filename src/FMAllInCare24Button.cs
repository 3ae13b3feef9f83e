using UnityEngine;

/// <summary>
/// The "all-in care" button of the channel panel: shown with the item's name while the player
/// holds the all-in care item, hidden otherwise.
/// </summary>
public class FMAllInCare24Button : MonoBehaviour
{
    public GameObject m_objButton;
    public UILabel m_lbName;

    public void ShowAllInCareButton ( bool bShow, string strName )
    {
        if ( m_objButton != null )
            m_objButton.SetActive ( bShow );
        else
            gameObject.SetActive ( bShow );
        if ( m_lbName != null )
            m_lbName.text = strName;
    }
}

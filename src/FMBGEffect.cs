using UnityEngine;

/// <summary>
/// Season background effect of the main menu: the effect object is placed under the menu's
/// background and shown.
/// </summary>
public class FMBGEffect : MonoBehaviour
{
    public GameObject m_objEffect;
    public Transform m_trBackground;

    public void AddinMainMenu ()
    {
        if ( m_objEffect == null )
            return;
        if ( m_trBackground != null )
        {
            m_objEffect.transform.parent = m_trBackground;
            m_objEffect.transform.localScale = Vector3.one;
        }
        m_objEffect.SetActive ( true );
    }
}

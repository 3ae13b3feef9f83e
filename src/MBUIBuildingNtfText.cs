using UnityEngine;

/// <summary>
/// A short notice shown next to the level-up button when cards are missing: "n more cards
/// needed", placed at the button and hidden again after a moment.
/// </summary>
public class MBUIBuildingNtfText : MonoBehaviour
{
    public UILabel m_lbText;
    public float m_fShowTime = 2f;

    private float m_fTime = 0f;

    public void OnLessCardNotify ( Vector3 worldPos, int nLessCardCount )
    {
        transform.position = worldPos;
        if ( m_lbText != null )
            m_lbText.text = nLessCardCount.ToString ();
        gameObject.SetActive ( true );
        m_fTime = m_fShowTime;
    }

    void Update ()
    {
        if ( m_fTime <= 0f )
            return;
        m_fTime -= Time.deltaTime;
        if ( m_fTime <= 0f )
            gameObject.SetActive ( false );
    }
}

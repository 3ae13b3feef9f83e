using UnityEngine;

/// <summary>
/// The diamond page of the shop: besides the diamond items it shows the player's VIP state
/// (whether VIP is open, whether the player is VIP), refreshed when it changes.
/// </summary>
public class MBUIStoreGem : MonoBehaviour
{
    // Shown while the VIP feature is open.
    public GameObject m_objVIPInfo;
    // Shown while the player is VIP.
    public GameObject m_objVIPOn;
    public GameObject m_objVIPOff;

    void OnEnable ()
    {
        RefreshVIPInfo ();
    }

    public void RefreshVIPInfo ()
    {
        bool open = MBGlobal.Instance ().IsOpenVIP;
        bool vip = open && MBGlobal.Instance ().IsVIP;
        if ( m_objVIPInfo != null )
            m_objVIPInfo.SetActive ( open );
        if ( m_objVIPOn != null )
            m_objVIPOn.SetActive ( vip );
        if ( m_objVIPOff != null )
            m_objVIPOff.SetActive ( open && !vip );
    }

    public void OnClickedVIP ()
    {
        MBUIStateManager.Instance.PushVIPPopup ( false, 11 );
    }
}

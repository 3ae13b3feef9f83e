using UnityEngine;

/// <summary>
/// The building pack shop panel (one per screen that holds it, reachable through Instance):
/// shown or hidden with SetVisibleBuildingShop; the back key hides it.
/// </summary>
public class Popup_BuildingStore : MonoBehaviour
{
    public static Popup_BuildingStore Instance = null;

    public GameObject m_objRoot;

    public bool IsOpen
    {
        get { return m_objRoot != null ? m_objRoot.activeInHierarchy : gameObject.activeInHierarchy; }
    }

    void Awake ()
    {
        Instance = this;
    }

    void OnDestroy ()
    {
        if ( Instance == this )
            Instance = null;
    }

    public void SetVisibleBuildingShop ( bool bVisible )
    {
        if ( m_objRoot != null )
            m_objRoot.SetActive ( bVisible );
        else
            gameObject.SetActive ( bVisible );
    }

    public void OnClickedBuy ( int index )
    {
        if ( index >= 0 && index < MBGlobal.Instance ().mListShopBuildingPack.Count )
            MBShopPopup.BuyItem ( MBGlobal.Instance ().mListShopBuildingPack[index], null );
    }
}

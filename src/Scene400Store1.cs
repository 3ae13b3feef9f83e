using System;
using UnityEngine;

/// <summary>
/// Store entry point. The store is the shop dialog (MBShopPopup); the store scenes (402-405) hold
/// one of their own (m_shopPop), otherwise a shop dialog is pushed over the current screen. The
/// static Go*Shop calls open it on a tab.
/// </summary>
public class Scene400Store1 : MBSceneUIState
{
    public enum MBStoreTab
    {
        Gem,
        Gold,
        Energy,
        Character,
        Building,
        Package,
        Skill,
    }

    // The shop dialog kept in the store scene (null outside it).
    public static MBShopPopup m_shopPop = null;
    // A system dialog opened over the store (e.g. the "not enough money" prompt); the back key
    // closes it first.
    public static MBPopupLayer m_systemPopup = null;

    // The shop dialog placed in this scene.
    public MBShopPopup m_shopPopInScene;
    public MBStoreTab m_eStartTab = MBStoreTab.Gem;

    protected override void Start ()
    {
        base.Start ();
        m_shopPop = m_shopPopInScene;
        MBShopPopup.listPopup.Remove ( m_shopPopInScene );
        if ( m_shopPop != null )
            SetVisibleShop ( true, ToPopupType ( m_eStartTab ), false );
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
        if ( m_shopPop == m_shopPopInScene )
            m_shopPop = null;
    }

    /// <summary>
    /// Shows or hides the scene's shop dialog on the given tab.
    /// </summary>
    public static void SetVisibleShop ( bool visible, MBShopPopup.StorePopupType type, bool isSelfClosePopup )
    {
        if ( m_shopPop == null )
            return;

        m_shopPop.gameObject.SetActive ( visible );
        if ( visible )
            m_shopPop.ChangeStore ( type, isSelfClosePopup );
    }

    public static MBShopPopup.StorePopupType ToPopupType ( MBStoreTab tab )
    {
        switch ( tab )
        {
            case MBStoreTab.Gold: return MBShopPopup.StorePopupType.Gold;
            case MBStoreTab.Energy: return MBShopPopup.StorePopupType.Energy;
            case MBStoreTab.Character: return MBShopPopup.StorePopupType.CharacterPack;
            case MBStoreTab.Building: return MBShopPopup.StorePopupType.BuildingPack;
            case MBStoreTab.Package: return MBShopPopup.StorePopupType.Package;
            case MBStoreTab.Skill: return MBShopPopup.StorePopupType.Skill;
            default: return MBShopPopup.StorePopupType.Gem;
        }
    }

    private static MBShopPopup OpenShop ( MBShopPopup.StorePopupType type, bool isSelfClosePopup, bool pushStack, bool bDeepLink )
    {
        return MBUIStateManager.Instance.PushShopPopup ( type, isSelfClosePopup, pushStack, bDeepLink );
    }

    /// <summary>
    /// Diamond shop; price is the amount the player was short of (0: none).
    /// </summary>
    public static void GoGemShop ( bool isSelfClosePopup, bool pushStack, int price = 0, bool bDeepLink = false )
    {
        MBShopPopup popup = OpenShop ( MBShopPopup.StorePopupType.Gem, isSelfClosePopup, pushStack, bDeepLink );
        if ( popup != null )
            popup.m_nNeedPrice = price;
    }

    public static void GoGoldShop ( bool isSelfClosePopup, bool pushStack, int price = 0, bool bDeepLink = false )
    {
        MBShopPopup popup = OpenShop ( MBShopPopup.StorePopupType.Gold, isSelfClosePopup, pushStack, bDeepLink );
        if ( popup != null )
            popup.m_nNeedPrice = price;
    }

    public static void GoCharacterPackShop ( bool isSelfClosePopup, bool pushStack = false, bool bDeepLink = false )
    {
        OpenShop ( MBShopPopup.StorePopupType.CharacterPack, isSelfClosePopup, pushStack, bDeepLink );
    }

    public static void GoBuildingPackShop ( bool isSelfClosePopup, bool pushStack = false, bool bDeepLink = false )
    {
        OpenShop ( MBShopPopup.StorePopupType.BuildingPack, isSelfClosePopup, pushStack, bDeepLink );
    }

    public static void GoPackageShop ( bool isSelfClosePopup, bool pushStack, bool bDeepLink )
    {
        OpenShop ( MBShopPopup.StorePopupType.Package, isSelfClosePopup, pushStack, bDeepLink );
    }

    public static void GoSkillShop ( bool isSelfClosePopup, bool pushStack, bool bDeepLink )
    {
        OpenShop ( MBShopPopup.StorePopupType.Skill, isSelfClosePopup, pushStack, bDeepLink );
    }
}

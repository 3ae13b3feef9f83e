using UnityEngine;

/// <summary>
/// In the game: the player gave up the angel's help; shows the player, the round and the money multiplier,
/// as the angel's not-qualified notice does.
/// </summary>
public class FMAngelRefuse : FMAngelNotQualified
{
    // MBPopupManager's in-game popup that carries it.
    public new static string StateName = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/popup_Notice_Angel_giveup";
}

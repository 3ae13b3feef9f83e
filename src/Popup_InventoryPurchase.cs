/*
 * Declares a popup layer type that adds nothing to its base.
 */
using UnityEngine;

public class Popup_InventoryPurchase : MBPopupLayer
{
}

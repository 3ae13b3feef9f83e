/*
 * Turns store purchase results into receipts and relays purchase outcomes to optional callbacks;
 * IAPCallback fires whichever of its three actions is set and does nothing for the unset ones.
 */
using UnityEngine;
using LitJson;

public class IAPReceipt
{
    public string orderId = string.Empty;
    public string pid = string.Empty;
    public string signature = string.Empty;
    public string data = string.Empty;

    /// <summary>
    /// The receipt argument is stored as the signature field.
    /// </summary>
    public IAPReceipt (string orderId, string pid, string receipt, string data = "")
    {
        this.orderId = orderId;
        this.pid = pid;
        this.signature = receipt;
        this.data = data;
    }

    public int ToItemId ()
    {
        return ToItemId(this.pid);
    }

    /// <summary>
    /// Parses the segment after the last dot, so "a.b.c.20001" gives 20001. With no dot,
    /// LastIndexOf gives -1 and the whole string is parsed. A non-numeric segment leaves 0.
    /// </summary>
    public static int ToItemId (string inappProductId)
    {
        // start with the full product id
        var appleBundleId = inappProductId;

        int index = appleBundleId.LastIndexOf('.');


        // take the last segment off which is our item id
        var bundleId = appleBundleId.Substring(index + 1);

        int itemId = 0;

        // convert it to int
        int.TryParse(bundleId, out itemId);

        return itemId;
    }
}

public class IAPCallback : IAPDelegate
{
    public System.Action<IAPReceipt> onInAppSuccess;
    public System.Action onInAppFail;
    public System.Action onInAppCancel;

    public virtual void OnInAppSuccess (IAPReceipt itemIndex)
    {
        if (onInAppSuccess != null)
            onInAppSuccess(itemIndex);
    }

    public void OnInAppFail ()
    {
        if (onInAppFail != null)
            onInAppFail();
    }

    public void OnInAppCancel ()
    {
        if (onInAppCancel != null)
            onInAppCancel();
    }
}

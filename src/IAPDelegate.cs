/// <summary>
/// Receives the result of one store purchase started with NativePluginManager.InAppBuyItem.
/// IAPCallback is the implementation the game hands in.
/// </summary>
public interface IAPDelegate
{
    void OnInAppSuccess (IAPReceipt itemIndex);
    void OnInAppFail ();
    void OnInAppCancel ();
}

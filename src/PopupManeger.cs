/// <summary>
/// Layer orders of the dialogs, passed where a basic dialog takes its text alignment.
/// </summary>
public static class PopupManeger
{
    public static class PopupLayerOrder
    {
        // Same value as the default alignment of MBUIStateManager.PushPopupBasic1Btn.
        public const int LAYER1 = 2;
    }
}

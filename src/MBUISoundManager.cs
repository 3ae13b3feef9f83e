/// <summary>
/// Names of the UI sound effects, passed where a basic dialog takes its font size.
/// </summary>
public static class MBUISoundManager
{
    public static class FXSoundName
    {
        // Same value as the default font size of MBUIStateManager.PushPopupBasic1Btn.
        public const int alert_open = 34;
    }
}

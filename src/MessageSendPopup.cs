/// <summary>
/// Writing a reply to a message: the main frame's back key checks for it on top of the popups.
/// </summary>
public class MessageSendPopup : MBPopupLayer
{
}

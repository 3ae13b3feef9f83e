/// <summary>
/// A room item the player may buy again: the item number the server offered and whether the
/// button for it has been set up.
/// </summary>
public class WaitRoomRepurchase
{
    public byte byRepurchaseItem = 0;
    public bool IsSettingUI = false;
}

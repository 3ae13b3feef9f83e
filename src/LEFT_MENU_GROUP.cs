/// <summary>
/// Indexes of LeftMenu.m_menuGroup (3 slots, top to bottom); the SNS event button takes the friend
/// button's slot.
/// </summary>
public enum LEFT_MENU_GROUP
{
	friend = 0,
	mission,
	mailBox,
	snsEvent = friend,
}

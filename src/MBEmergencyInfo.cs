using SimpleJSON;

/// <summary>
/// An emergency notice of the version check reply: kind, title, message and link.
/// </summary>
public class MBEmergencyInfo
{
	public MB_NOTICE_TYPE type;

	public JSONNode title;

	public JSONNode message;

	public JSONNode link_url;
}

using SimpleJSON;

/// <summary>
/// An image notice of the version check reply: id, web and image url, expiry (unix seconds), when
/// and where it shows, and what tapping it opens.
/// </summary>
public class MBNoticeInfo
{
	public JSONNode id;

	public JSONNode url;

	public JSONNode imageUrl;

	public long timelimit;

	public MB_NOTICE_SHOW_TYPE type;

	public MB_SCENE_SERVER showScene;

	public int linkAction;

	public MB_SCENE_SERVER sceneLink;

	public int openType;
}

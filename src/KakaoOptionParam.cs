using System.Collections.Generic;

/// <summary>
/// Parameters of one Kakao option event (MBUtil.KakaoEventOption): text values and image/link
/// urls by key (e.g. "state", "white_list", "LINK", "POPUP_OK", a channel number), and the event's
/// web page url.
/// </summary>
public class KakaoOptionParam
{
	public Dictionary<string, string> mapData = new Dictionary<string, string>();
	public Dictionary<string, string> keyUrl = new Dictionary<string, string>();
	public string weburl = string.Empty;
}

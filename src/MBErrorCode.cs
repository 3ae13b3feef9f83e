/// <summary>
/// Text shown for a server error code that has no popup of its own (NetCall adds the code in
/// brackets after it).
/// </summary>
public class MBErrorCode
{
	public static string ToString(int nErrorCode)
	{
		switch ((MB_NETWORK_HTTP_ERROR)nErrorCode)
		{
			case MB_NETWORK_HTTP_ERROR.HTTP_ERROR:		return MBText.http_error_temporary;
			case MB_NETWORK_HTTP_ERROR.PACKET_ERROR:	return MBText.http_packet_error;
			case MB_NETWORK_HTTP_ERROR.SESSION_EXPIRE:	return MBText.http_session_error;
			case MB_NETWORK_HTTP_ERROR.NET_INSPECTION:	return MBText.http_inspection_message;
			case MB_NETWORK_HTTP_ERROR.BAN_PLAYER:		return MBText.http_ban_player_error_text;
		}

		return MBText.http_error_title;
	}
}

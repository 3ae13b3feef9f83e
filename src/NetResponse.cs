using System;
using SimpleJSON;

/// <summary>
/// Result of one HTTP api call. MBNetworkHTTP.NetCall fills it from the reply envelope
/// (retcode, api, uid, retmsg, retdata); the request coroutine then calls OnDone, which hands it
/// to the onDone callback.
/// </summary>
public class NetResponse
{
	public int retcode = (int)MB_NETWORK_HTTP_ERROR.UNKNOWN;
	public string api;
	public string uid;
	public string retmsg;
	public JSONNode retdata;

	// Error codes that the caller handles itself: NetCall returns them without a popup.
	public int[] ignoreRetcodes;

	// Retries after an HTTP error; NetCall sets it back to zero on a well-formed reply.
	public int ReconnectCnt;

	public Action<NetResponse> onDone;

	public NetResponse()
	{
	}

	public NetResponse(Action<NetResponse> fpCallback)
	{
		onDone = fpCallback;
	}

	public bool isSuccess()
	{
		return retcode == (int)MB_NETWORK_HTTP_ERROR.SUCESS;
	}

	public MB_NETWORK_HTTP_ERROR errorCode()
	{
		return (MB_NETWORK_HTTP_ERROR)retcode;
	}

	public void OnDone()
	{
		if (onDone != null)
			onDone(this);
	}

	/// <summary>
	/// Clears the reply before the same request is sent again. The retry count, the callback and
	/// the ignored codes stay.
	/// </summary>
	public void reset()
	{
		retcode = (int)MB_NETWORK_HTTP_ERROR.UNKNOWN;
		api = null;
		uid = null;
		retmsg = null;
		retdata = null;
	}
}

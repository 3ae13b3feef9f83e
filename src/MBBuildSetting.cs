using System;

/// <summary>
/// Build flags and server settings. The web server comes from the environment variable
/// GAME_SERVER_URL (default: this machine); the TCP server starts on this machine too and is
/// replaced by the address that the login and room-server replies give.
/// </summary>
public static class MBBuildSetting
{
	public enum NetworkType
	{
		DEV = 0,
		QA,
		REAL,
	}

	public const string DEFAULT_GAME_SERVER_URL = "http://127.0.0.1:18080/";

	// The client version sent with every request and compared by the version check.
	public const string GAME_VERSION		= "1.0.0";
	public const int c_WEBAPIVer			= 1;

	public static int NETWORK_TYPE			= (int)NetworkType.REAL;
	public static string KAKAO_SERVERTYPE	= "real";

	public static readonly string c_WebServerUrl = ReadWebServerUrl();

	public static string NETWORK_TCP_IP			= "127.0.0.1";
	public static int NETWORK_TCP_PORT			= 18081;
	public static string NETWORK_TCP_SERVERNAME	= string.Empty;

	// When set, the TCP address above is kept and the one in the server replies is ignored.
	public static bool IS_UserSettingIP			= false;

	public static bool IS_DEBUG_MODE			= false;
	public static bool IS_DEBUG_LOG_MODE_SAVE	= false;
	public static bool DEV_SETTING				= false;
	// Test build: the options show their developer buttons (environment variable GAME_TEST_OPTION=1).
	public static bool TEST_OPTION				= Environment.GetEnvironmentVariable("GAME_TEST_OPTION") == "1";
	public static bool IS_DoNotSendSNSMessage	= false;

	// Paid build: the store is initialised and purchases go through it.
	public const bool IS_FREE_SHOP				= false;

	private static string ReadWebServerUrl()
	{
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");

		if (string.IsNullOrEmpty(url))
			url = DEFAULT_GAME_SERVER_URL;

		if (!url.EndsWith("/"))
			url += "/";

		return url;
	}
}

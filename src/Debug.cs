using UnityEngine;

/// <summary>
/// The game's own log front: a global class that the game's files reach as <c>Debug</c> in place of
/// UnityEngine.Debug. Every call writes to UnityEngine.Debug.
/// </summary>
public static class Debug
{
	public static void Log(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	// The text is wrapped in a rich-text colour tag, as Unity's console shows it.
	public static void Log(MBDebug.TEXT_COLOR color, string message)
	{
		UnityEngine.Debug.Log(string.Format("<color={0}>{1}</color>", MBDebug.ToColorName(color), message));
	}

	public static void Log1(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void Log4(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void Log5(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void LogRed(object message)
	{
		Log(MBDebug.TEXT_COLOR.RED, message == null ? "Null" : message.ToString());
	}

	public static void LogError(object message)
	{
		UnityEngine.Debug.LogError(message);
	}

	public static void LogWarning(object message)
	{
		UnityEngine.Debug.LogWarning(message);
	}

	// Device-side log: also kept in the save list of MBLogFileManager when log saving is on.
	public static void DeviceLog(string message)
	{
		UnityEngine.Debug.Log(message);

		if (MBBuildSetting.IS_DEBUG_LOG_MODE_SAVE)
		{
			MBLogFileManager.Instance().SetAddFileList("DeviceLog", message);
		}
	}
}

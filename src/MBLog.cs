using UnityEngine;

/// <summary>
/// One entry of the on-screen log.
/// </summary>
public class MBLog
{
	public string message;
	public string stackTrace;
	public LogType type;
	public int logCnt;
}

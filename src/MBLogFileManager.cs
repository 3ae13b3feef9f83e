using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Collects error notes (a tag and a text each) and writes them to a log file under
/// persistentDataPath.
/// </summary>
public class MBLogFileManager
{
	private static MBLogFileManager _instance;

	private List<string> m_listLog = new List<string>();

	public static MBLogFileManager Instance()
	{
		if (_instance == null)
			_instance = new MBLogFileManager();

		return _instance;
	}

	public void SetAddFileList(string strTag, string strText)
	{
		m_listLog.Add(string.Format("[{0}] {1}: {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), strTag, strText));
	}

	/// <summary>
	/// Appends the collected notes to the log file. bClear (default) empties the list after
	/// writing.
	/// </summary>
	public void SaveList(bool bClear = true)
	{
		if (m_listLog.Count == 0)
			return;

		try
		{
			File.AppendAllLines(Path.Combine(Application.persistentDataPath, "MBLog.txt"), m_listLog);
		}
		catch (IOException e)
		{
			UnityEngine.Debug.LogWarning("MBLogFileManager save failed: " + e.Message);
			return;
		}

		if (bClear)
			m_listLog.Clear();
	}
}

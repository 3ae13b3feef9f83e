using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Named time stamps kept in a small file under persistentDataPath. A record counts as present
/// until remainTime seconds have passed since it was made.
/// </summary>
public class TimeRecord
{
	private string m_strFileName;
	private Dictionary<string, long> m_dicRecord = new Dictionary<string, long>();

	// Lifetime of a record in seconds.
	public long remainTime;

	public TimeRecord(string strFileName, long lRemainTime)
	{
		m_strFileName = strFileName;
		remainTime = lRemainTime;
		Load();
	}

	private string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, m_strFileName); }
	}

	public void Record(string key)
	{
		m_dicRecord[key] = MBUtil.UnixTimeNow();
		Save();
	}

	public bool HasRecord(string key)
	{
		long recordTime;
		if (!m_dicRecord.TryGetValue(key, out recordTime))
			return false;

		if (MBUtil.UnixTimeNow() - recordTime >= remainTime)
		{
			Remove(key);
			return false;
		}

		return true;
	}

	// Seconds since the record was made; 0 when there is none.
	public long PassTime(string key)
	{
		long recordTime;
		if (!m_dicRecord.TryGetValue(key, out recordTime))
			return 0;

		return MBUtil.UnixTimeNow() - recordTime;
	}

	/// <summary>Records the key when on, forgets it when off.</summary>
	public void Mark(string key, bool on)
	{
		if (on)
			Record(key);
		else
			Remove(key);
	}

	public void Remove(string key)
	{
		if (m_dicRecord.Remove(key))
			Save();
	}

	public void Clear()
	{
		m_dicRecord.Clear();
		Save();
	}

	private void Load()
	{
		m_dicRecord.Clear();

		try
		{
			if (!File.Exists(FilePath))
				return;

			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.LastIndexOf('\t');
				long time;
				if (tab > 0 && long.TryParse(line.Substring(tab + 1), out time))
					m_dicRecord[line.Substring(0, tab)] = time;
			}
		}
		catch (IOException e)
		{
			Debug.LogWarning("TimeRecord load failed: " + e.Message);
		}
	}

	private void Save()
	{
		try
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, long> pair in m_dicRecord)
				lines.Add(pair.Key + "\t" + pair.Value);

			File.WriteAllLines(FilePath, lines.ToArray());
		}
		catch (IOException e)
		{
			Debug.LogWarning("TimeRecord save failed: " + e.Message);
		}
	}
}

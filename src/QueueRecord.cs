using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The last few entries of a sequence (oldest first), kept in a small file under
/// persistentDataPath.
/// </summary>
public class QueueRecord
{
	private string m_strFileName;
	private int m_nMaxCount;

	public Queue<string> m_queueRecord = new Queue<string>();

	public QueueRecord(string strFileName, int nMaxCount)
	{
		m_strFileName = strFileName;
		m_nMaxCount = nMaxCount;
		Load();
	}

	private string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, m_strFileName); }
	}

	// Adds an entry; past the maximum the oldest entry goes.
	public void Record(string value)
	{
		m_queueRecord.Enqueue(value);

		while (m_queueRecord.Count > m_nMaxCount)
			m_queueRecord.Dequeue();

		Save();
	}

	public void Clear()
	{
		m_queueRecord.Clear();
		Save();
	}

	private void Load()
	{
		m_queueRecord.Clear();

		try
		{
			if (File.Exists(FilePath))
			{
				foreach (string line in File.ReadAllLines(FilePath))
				{
					if (line.Length > 0)
						m_queueRecord.Enqueue(line);
				}
			}
		}
		catch (IOException e)
		{
			Debug.LogWarning("QueueRecord load failed: " + e.Message);
		}
	}

	private void Save()
	{
		try
		{
			File.WriteAllLines(FilePath, m_queueRecord.ToArray());
		}
		catch (IOException e)
		{
			Debug.LogWarning("QueueRecord save failed: " + e.Message);
		}
	}
}

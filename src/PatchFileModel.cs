/*
 * Describes a patch as named entries with version and size and stores it as plain text with one
 * value per line. SavePatchFile writes patch version, total size and entry count, then name,
 * version and size for each entry; LoadPatchFile reads the same order back, so the two must change
 * together.
 */
using UnityEngine;
using System;
using System.IO;

public class PatchAssetInfo
{
	public string strName;
	public int nVersion;
	public long nSize;

	public PatchAssetInfo(string _strName, int _nVersion, long _nSize)
	{
		this.strName = _strName;
		this.nVersion = _nVersion;
		this.nSize = _nSize;
	}
}

public class PatchAssetBundleInfo
{
	public int nPatchVersion;
	public long nTotalSize;

	public System.Collections.Generic.Dictionary<string, PatchAssetInfo> dicPatchInfo = new System.Collections.Generic.Dictionary<string, PatchAssetInfo>();

	public PatchAssetBundleInfo() { }

	public void SavePatchFile(string strSaveDir, int nVersion)
	{
		// The directory is joined without a separator, so strSaveDir needs its trailing slash;
		// version 3 gives the name with "_3" before the extension.
		string strSaveFile = strSaveDir + MBConst.PATCH_FILE_NAME + "_" + nVersion.ToString() + MBConst.PATCH_FILE_EXTENSION;

		FileStream fs = new FileStream(strSaveFile, FileMode.Create, FileAccess.Write);
		StreamWriter sw = new StreamWriter(fs);

		sw.WriteLine(nPatchVersion);
		sw.WriteLine(nTotalSize);
		sw.WriteLine(dicPatchInfo.Count);

		foreach(System.Collections.Generic.KeyValuePair<string, PatchAssetInfo> kvp in dicPatchInfo)
		{
			sw.WriteLine(kvp.Value.strName);
			sw.WriteLine(kvp.Value.nVersion);
			sw.WriteLine(kvp.Value.nSize);
		}

		sw.Close();
		fs.Close();
	}
	
	public void LoadPatchFile(byte[] bytes)
	{
		Stream fs = new MemoryStream(bytes);
		
		StreamReader sr = new StreamReader(fs);
		
		nPatchVersion = System.Convert.ToInt32(sr.ReadLine());
		nTotalSize = System.Convert.ToInt64(sr.ReadLine());
		// The count line decides how many three-line entries follow; a short file makes Convert
		// fail on a null line.
		int nCount = System.Convert.ToInt32(sr.ReadLine());

		dicPatchInfo.Clear();

		for(int i = 0; i < nCount; i++)
		{
			PatchAssetInfo _info = new PatchAssetInfo(sr.ReadLine(), System.Convert.ToInt32(sr.ReadLine()), System.Convert.ToInt64(sr.ReadLine()));
			// Entries are keyed by name and Add throws on a repeated name, so a list naming one
			// asset twice fails to load.
			dicPatchInfo.Add(_info.strName, _info);
		}

		sr.Close();

		fs.Close();
	}
}

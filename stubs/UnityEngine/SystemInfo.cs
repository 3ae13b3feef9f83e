// Stand-in for UnityEngine.SystemInfo (Unity engine): plain values of this machine. The device id
// is made once and kept in PlayerPrefs.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		const string DeviceIdKey = "UnityEngine.SystemInfo.deviceUniqueIdentifier";

		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = PlayerPrefs.GetString(DeviceIdKey, null);
				if (string.IsNullOrEmpty(id))
				{
					id = Guid.NewGuid().ToString("N");
					PlayerPrefs.SetString(DeviceIdKey, id);
				}
				return id;
			}
		}

		public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

		// Megabytes, as Unity gives them.
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		// No graphics device: 0 MB.
		public static int graphicsMemorySize { get { return 0; } }
	}
}

// Stand-in for UnityEngine.Application (Unity engine): plain values for this machine; Quit asks the frame
// loop to stop (EngineHost.QuitRequested); OpenURL opens nothing.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static void Quit() { EngineHost.QuitRequested = true; }
		public static void Quit(int exitCode) { EngineHost.QuitRequested = true; }

		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// <summary>The folder holding the data folder (EngineHost.DataPath is its "Resources" folder).</summary>
		public static string dataPath
		{
			get { return Path.GetDirectoryName(Path.GetFullPath(EngineHost.DataPath).TrimEnd('/', '\\')); }
		}

		/// <summary>The device's own files: beside the PlayerPrefs file in a folder named after it.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Path.ChangeExtension(PlayerPrefs.FilePath, null) + "-files";
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void OpenURL(string url) { }
	}
}

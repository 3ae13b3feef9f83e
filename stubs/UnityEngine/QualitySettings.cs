// Stand-in for UnityEngine.QualitySettings (Unity engine): a quality level and vSync kept as set.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static readonly string[] s_Names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int s_Level = 3;

		public static string[] names { get { return (string[])s_Names.Clone(); } }
		public static int vSyncCount { get; set; } = 1;

		public static int GetQualityLevel() { return s_Level; }

		public static void SetQualityLevel(int index)
		{
			if (index < 0) index = 0;
			if (index >= s_Names.Length) index = s_Names.Length - 1;
			s_Level = index;
		}
	}
}

// Stand-in for UnityEngine.Screen, Resolution and SleepTimeout (Unity engine): a 1280x720 screen
// that keeps what the game sets.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString()
		{
			return width + " x " + height + " @ " + refreshRate + "Hz";
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		static int s_Width = 1280;
		static int s_Height = 720;
		static bool s_FullScreen = true;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static bool fullScreen { get { return s_FullScreen; } set { s_FullScreen = value; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static Resolution currentResolution
		{
			get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; }
		}

		public static Rect safeArea { get { return new Rect(0f, 0f, s_Width, s_Height); } }

		// The new size shows in width/height at once (Unity applies it at the end of the frame).
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
			s_FullScreen = fullscreen;
		}

		// Puts the screen back to its start values (for a test that boots again).
		internal static void ResetState()
		{
			s_Width = 1280;
			s_Height = 720;
			s_FullScreen = true;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}

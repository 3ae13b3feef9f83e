// Stand-in for UnityEngine.GUI (Unity engine, immediate-mode GUI as called from OnGUI): nothing is
// drawn and no button is ever pressed; fields give back the text and value they were passed.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;

		public static void Box(Rect position, string text) { }
		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
		public static string TextArea(Rect position, string text) { return text; }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
	}
}

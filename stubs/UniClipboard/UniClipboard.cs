// Stand-in for the UniClipboard plug-in (the device clipboard): the text is kept in a static field.
public class UniClipboard
{
	private static string s_text = string.Empty;

	public static void SetText(string text)
	{
		s_text = text ?? string.Empty;
	}
}

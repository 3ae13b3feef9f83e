using UnityEngine;

/// <summary>
/// Immediate-mode GUI helpers for the developer panels.
/// </summary>
public static class MBGUI
{
	public static string TextArea(Rect rect, string text)
	{
		return GUI.TextArea(rect, text == null ? string.Empty : text);
	}
}

// Stand-in for NGUI's NGUIText: the text alignment enum and the plain text measuring the labels use
// (no font: a narrow character is half the font size wide, a wide (CJK) one the full size).
using System;
using System.Text;

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}

	/// <summary>Removes NGUI's inline symbols: [rrggbb], [rrggbbaa], [-], [b], [/b], [i], [/i], [u], [/u], [s], [/s], [sub], [/sub], [sup], [/sup], [c], [/c], [url=..], [/url].</summary>
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text)) return text ?? string.Empty;
		StringBuilder sb = new StringBuilder(text.Length);
		int i = 0;
		while (i < text.Length)
		{
			if (text[i] == '[')
			{
				int len = SymbolLength(text, i);
				if (len > 0) { i += len; continue; }
			}
			sb.Append(text[i]);
			i++;
		}
		return sb.ToString();
	}

	private static int SymbolLength(string text, int i)
	{
		int close = text.IndexOf(']', i + 1);
		if (close < 0) return 0;
		string inner = text.Substring(i + 1, close - i - 1);
		switch (inner)
		{
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
			case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "/url":
				return close - i + 1;
		}
		if (inner.StartsWith("url=")) return close - i + 1;
		if (inner.Length == 6 || inner.Length == 8)
		{
			foreach (char c in inner)
				if (!Uri.IsHexDigit(c)) return 0;
			return close - i + 1;
		}
		return 0;
	}

	/// <summary>The width of one line of plain text at the given size and spacing.</summary>
	public static float MeasureLine(string line, int fontSize, int spacingX)
	{
		float w = 0f;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			w += IsWide(c) ? fontSize : fontSize * 0.5f;
			if (i > 0) w += spacingX;
		}
		return w;
	}

	private static bool IsWide(char c)
	{
		return (c >= 0x1100 && c <= 0x11FF) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
			|| (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFF00 && c <= 0xFF60);
	}
}

/// <summary>
/// Holds the text colours that Debug.Log(TEXT_COLOR, string) writes with.
/// </summary>
public static class MBDebug
{
	public enum TEXT_COLOR
	{
		RED,
		ORANGE,
		BRIGET_BLUE,
	}

	public static string ToColorName(TEXT_COLOR color)
	{
		switch (color)
		{
			case TEXT_COLOR.RED:			return "red";
			case TEXT_COLOR.ORANGE:			return "orange";
			case TEXT_COLOR.BRIGET_BLUE:	return "#00BFFF";
		}
		return "white";
	}
}

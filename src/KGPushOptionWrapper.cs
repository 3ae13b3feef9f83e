using Kakaogame.SDK;

/// <summary>
/// Which push option (day or night) a push setting call is about.
/// </summary>
public class KGPushOptionWrapper
{
	public KGPushOption pushType = KGPushOption.DAY;
}

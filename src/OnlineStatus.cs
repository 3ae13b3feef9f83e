/// <summary>
/// The client's online flag as the server takes it (an int).
/// </summary>
public static class OnlineStatus
{
	public const int Off = 0;
	public const int On = 1;
}

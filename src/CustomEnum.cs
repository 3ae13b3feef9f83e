namespace CustomEnum
{
	/// <summary>
	/// The opening-money id of a channel; NEW_CHALLENGER is the channel open to new players.
	/// </summary>
	public enum MB_GAME_MONEY_ID
	{
		NEW_CHALLENGER = 0,
	}

	/// <summary>
	/// Channel numbers as MB_TYPE_CHANNEL counts them: CHANNEL_1 is the beginners' channel.
	/// </summary>
	public enum CHANNEL_ID
	{
		CHANNEL_1 = 1,
	}
}

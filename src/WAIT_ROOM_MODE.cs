/// <summary>
/// Waiting-room modes, from the channel view to a direct game, numbered 0 to 3.
/// </summary>
public enum WAIT_ROOM_MODE
{
	eChannel = 0,
	eWaitRoom = 1,
	ePickRoom = 2,
	eDirectGame = 3,
}

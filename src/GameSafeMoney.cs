/// <summary>
/// The game money kept safe during a game (FuncGameSafeMoney): the channel of the game in
/// progress and the money and safe money before and after it.
/// </summary>
public class GameSafeMoney
{
	public int current_ingame_channel;

	public double last_game_money;

	public double last_game_safe_money;

	public double update_game_money;

	public double update_game_safe_money;
}

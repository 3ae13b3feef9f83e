/// <summary>
/// Developer console of the main frame, updated every frame. It holds no commands in this build,
/// so an update has nothing to do.
/// </summary>
public class MBConsole
{
	public void Update()
	{
	}
}

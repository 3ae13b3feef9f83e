// Stand-in for the Singular attribution SDK (class SingularSDK): accepts the calls and sends nothing.
public class SingularSDK
{
	public static void InitializeSingularSDK()
	{
	}

	public static void Event(string name)
	{
	}

	public static void Event(string name, params object[] args)
	{
	}
}

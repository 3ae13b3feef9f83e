/// <summary>
/// Holder of the AES helper that the main menu keeps an instance of.
/// </summary>
public class AESENC
{
	public class AES
	{
	}
}

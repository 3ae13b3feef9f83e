/// <summary>
/// Server result that carries one building card, and the points the request added.
/// </summary>
public class MBCardInfoNetworkResult : NetResponse
{
	public MBInfoCard m_infoCard;
	public int add_point;
}

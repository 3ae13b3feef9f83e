/// <summary>
/// The player's VIP state (vip_chk): type (0 = none), the money checked and still needed for the
/// next step, and the VIP time span (unix seconds).
/// </summary>
public class VIPInfo
{
	public int type;

	public int chk_money;

	public int next_need_money;

	public double start_time;

	public double expire_time;
}

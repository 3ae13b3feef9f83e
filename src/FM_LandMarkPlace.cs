/// <summary>
/// Landmark placement kinds; only Landmark exists.
/// </summary>
public enum FM_LandMarkPlace
{
	Landmark = 0,
}

/// <summary>
/// Menu tutorial balloons; Null is -1, and the others count up from 0.
/// </summary>
public enum FM_MENU_TUTOBALLOON
{
	Null = -1,
	Scene010_0 = 0,
	Scene010_1,
	Scene011_0,
	Scene011_1,
	Scene011_2,
	Scene011_3,
	Scene011_4,
	Scene011_5,
	Scene011_6,
	Scene011_7,
	Scene011_8,
	shop_0,
	shop_1,
}

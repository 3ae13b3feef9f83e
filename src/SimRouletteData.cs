/// <summary>
/// Land ids on the in-game tutorial board that the tutorial script builds on: the land that gets
/// the cabin and the land that hosts the olympics.
/// </summary>
public enum SimRouletteData
{
	TUTO_CABIN_ID	= 1,
	TUTO_OLYPIC_ID	= 3,
}

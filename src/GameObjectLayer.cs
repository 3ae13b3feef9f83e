/// <summary>
/// Unity layer numbers.
/// </summary>
public enum GameObjectLayer
{
	InfoPrice = 8,
	Label_Link = 9,
}

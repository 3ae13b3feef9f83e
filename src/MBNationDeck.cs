using System.Collections.Generic;

/// <summary>
/// The nations that have a building deck, in deck order (every nation of the board, three slots
/// each). A nation's index in this list is its deck index.
/// </summary>
public static class MBNationDeck
{
	public static List<MB_NATION> nationList = CreateList();

	private static List<MB_NATION> CreateList()
	{
		List<MB_NATION> list = new List<MB_NATION>();
		for (MB_NATION nation = MB_NATION.South_Korea; nation < MB_NATION.MAX; nation++)
		{
			list.Add(nation);
		}
		return list;
	}

	/// <summary>
	/// -1 for a nation without a deck.
	/// </summary>
	public static int GetIndex(MB_NATION nation)
	{
		return nationList.IndexOf(nation);
	}

	/// <summary>
	/// The nation code at a deck index; 0 (NULL) outside the list.
	/// </summary>
	public static int GetNationCode(int index)
	{
		if (index < 0 || index >= nationList.Count)
		{
			return (int)MB_NATION.NULL;
		}
		return (int)nationList[index];
	}

	public static bool Contanins(MB_NATION nation)
	{
		return nationList.Contains(nation);
	}
}

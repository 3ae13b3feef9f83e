using System.Collections.Generic;

/// <summary>
/// The player's state of one card collection: which of its cards are in his card book, whether
/// its reward was taken, and the "new" mark once it became complete.
/// </summary>
public class MBInfoCardCollection
{
	private MBCardCollection m_data;

	private int m_nCollectedCount;

	public bool isRewarded;

	public bool tagNew;

	public MBInfoCardCollection(MBCardCollection data)
	{
		m_data = data;
	}

	public MBCardCollection GetData()
	{
		return m_data;
	}

	/// <summary>
	/// Counts the collection's cards that are in the card book; one that just became complete is
	/// marked new.
	/// </summary>
	public void CheckCollectionList(HashSet<MBCard> setCardBook)
	{
		bool wasCollected = IsCollected();
		m_nCollectedCount = 0;
		foreach (int cardId in m_data.m_listCardId)
		{
			MBCard card = MBCard.GetCardById(cardId);
			if (card != null && setCardBook.Contains(card))
			{
				m_nCollectedCount++;
			}
		}
		if (!wasCollected && IsCollected() && !isRewarded)
		{
			tagNew = true;
		}
	}

	public bool IsCollected()
	{
		return m_data.m_listCardId.Count > 0 && m_nCollectedCount >= m_data.m_listCardId.Count;
	}
}

using System.Collections.Generic;

/// <summary>
/// A stack that can also be read by index and have any element removed. Index 0 is the bottom,
/// index Count - 1 the top (the one Peek returns).
/// </summary>
public class MBStack<T>
{
	private List<T> m_list = new List<T>();

	public int Count
	{
		get { return m_list.Count; }
	}

	public void Push(T item)
	{
		m_list.Add(item);
	}

	public T Pop()
	{
		if (m_list.Count == 0)
			return default(T);

		T top = m_list[m_list.Count - 1];
		m_list.RemoveAt(m_list.Count - 1);
		return top;
	}

	public T Peek()
	{
		if (m_list.Count == 0)
			return default(T);

		return m_list[m_list.Count - 1];
	}

	public T ElementAt(int index)
	{
		if (index < 0 || index >= m_list.Count)
			return default(T);

		return m_list[index];
	}

	public bool Remove(T item)
	{
		return m_list.Remove(item);
	}

	public void Clear()
	{
		m_list.Clear();
	}

	public List<T> GetList()
	{
		return m_list;
	}
}

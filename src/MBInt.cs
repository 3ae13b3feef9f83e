using System;

/// <summary>
/// An int that tells its listeners when its value is set.
/// </summary>
public class MBInt
{
	private int m_nVal;

	// Called with the new value every time Val is set.
	public Action<int> m_onChangeDelegate;

	public MBInt()
	{
	}

	public MBInt(int val)
	{
		m_nVal = val;
	}

	public int Val
	{
		get { return m_nVal; }
		set
		{
			m_nVal = value;

			if (m_onChangeDelegate != null)
				m_onChangeDelegate(m_nVal);
		}
	}

	public override string ToString()
	{
		return m_nVal.ToString();
	}
}

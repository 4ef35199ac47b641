/*
 * Draws array items in random order, each once per pass, by a Fisher–Yates swap that shrinks the
 * undrawn range.
 */
using System;

[Serializable]
public class ShuffleBag<T>
{
	
	System.Random m_random;
	T[] m_bag;
	int m_cursor = -1;

	public ShuffleBag(params T[] array)
	{
		m_random = new System.Random();
		m_bag = array;
		m_cursor = m_bag.Length - 1;
	}

	public T Next()
	{
		// Index 0 holds the pass's last item, so it is returned and the pass resets.
		if( m_cursor < 1 )
		{
			m_cursor = m_bag.Length - 1;
			return m_bag[0];
		}
		
		int i = m_random.Next(0, m_cursor + 1);
		T tmp = m_bag[i];
		m_bag[i] = m_bag[m_cursor];
		m_bag[m_cursor] = tmp;
		m_cursor--;

		return tmp;
	}
}

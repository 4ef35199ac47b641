/*
 * Hands out array elements in random order, giving each element once before any repeats, by
 * drawing lazily in the style of a Fisher–Yates shuffle. The caller's array is shuffled in place,
 * since only its reference is stored.
 */
using System;

public class ShuffleBag<T>
{
    private Random m_random;
    private T[] m_bag;
    /// <summary>
    /// Index of the last element not yet handed out in the current round; everything after it has
    /// been drawn.
    /// </summary>
    private int m_cursor = -1;

    public ShuffleBag(T[] array)
    {
        m_random = new Random();
        m_bag = array;
        m_cursor = m_bag.Length - 1;
    }

    public T Next()
    {
        // When one element is left it must be at index 0, so it is returned and a new round
        // starts. With 3 elements, draws pick from indices 0–2, then 0–1, then return index 0.
        if (m_cursor < 1)
        {
            m_cursor = m_bag.Length - 1;
            return m_bag[0];
        }

        // The upper bound of Random.Next is exclusive, so the cursor slot itself can be picked.
        var randomPosition = m_random.Next(0, m_cursor + 1);
        var current = m_bag[randomPosition];

        // Swapping the drawn element to the cursor moves it out of the range still eligible this
        // round.
        m_bag[randomPosition] = m_bag[m_cursor];
        m_bag[m_cursor] = current;

        m_cursor--;

        return current;
    }
}

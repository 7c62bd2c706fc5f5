namespace Allabex.Utilities;

using System;

/// <summary>
/// A fast pseudo-random generator (xorshift with period 2^128-1); not for cryptography. Seeded
/// from the clock unless a seed is given.
/// </summary>
public class FastRandom
{
    private const uint Y = 842502087, Z = 3579807591, W = 273326509;

    private uint m_x, m_y, m_z, m_w;

    public FastRandom() : this(Environment.TickCount)
    {
    }

    public FastRandom(int seed)
    {
        Reinitialise(seed);
    }

    /// <summary>
    /// Starts the sequence again from the seed.
    /// </summary>
    public void Reinitialise(int seed)
    {
        m_x = (uint)seed;
        m_y = Y;
        m_z = Z;
        m_w = W;
    }

    /// <summary>
    /// A number from lowerBound up to, not including, upperBound.
    /// </summary>
    public int Next(int lowerBound, int upperBound)
    {
        if (lowerBound > upperBound)
            throw new ArgumentOutOfRangeException(nameof(upperBound), "upperBound must be >= lowerBound");

        var t = m_x ^ (m_x << 11);
        m_x = m_y;
        m_y = m_z;
        m_z = m_w;
        m_w = m_w ^ (m_w >> 19) ^ t ^ (t >> 8);

        var range = (long)upperBound - lowerBound;
        return lowerBound + (int)((m_w & 0x7FFFFFFF) * (1.0 / (int.MaxValue + 1.0)) * range);
    }
}

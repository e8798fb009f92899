/*
 * Generates 32-bit pseudo-random numbers with the MT19937 Mersenne Twister. It keeps the 624-word
 * state in m_MT and the index of the next word to use in m_index. Without a seed it uses the low
 * 32 bits of the current UTC tick count.
 */
using UnityEngine;

public sealed class MersenneTwister
{
    private uint m_index;
    private const uint MAX_SEED_NUM = 624;
    /*
     * We need to save 624 random seed
     */

    private uint[] m_MT = new uint[MAX_SEED_NUM];

    public MersenneTwister()
    {
        init((uint)System.DateTime.UtcNow.Ticks);
    }

    public MersenneTwister(uint seed)
    {
        init(seed);
    }

    public void init(uint seed)
    {

        m_index = MAX_SEED_NUM;
        m_MT[0] = seed;
        for (uint i = 1; i < MAX_SEED_NUM; i++)
        {
            // Fills the state from the seed by the standard MT19937 recurrence, with uint
            // arithmetic wrapping modulo 2^32. Setting m_index to 624 forces a full regeneration
            // on the first rand call.
            m_MT[i] = 1812433253 * (m_MT[i - 1] ^ m_MT[i - 1] >> 30) + i;
        }
    }

    public uint rand()
    {
        uint y = 0x0;
        if (m_index >= MAX_SEED_NUM)
        {
            for (uint i = 0; i < MAX_SEED_NUM; ++i)
            {
                y = (m_MT[i] & 0x80000000) + (m_MT[(i + 1) % MAX_SEED_NUM] & 0x7fffffff);
                m_MT[i] = m_MT[(i + 397) % MAX_SEED_NUM] ^ y >> 1;

                /* if not even, apply bitmask 0x9908b0df */
                if (y % 2 != 0)
                {
                    m_MT[i] = m_MT[i] ^ 2567483615;
                }
            }
            m_index = 0;
        }
        y = m_MT[m_index++];

        /* ^ right_shift(y, 11) */
        y ^= (y >> 11);

        /* ^ (y << 7) &  0x9d2c5680 */
        y ^= (y << 7) & 0x9d2c5680;

        /* ^ (y << 15 & 0xefc60000 */
        y ^= (y << 15) & 0xefc60000;

        /* ^ (y >> 18) */
        y ^= (y >> 18);
        return y; /* finally return random number */

    }

    public uint rand(uint minValue, uint maxValue)
    {
        if (minValue < maxValue)
        {
            // The range is inclusive: rand(5, 10) is rand() % 6 + 5, which gives 5 to 10. Swapped
            // bounds give the same range.
            return rand() % (maxValue - minValue + 1) + minValue;
        }
        if (minValue > maxValue)
        {
            return rand() % (minValue - maxValue + 1) + maxValue;
        }
        return minValue;
    }

    public uint rand(uint maxValue)
    {
        return rand() % maxValue;
    }
}

/*
 * Draws integers from [min, max) without repetition. Each Next swaps a random pick to the end of
 * the live region and shrinks that region, as in a partial Fisher–Yates shuffle.
 */
using UnityEngine;

namespace Framework
{
    public class RandomSampler
    {
        private int[] m_values;

        //--------------------------------------
        public int sizeRemaining { get; private set; }

        //--------------------------------------
        public RandomSampler(int min, int max)
        {
            // If max is below min, the size is negative and the array allocation throws
            // OverflowException.
            sizeRemaining = max - min;

            // Initialize values
            m_values = new int[sizeRemaining];

            var value = min;
            for (int i = 0; i < sizeRemaining; ++i)
            {
                m_values[i] = value++;
            }
        }

        //--------------------------------------
        public int Next()
        {
            // With values [0,1,2] and index 0 picked, 0 is returned, the array becomes [2,1,0] and
            // only the first two remain live.
            var index = Random.Range(0, sizeRemaining);
            var value = m_values[index];
            m_values[index] = m_values[sizeRemaining - 1];
            m_values[sizeRemaining - 1] = value;
            sizeRemaining = sizeRemaining - 1;
            return value;
        }
    }
}

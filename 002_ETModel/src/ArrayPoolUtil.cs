/*
 * Maps an array length to a power-of-two size class, where bucket i holds arrays of length 2 << i:
 * 2, 4, 8, 16 and so on.
 */
using System.Buffers;

namespace ETModel
{
    internal class ArrayPoolUtil
    {
        public static int SelectBucketIndex(int bufferSize)
        {
            // Finds the highest set bit of (size-1)/2 by halving the search. For example, 17 gives
            // 8, which reduces to index 4, and bucket 4 holds length 32, the smallest power of two
            // not below 17.
            uint num = (uint) (bufferSize - 1) >> 1;
            int num2 = 0;
            if (num > 65535u)
            {
                num >>= 16;
                num2 = 16;
            }

            if (num > 255u)
            {
                num >>= 8;
                num2 += 8;
            }

            if (num > 15u)
            {
                num >>= 4;
                num2 += 4;
            }

            if (num > 3u)
            {
                num >>= 2;
                num2 += 2;
            }

            if (num > 1u)
            {
                num >>= 1;
                num2++;
            }

            return num2 + (int) num;
        }

        public static int GetMaxSizeForBucket(int binIndex)
        {
            int result = 2 << binIndex;
            return result;
        }
    }
}

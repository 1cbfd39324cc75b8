using System.Numerics;

namespace ETModel
{
    /// <summary>
    /// Bit flags and bit fields packed into an integer. index is the bit counted from the lowest
    /// (bit 0); a field of 'bits' bits starts at index. Callers use them as extensions too
    /// (value.SetBit(i) sets the bit in the local itself).
    /// </summary>
    public static class BitsHelper
    {
        public static bool CheckBit<T>(this T value, int index) where T : IBinaryInteger<T>
        {
            return ((value >> index) & T.One) == T.One;
        }

        public static void SetBit<T>(ref this T value, int index, bool flag = true) where T : struct, IBinaryInteger<T>
        {
            if (flag)
                value |= T.One << index;
            else
                value &= ~(T.One << index);
        }

        public static int GetBitsValue<T>(this T value, int index, int bits) where T : IBinaryInteger<T>
        {
            return int.CreateTruncating((value >> index) & ((T.One << bits) - T.One));
        }

        public static int GetBitsValue32(long value, int index, int bits)
        {
            return GetBitsValue(value, index, bits);
        }

        /// <summary>
        /// value with the field at index replaced by the low 'bits' bits of field.
        /// </summary>
        public static T SetBitsValue<T>(this T value, int index, int bits, int field) where T : IBinaryInteger<T>
        {
            T mask = ((T.One << bits) - T.One) << index;
            return (value & ~mask) | ((T.CreateTruncating(field) << index) & mask);
        }

        /// <summary>
        /// Number of set bits.
        /// </summary>
        public static int GetBitsCount<T>(this T value) where T : IBinaryInteger<T>
        {
            return int.CreateTruncating(T.PopCount(value));
        }

        /// <summary>
        /// Number of bits equal to bit.
        /// </summary>
        public static int GetBitsCount<T>(this T value, bool bit) where T : IBinaryInteger<T>
        {
            return bit ? GetBitsCount(value) : GetBitsCount(~value);
        }

        /// <summary>
        /// Lowest set bit at or above from, or -1.
        /// </summary>
        public static int FirstTrue<T>(T value, int from) where T : IBinaryInteger<T>
        {
            for (int i = from, width = GetBitsCount(T.AllBitsSet); i < width; i++)
            {
                if (CheckBit(value, i)) return i;
            }
            return -1;
        }

        /// <summary>
        /// Lowest clear bit at or above from, or -1.
        /// </summary>
        public static int FirstFalse<T>(T value, int from) where T : IBinaryInteger<T>
        {
            return FirstTrue(~value, from);
        }
    }
}

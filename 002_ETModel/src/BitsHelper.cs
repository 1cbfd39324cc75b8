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
            return int.CreateTruncating((value >> index) & FieldMask<T>(bits));
        }

        public static int GetBitsValue32(long value, int index, int bits)
        {
            return GetBitsValue(value, index, bits);
        }

        /// <summary>
        /// The low 'bits' bits set; a field as wide as T (FragmentValue32's 32 bits on an int) sets
        /// them all, where 1 << bits would wrap the shift and give no bits.
        /// </summary>
        private static T FieldMask<T>(int bits) where T : IBinaryInteger<T>
        {
            return bits <= 0 ? T.Zero : ((T.One << (bits - 1)) << 1) - T.One;
        }

        /// <summary>
        /// value with the field at index replaced by the low 'bits' bits of field.
        /// </summary>
        public static T SetBitsValue<T>(this T value, int index, int bits, int field) where T : IBinaryInteger<T>
        {
            T mask = FieldMask<T>(bits) << index;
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

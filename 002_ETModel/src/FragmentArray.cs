/*
 * Packs many small counters into a window of a long[] (FragmentArray) or an int[]
 * (FragmentArray32), each counter a fixed-width bit slot addressed by a number starting at 1.
 * FIELD_KEY turns a slot number into the array element, FIELD_INDEX turns it into the bit offset
 * inside that element, and Set, Get, Add and Sub read or rewrite that element through BitsHelper.
 * The structs hold the caller's array by reference, so every copy writes the same storage.
 * Whole-window methods such as Clear, IsEmpty, IsSameValue, CopyTo and ToArray work on raw
 * elements between Offset and Offset + Length.
 */
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// Slots of FragmentBits bits, numbered from 1, are packed m_MaxFragment per long. Example with
    /// bits 4: m_MaxFragment is 16 and m_MaxValue 15, no 1 is bits 0-3 of Array[Offset], no 16 is
    /// bits 60-63 of it, and no 17 starts Array[Offset + 1].
    /// </summary>
    public struct FragmentArray
    {
        /// <summary>
        /// The caller's array, not a copy, so struct copies and the caller all see the same slot
        /// values.
        /// </summary>
        public readonly long[] Array;
        public readonly int Offset;
        /// <summary>
        /// Counted in array elements, not slots; the window holds Length * m_MaxFragment slots.
        /// </summary>
        public readonly int Length;
        public readonly int FragmentBits;

        readonly int m_MaxValue;
        readonly int m_MaxFragment;
        ////////////////////////////////////////
        public FragmentArray(long[] array, int start, int length, int bits)
        {
            this.Array = array;
            this.Offset = start;
            this.Length = length;
            this.FragmentBits = bits;
            // Largest value a slot can hold. An int shift in C# uses only the low five bits of the
            // count, so bits 32 gives 1 << 32 == 1 and m_MaxValue 0.
            this.m_MaxValue = (1 << bits) - 1;
            // Slots per element, rounded down. With bits 5 that is 12 slots using 60 bits, and the
            // top 4 bits are never addressed.
            this.m_MaxFragment = 64 / bits;
        }
        public FragmentArray(long[] array, int start, int bits)
        {
            this.Array = array;
            this.Offset = start;
            // The window runs from start to the end of the array.
            this.Length = array.Length - start;
            this.FragmentBits = bits;
            this.m_MaxValue = (1 << bits) - 1;
            this.m_MaxFragment = 64 / bits;
        }
        public FragmentArray(long[] array, int bits)
        {
            this.Array = array;
            this.Offset = 0;
            this.Length = array.Length;
            this.FragmentBits = bits;
            this.m_MaxValue = (1 << bits) - 1;
            this.m_MaxFragment = 64 / bits;
        }
        ////////////////////////////////////////
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        int FIELD_INDEX(int no)
        {
            // Bit offset within the element: the 0-based slot number modulo slots per element,
            // times the slot width. Example with bits 4 and no 18: (17 % 16) * 4 = 4.
            return ((no - 1) % m_MaxFragment) * FragmentBits;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        int FIELD_KEY(int no)
        {
            // Element index: the 0-based slot number divided by slots per element, shifted by
            // Offset. Example with bits 4, Offset 2 and no 18: 17 / 16 + 2 = 3. The slot number
            // must be 1 or more.
            return ((no - 1) / m_MaxFragment) + Offset;
        }
        /// <summary>
        /// Read-modify-write: the whole element is read and passed to BitsHelper.SetBitsValue with
        /// the slot's bit offset and width, and the result replaces the element.
        /// </summary>
        public void Set(int no, int value)
        {
            int offset = FIELD_KEY(no);
            long data = Array[offset];
            Array[offset] = BitsHelper.SetBitsValue(data, FIELD_INDEX(no), FragmentBits, value);
        }
        public int Get(int no)
        {
            int offset = FIELD_KEY(no);
            return BitsHelper.GetBitsValue32(Array[offset], FIELD_INDEX(no), FragmentBits);
        }
        /// <summary>
        /// Returns the stored result. Example with bits 4: slot 13 plus 5 gives 18, clamped to 15;
        /// slot 2 plus -5 gives -3, clamped to 0.
        /// </summary>
        public int Add(int no, int value)
        {
            int offset = FIELD_KEY(no);
            int field_index = FIELD_INDEX(no);
            long data = Array[offset];
            // The result is clamped at 0 and at m_MaxValue, so it always fits in FragmentBits.
            value = System.Math.Max(BitsHelper.GetBitsValue32(data, field_index, FragmentBits) + value, 0);
            // The m_MaxValue > 0 test skips the upper clamp when the shift wrapped to 0, as with
            // bits 32.
            if (m_MaxValue > 0 && value > m_MaxValue) value = m_MaxValue;
            Array[offset] = BitsHelper.SetBitsValue(data, field_index, FragmentBits, value);
            return value;
        }
        /// <summary>
        /// Clamps only at 0 and returns the stored result; for example, slot 3 minus 5 stores 0.
        /// </summary>
        public int Sub(int no, int value)
        {
            int offset = FIELD_KEY(no);
            int field_index = FIELD_INDEX(no);
            long data = Array[offset];
            value = System.Math.Max(BitsHelper.GetBitsValue32(data, field_index, FragmentBits) - value, 0);
            Array[offset] = BitsHelper.SetBitsValue(data, field_index, FragmentBits, value);
            return value;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            // Zeroes only the window's elements and leaves the rest of the shared array alone.
            System.Array.Clear(Array, Offset, Length);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetArrayValue(int index)
        {
            // index is relative to Offset and counts elements, not slot numbers.
            return Array[Offset + index];
        }
        public bool IsEmpty()
        {
            // Checks whole elements, so a single non-zero slot anywhere in the window makes it
            // return false.
            for (int i = Offset; i < Offset + Length; ++i)
            {
                if (Array[i] != 0) return false;
            }
            return true;
        }
        /// <summary>
        /// Counts slots holding a value above 0 and skips zero elements without unpacking them.
        /// Example with bits 4: one element with slot 1 at 1, slot 3 at 3 and the rest 0 gives a
        /// count of 2.
        /// </summary>
        public int GetNonZeroCount()
        {
            int count = 0;
            for (int i = Offset; i < Offset + Length; ++i)
            {
                long value = Array[i];
                if (value != 0)
                {
                    // Only the used bits are scanned, so spare high bits left when 64 is not a
                    // multiple of FragmentBits are ignored.
                    int all_len = FragmentBits * m_MaxFragment;
                    for (int b = 0; b < all_len; b += FragmentBits)
                    {
                        if (BitsHelper.GetBitsValue32(value, b, FragmentBits) > 0)
                            ++count;
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// Compares raw elements position by position, so windows at different offsets or in
        /// different arrays match when their contents are equal.
        /// </summary>
        public bool IsSameValue(in FragmentArray other)
        {
            if (Length != other.Length || FragmentBits != other.FragmentBits)
                return false;

            for (int i = 0; i < Length; ++i)
            {
                if (Array[Offset + i] != other.Array[other.Offset + i])
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Copies nothing, without any signal, when length or slot width differs. Otherwise it
        /// writes into destination's array, which in does not prevent, because only the struct
        /// itself is read-only.
        /// </summary>
        public void CopyTo(in FragmentArray destination)
        {
            if (Length != destination.Length || FragmentBits != destination.FragmentBits)
                return;
            
            for (int i = 0; i < Length; ++i)
            {
                destination.Array[destination.Offset + i] = Array[Offset + i];
            }
        }
        /// <summary>
        /// Returns a new array holding just the window's elements, starting at index 0.
        /// </summary>
        public long[] ToArray()
        {
            long[] array = new long[Length];
            System.Array.Copy(Array, Offset, array, 0, Length);
            return array;
        }
    }
    /// <summary>
    /// Same layout and rules as FragmentArray but over int elements, so each element holds 32 /
    /// bits slots; with bits 3 that is 10 slots using 30 bits.
    /// </summary>
    public struct FragmentArray32
    {
        public readonly int[] Array;
        public readonly int Offset;
        public readonly int Length;
        public readonly int FragmentBits;

        readonly int m_MaxValue;
        readonly int m_MaxFragment;
        ////////////////////////////////////////
        public FragmentArray32(int[] array, int start, int length, int bits)
        {
            this.Array = array;
            this.Offset = start;
            this.Length = length;
            this.FragmentBits = bits;
            // With bits 32 the shift count wraps to 0, so m_MaxValue becomes 0 and Add's upper
            // clamp is skipped.
            this.m_MaxValue = (1 << bits) - 1;
            this.m_MaxFragment = 32 / bits;
        }
        public FragmentArray32(int[] array, int start, int bits)
        {
            this.Array = array;
            this.Offset = start;
            this.Length = array.Length - start;
            this.FragmentBits = bits;
            this.m_MaxValue = (1 << bits) - 1;
            this.m_MaxFragment = 32 / bits;
        }
        public FragmentArray32(int[] array, int bits)
        {
            this.Array = array;
            this.Offset = 0;
            this.Length = array.Length;
            this.FragmentBits = bits;
            this.m_MaxValue = (1 << bits) - 1;
            this.m_MaxFragment = 32 / bits;
        }
        ////////////////////////////////////////
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        int FIELD_INDEX(int no)
        {
            return ((no - 1) % m_MaxFragment) * FragmentBits;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        int FIELD_KEY(int no)
        {
            // Element index as in FragmentArray. With bits 8, no 5 maps to 4 / 4 + Offset, the
            // element after the first.
            return ((no - 1) / m_MaxFragment) + Offset;
        }
        public void Set(int no, int value)
        {
            int offset = FIELD_KEY(no);
            int data = Array[offset];
            Array[offset] = BitsHelper.SetBitsValue(data, FIELD_INDEX(no), FragmentBits, value);
        }
        public int Get(int no)
        {
            int offset = FIELD_KEY(no);
            return BitsHelper.GetBitsValue(Array[offset], FIELD_INDEX(no), FragmentBits);
        }
        /// <summary>
        /// Example with bits 8: slot 250 plus 10 gives 260, clamped to 255.
        /// </summary>
        public int Add(int no, int value)
        {
            int offset = FIELD_KEY(no);
            int field_index = FIELD_INDEX(no);
            int data = Array[offset];
            // The sum is clamped at 0 and at m_MaxValue, so it fits in FragmentBits bits.
            value = System.Math.Max(BitsHelper.GetBitsValue(data, field_index, FragmentBits) + value, 0);
            if (m_MaxValue > 0 && value > m_MaxValue) value = m_MaxValue;
            Array[offset] = BitsHelper.SetBitsValue(data, field_index, FragmentBits, value);
            return value;
        }
        public int Sub(int no, int value)
        {
            int offset = FIELD_KEY(no);
            int field_index = FIELD_INDEX(no);
            int data = Array[offset];
            value = System.Math.Max(BitsHelper.GetBitsValue(data, field_index, FragmentBits) - value, 0);
            Array[offset] = BitsHelper.SetBitsValue(data, field_index, FragmentBits, value);
            return value;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            System.Array.Clear(Array, Offset, Length);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetArrayValue(int index)
        {
            return Array[Offset + index];
        }
        public bool IsEmpty()
        {
            for (int i = Offset; i < Offset + Length; ++i)
            {
                if (Array[i] != 0) return false;
            }
            return true;
        }
        public int GetNonZeroCount()
        {
            int count = 0;
            for (int i = Offset; i < Offset + Length; ++i)
            {
                int value = Array[i];
                if (value != 0)
                {
                    // Only 32 / bits slots per non-zero element are read; with bits 5 that covers
                    // bits 0-29, and the top two bits are skipped.
                    int all_len = FragmentBits * m_MaxFragment;
                    for (int b = 0; b < all_len; b += FragmentBits)
                    {
                        if (BitsHelper.GetBitsValue(value, b, FragmentBits) > 0)
                            ++count;
                    }
                }
            }
            return count;
        }
        public bool IsSameValue(in FragmentArray32 other)
        {
            if (Length != other.Length || FragmentBits != other.FragmentBits)
                return false;

            for (int i = 0; i < Length; ++i)
            {
                if (Array[Offset + i] != other.Array[other.Offset + i])
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Same rule as FragmentArray.CopyTo: a mismatched length or width copies nothing.
        /// </summary>
        public void CopyTo(in FragmentArray32 destination)
        {
            if (Length != destination.Length || FragmentBits != destination.FragmentBits)
                return;
            
            for (int i = 0; i < Length; ++i)
            {
                destination.Array[destination.Offset + i] = Array[Offset + i];
            }
        }
        public int[] ToArray()
        {
            int[] array = new int[Length];
            System.Array.Copy(Array, Offset, array, 0, Length);
            return array;
        }
    }
}

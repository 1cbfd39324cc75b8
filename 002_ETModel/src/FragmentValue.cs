/*
 * Packs many small counters into 64-bit longs stored under string keys, so that each key holds 64
 * / bits slots of bits width each. A slot number, counted from 1, is mapped by FIELD_KEY to a key
 * made of the field key plus RadixHelper.UID of the long's index, and by FIELD_INDEX to a bit
 * offset inside that long; BitsHelper then reads or writes the slot. The same operations are
 * repeated for DObject, DData and Dictionary<string, long>, each through its own GetValue,
 * SetValue and RemoveValue helpers. Bulk methods work on whole longs: the first ceil(maxNo / slots
 * per long) keys, from index 0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// 分片数值。用这个工具可以将不需要完整长整型的数值存在一个长整型的某个区间
    /// bits可以是1,2,4,8,16,32
    /// </summary>
    public class FragmentValue
    {
        /// <summary>
        /// Prefix shared by every key this instance writes; Clear(DObject) relies on it to find
        /// them.
        /// </summary>
        private readonly string m_FieldKey;
        /// <summary>
        /// Width of one slot in bits, fixed for the life of the instance, so the layout of stored
        /// longs depends on it never changing for a given field key.
        /// </summary>
        private readonly int m_FragmentBits;
        /// <summary>
        /// Slots per long, by integer division: bits 4 gives 16 slots, bits 3 would give 21 slots
        /// and leave the top bit unused, and bits 0 throws DivideByZeroException.
        /// </summary>
        private readonly int m_MaxFragment;
        public int MaxValue { get; private set; }     //除了一个以外，每个字段的最大值

        /// <summary>
        /// Caches the concatenated key for each long index so repeated calls do not rebuild the
        /// string; entries are never removed, so it grows with the highest index used.
        /// </summary>
        private readonly Dictionary<int, string> m_KeyCache = new();

        public FragmentValue(string key, int bits = 1)
        {
            m_FieldKey = key;
            m_FragmentBits = bits;
            m_MaxFragment = 64 / m_FragmentBits;
            // The shift is done on a long so bits 32 does not wrap, and the result is capped at
            // int.MaxValue because slot values are handled as int.
            MaxValue = (int)Math.Min((1L << m_FragmentBits) - 1, int.MaxValue);
        }

        /// <summary>
        /// Builds the storage key for the long at a zero-based index on first use and returns the
        /// cached string afterwards.
        /// </summary>
        private string GetIndexKey(int index)
        {
            if (!m_KeyCache.TryGetValue(index, out string key))
            {
                key = m_FieldKey + RadixHelper.UID(index);
                m_KeyCache[index] = key;
            }
            return key;
        }

        /// <summary>
        /// Chooses which long holds slot no: with 16 slots per long, slots 1 to 16 use index 0 and
        /// slot 20 uses index (19 / 16) = 1.
        /// </summary>
        private string FIELD_KEY(int no) => GetIndexKey((no - 1) / m_MaxFragment);

        /// <summary>
        /// Bit offset of slot no inside its long: with bits 4, slot 20 sits at (19 % 16) * 4 = 48,
        /// i.e. bits 48 to 51.
        /// </summary>
        private int FIELD_INDEX(int no) => ((no - 1) % m_MaxFragment) * m_FragmentBits;

        /// <summary>
        /// Storage helpers for DObject; the public DObject methods reach the store only through
        /// these three.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static long GetValue(DObject obj, string key) => obj.GetLong(key);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SetValue(DObject obj, string key, long value) => obj.SetLong(key, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RemoveValue(DObject obj, string key) => obj.Remove(key);

        /// <summary>
        /// Read-modify-write of the whole long, changing only this slot's bits; unlike Add and Sub,
        /// value is passed on without clamping to 0..MaxValue.
        /// </summary>
        public void Set(DObject obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            SetValue(obj, key, BitsHelper.SetBitsValue(GetValue(obj, key), FIELD_INDEX(no), m_FragmentBits, value));
        }
        /// <summary>
        /// Returns the new slot value, not the amount added. With bits 2 (MaxValue 3), a stored 2
        /// plus 5 gives Math.Min(7, 3) = 3, and 3 is written and returned.
        /// </summary>
        public int Add(DObject obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            int index = FIELD_INDEX(no);
            long past = GetValue(obj, key);
            value = Math.Min(BitsHelper.GetBitsValue32(past, index, m_FragmentBits) + value, MaxValue);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        /// <summary>
        /// Returns the new slot value, floored at 0: a stored 2 minus 5 gives Math.Max(-3, 0) = 0.
        /// </summary>
        public int Sub(DObject obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            int index = FIELD_INDEX(no);
            long past = GetValue(obj, key);
            value = Math.Max(BitsHelper.GetBitsValue32(past, index, m_FragmentBits) - value, 0);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        public int Get(DObject obj, int no)
        {
            return BitsHelper.GetBitsValue32(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), m_FragmentBits);
        }

        /// <summary>
        /// Checks whole longs only. Example: with 16 slots per long, maxNo 20 gives (20 + 15) / 16
        /// = 2 keys; maxNo 0 gives 0 keys, so it returns true without reading anything.
        /// </summary>
        public bool IsEmpty(DObject obj, int maxNo = 1)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                if (GetValue(obj, GetIndexKey(i)) != 0) return false;
            }
            return true;
        }

        /// <summary>
        /// Removes the keys themselves, where Reset would keep them with value 0; this matters to
        /// Dump, which copies only keys the object contains.
        /// </summary>
        public void Clear(DObject obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                RemoveValue(obj, GetIndexKey(i));
            }
        }

        /// <summary>
        /// Matches by ordinal prefix only, so any key in the object that begins with this field key
        /// is removed, whatever its index.
        /// </summary>
        public void Clear(DObject obj)
        {
            foreach (string key in obj.MutableKeys)
            {
                if (key.StartsWith(m_FieldKey, StringComparison.Ordinal))
                {
                    RemoveValue(obj, key);
                }
            }
        }

        /// <summary>
        /// Writes 0 to each of the first maxKey longs, so the keys exist afterwards even if they
        /// were absent before.
        /// </summary>
        public void Reset(DObject obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                SetValue(obj, GetIndexKey(i), 0);
            }
        }

        /// <summary>
        /// Copies the raw packed longs, unchanged, into a new DData; each is stored under target's
        /// key for the same index i, so passing another FragmentValue renames the field, and with
        /// no target the keys stay as they are. Keys absent from obj are skipped rather than
        /// written as 0.
        /// </summary>
        public DData Dump(DObject obj, int maxNo, FragmentValue target = null)
        {
            if (target == null) { target = this; }
            DData res = new DData();
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; ++i)
            {
                var key = GetIndexKey(i);
                if (obj.Contains(key))
                {
                    SetValue(res, target.GetIndexKey(i), GetValue(obj, key));
                }
            }
            return res;
        }

        /// <summary>
        /// Returns one packed long per key, index 0 first, so the array has ceil(maxNo / slots per
        /// long) entries and each must be unpacked with the same bits.
        /// </summary>
        public long[] ToArray(DObject obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            long[] arr = new long[maxKey];
            for (int i = 0; i < maxKey; ++i)
            {
                var key = GetIndexKey(i);
                arr[i] = GetValue(obj, key);
            }
            return arr;
        }

        /// <summary>
        /// Counts slots holding a value above 0, skipping longs that are 0 as a whole.
        /// </summary>
        public int GetNonZeroCount(DObject obj, int maxNo)
        {
            int res = 0;
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; ++i)
            {
                var value = GetValue(obj, GetIndexKey(i));
                if (value != 0)
                {
                    // Every slot of a non-zero long is scanned, so slots past maxNo that share the
                    // last long are counted too: with 16 slots per long and maxNo 20, slots 1 to
                    // 32 are checked.
                    int endBits = m_FragmentBits * m_MaxFragment;
                    for (int j = 0; j < endBits; j += m_FragmentBits)
                    {
                        if (BitsHelper.GetBitsValue32(value, j, m_FragmentBits) > 0) res++;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Writes source.GetArrayValue(i) as the raw long for index i, for i from 0 to
        /// source.Length - 1; keys at higher indices are left as they were.
        /// </summary>
        public void Copy(DObject obj, in FragmentArray source)
        {
            for (int i = 0; i < source.Length; i++)
            {
                SetValue(obj, GetIndexKey(i), source.GetArrayValue(i));
            }
        }

        /// <summary>
        /// A missing key reads as 0 through QueryLong's default, so Get, Add and Sub on a fresh
        /// DData start from an empty long.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static long GetValue(DData obj, string key) => obj.QueryLong(key, 0L);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SetValue(DData obj, string key, long value) => obj.SetLong(key, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RemoveValue(DData obj, string key) => obj.Remove(key);

        public void Set(DData obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            SetValue(obj, key, BitsHelper.SetBitsValue(GetValue(obj, key), FIELD_INDEX(no), m_FragmentBits, value));
        }
        public int Add(DData obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            // Same offset that FIELD_INDEX computes; % and * share precedence and run left to
            // right, so this is ((no - 1) % m_MaxFragment) * m_FragmentBits.
            int index = (no - 1) % m_MaxFragment * m_FragmentBits;
            // Same read as GetValue(DData, key), missing keys giving 0.
            long past = obj.QueryLong(key, 0L);
            value = Math.Min(BitsHelper.GetBitsValue32(past, index, m_FragmentBits) + value, MaxValue);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        public int Sub(DData obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            int index = FIELD_INDEX(no);
            long past = GetValue(obj, key);
            value = Math.Max(BitsHelper.GetBitsValue32(past, index, m_FragmentBits) - value, 0);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        public int Get(DData obj, int no)
        {
            return BitsHelper.GetBitsValue32(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), m_FragmentBits);
        }

        public bool IsEmpty(DData obj, int maxNo = 1)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                if (GetValue(obj, GetIndexKey(i)) != 0) return false;
            }
            return true;
        }

        public void Clear(DData obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                RemoveValue(obj, GetIndexKey(i));
            }
        }

        public void Reset(DData obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                SetValue(obj, GetIndexKey(i), 0);
            }
        }

        public long[] ToArray(DData obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            long[] arr = new long[maxKey];
            for (int i = 0; i < maxKey; ++i)
            {
                var key = GetIndexKey(i);
                arr[i] = GetValue(obj, key);
            }
            return arr;
        }

        public int GetNonZeroCount(DData obj, int maxNo)
        {
            int res = 0;
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; ++i)
            {
                var value = GetValue(obj, GetIndexKey(i));
                if (value != 0)
                {
                    int endBits = m_FragmentBits * m_MaxFragment;
                    for (int j = 0; j < endBits; j += m_FragmentBits)
                    {
                        if (BitsHelper.GetBitsValue32(value, j, m_FragmentBits) > 0) res++;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// DData counterpart of Copy(DObject), with the same index-by-index overwrite.
        /// </summary>
        public void Copy(DData obj, in FragmentArray source)
        {
            for (int i = 0; i < source.Length; i++)
            {
                SetValue(obj, GetIndexKey(i), source.GetArrayValue(i));
            }
        }

        /// <summary>
        /// A missing key reads as 0 without adding it, so Get and IsEmpty leave the dictionary
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static long GetValue(Dictionary<string, long> obj, string key) => obj.TryGetValue(key, out long value) ? value : 0;

        /// <summary>
        /// The indexer adds the key or overwrites the existing entry, so Set, Add, Sub and Reset
        /// always leave the key present.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SetValue(Dictionary<string, long> obj, string key, long value) => obj[key] = value;

        /// <summary>
        /// Dictionary.Remove on a missing key just returns false, so Clear may be called on keys
        /// that were never written.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RemoveValue(Dictionary<string, long> obj, string key) => obj.Remove(key);

        public void Set(Dictionary<string, long> obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            SetValue(obj, key, BitsHelper.SetBitsValue(GetValue(obj, key), FIELD_INDEX(no), m_FragmentBits, value));
        }
        public int Add(Dictionary<string, long> obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            int index = FIELD_INDEX(no);
            long past = GetValue(obj, key);
            value = Math.Min(BitsHelper.GetBitsValue32(past, index, m_FragmentBits) + value, MaxValue);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        public int Sub(Dictionary<string, long> obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            int index = FIELD_INDEX(no);
            long past = GetValue(obj, key);
            value = Math.Max(BitsHelper.GetBitsValue32(past, index, m_FragmentBits) - value, 0);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        public int Get(Dictionary<string, long> obj, int no)
        {
            return BitsHelper.GetBitsValue32(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), m_FragmentBits);
        }

        public bool IsEmpty(Dictionary<string, long> obj, int maxNo = 1)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                if (GetValue(obj, GetIndexKey(i)) != 0) return false;
            }
            return true;
        }

        public void Clear(Dictionary<string, long> obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                RemoveValue(obj, GetIndexKey(i));
            }
        }

        public void Reset(Dictionary<string, long> obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                SetValue(obj, GetIndexKey(i), 0);
            }
        }

        public long[] ToArray(Dictionary<string, long> obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            long[] arr = new long[maxKey];
            for (int i = 0; i < maxKey; ++i)
            {
                var key = GetIndexKey(i);
                arr[i] = GetValue(obj, key);
            }
            return arr;
        }

        /// <summary>
        /// Same whole-long scan as the DObject version, with missing keys reading as 0 and so
        /// adding nothing.
        /// </summary>
        public int GetNonZeroCount(Dictionary<string, long> obj, int maxNo)
        {
            int res = 0;
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; ++i)
            {
                var value = GetValue(obj, GetIndexKey(i));
                if (value != 0)
                {
                    int endBits = m_FragmentBits * m_MaxFragment;
                    for (int j = 0; j < endBits; j += m_FragmentBits)
                    {
                        if (BitsHelper.GetBitsValue32(value, j, m_FragmentBits) > 0) res++;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Overwrites the first source.Length keys with the source longs, adding any that are
        /// missing.
        /// </summary>
        public void Copy(Dictionary<string, long> obj, in FragmentArray source)
        {
            for (int i = 0; i < source.Length; i++)
            {
                SetValue(obj, GetIndexKey(i), source.GetArrayValue(i));
            }
        }
    }

}

/*
 * Uses the same slot packing as the 64-bit variant but over 32-bit int words, so each stored value
 * is an int holding 32 / bits slots. A 1-based slot number picks a word key and a bit offset. The
 * word key is the field key plus a radix suffix of the word index. BitsHelper's int overloads then
 * read or rewrite only those bits. Each operation is written out for three stores (DObject, DData
 * and Dictionary<string, int>), each through private GetValue, SetValue and RemoveValue helpers.
 * Methods taking maxNo cover slots 1 to maxNo, rounded up to whole words.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// 分片数值。用这个工具可以将不需要完整整型的数值存在一个整型的某个区间
    /// bits可以是1,2,4,8,16
    /// </summary>
    public class FragmentValue32
    {
        /// <summary>
        /// Key prefix for every word of this field; word keys are this text followed by the word
        /// index's radix suffix.
        /// </summary>
        private readonly string m_FieldKey;
        /// <summary>
        /// Width of one slot in bits; the constructor has no default, unlike the 64-bit variant.
        /// </summary>
        private readonly int m_FragmentBits;
        /// <summary>
        /// Slots per int word: 32 with 1 bit, 8 with 4 bits, 2 with 16 bits.
        /// </summary>
        private readonly int m_MaxFragment;
        /// <summary>
        /// Largest per-slot value, (1 &lt;&lt; bits) - 1, for example 255 with 8 bits; Add
        /// saturates at it.
        /// </summary>
        public int MaxValue { get; private set; }     //除了一个以外，每个字段的最大值

        /// <summary>
        /// Maps word index to key string; it is filled lazily by GetIndexKey and never cleared.
        /// </summary>
        private readonly Dictionary<int, string> m_KeyCache = new();

        public FragmentValue32(string key, int bits)
        {
            m_FieldKey = key;
            m_FragmentBits = bits;
            m_MaxFragment = 32 / bits;
            MaxValue = (1 << bits) - 1;
        }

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
        /// With 8 bits there are 4 slots per word, so slots 1 to 4 use word 0 and slot 6 uses word
        /// (5 / 4) = 1.
        /// </summary>
        private string FIELD_KEY(int no) => GetIndexKey((no - 1) / m_MaxFragment);

        /// <summary>
        /// Slot 6 with 8 bits sits at (5 % 4) * 8 = 8, that is, bits 8 to 15 of word 1.
        /// </summary>
        private int FIELD_INDEX(int no) => ((no - 1) % m_MaxFragment) * m_FragmentBits;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetValue(DObject obj, string key) => obj.GetInt(key);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SetValue(DObject obj, string key, int value) => obj.SetInt(key, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RemoveValue(DObject obj, string key) => obj.Remove(key);


        /// <summary>
        /// Does a read-modify-write of a single word, so the other slots sharing the key keep their
        /// bits.
        /// </summary>
        public void Set(DObject obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            SetValue(obj, key, BitsHelper.SetBitsValue(GetValue(obj, key), FIELD_INDEX(no), m_FragmentBits, value));
        }
        /// <summary>
        /// Saturating add; with 8 bits, 250 plus 10 stores 255 and returns 255.
        /// </summary>
        public int Add(DObject obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            int index = FIELD_INDEX(no);
            int past = GetValue(obj, key);
            value = Math.Min(BitsHelper.GetBitsValue(past, index, m_FragmentBits) + value, MaxValue);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        /// <summary>
        /// Saturating subtract; the result never goes below 0, and the value actually stored is
        /// returned.
        /// </summary>
        public int Sub(DObject obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            int index = FIELD_INDEX(no);
            int past = GetValue(obj, key);
            value = Math.Max(BitsHelper.GetBitsValue(past, index, m_FragmentBits) - value, 0);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        public int Get(DObject obj, int no)
        {
            return BitsHelper.GetBitsValue(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), m_FragmentBits);
        }

        /// <summary>
        /// Returns true when every word for slots 1 to maxNo is 0; maxNo 1 inspects only the first
        /// word.
        /// </summary>
        public bool IsEmpty(DObject obj, int maxNo = 1)
        {
            // Ceiling division: 8 bits and maxNo 9 give (9 + 3) / 4 = 3 words.
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                if (GetValue(obj, GetIndexKey(i)) != 0) return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes word keys 0 to maxKey - 1 from obj.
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
        /// Removes any key of obj that starts with the field prefix under ordinal comparison,
        /// however many words exist.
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
        /// Zeroes the words but keeps the keys, so Contains still finds them afterwards.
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
        /// Builds a DData holding the raw int words present in obj, stored under target's keys for
        /// the same word index, or under this field's own keys when target is null.
        /// </summary>
        public DData Dump(DObject obj, int maxNo, FragmentValue32 target = null)
        {
            if (target == null) { target = this; }
            DData res = new DData();
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; ++i)
            {
                var key = GetIndexKey(i);
                if (obj.Contains(key))
                {
                    // Only the key name changes; the packed int is copied as is.
                    SetValue(res, target.GetIndexKey(i), GetValue(obj, key));
                }
            }
            return res;
        }

        /// <summary>
        /// Returns packed words, one per word index, not unpacked slot values.
        /// </summary>
        public int[] ToArray(DObject obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            int[] arr = new int[maxKey];
            for (int i = 0; i < maxKey; ++i)
            {
                var key = GetIndexKey(i);
                arr[i] = GetValue(obj, key);
            }
            return arr;
        }

        /// <summary>
        /// Counts slots with a value above zero in the words covering slots 1 to maxNo.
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
                    // Every slot of a non-zero word is checked, so slots past maxNo in the final
                    // word also count; for bits dividing 32, this bound is 32.
                    int endBits = m_FragmentBits * m_MaxFragment;
                    for (int j = 0; j < endBits; j += m_FragmentBits)
                    {
                        if (BitsHelper.GetBitsValue(value, j, m_FragmentBits) > 0) res++;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Copies source word by word into keys 0 to source.Length - 1; words beyond that keep
        /// their stored values.
        /// </summary>
        public void Copy(DObject obj, in FragmentArray32 source)
        {
            for (int i = 0; i < source.Length; i++)
            {
                SetValue(obj, GetIndexKey(i), source.GetArrayValue(i));
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetValue(DData obj, string key) => obj.QueryInt(key, 0);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SetValue(DData obj, string key, int value) => obj.SetInt(key, value);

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
            // Inline form of FIELD_INDEX; the operators group left to right, giving the same
            // offset.
            int index = (no - 1) % m_MaxFragment * m_FragmentBits;
            int past = obj.QueryInt(key, 0);
            value = Math.Min(BitsHelper.GetBitsValue(past, index, m_FragmentBits) + value, MaxValue);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        public int Sub(DData obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            int index = FIELD_INDEX(no);
            int past = GetValue(obj, key);
            value = Math.Max(BitsHelper.GetBitsValue(past, index, m_FragmentBits) - value, 0);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        public int Get(DData obj, int no)
        {
            return BitsHelper.GetBitsValue(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), m_FragmentBits);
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

        /// <summary>
        /// After removal, reads through QueryInt see 0 again.
        /// </summary>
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

        public int[] ToArray(DData obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            int[] arr = new int[maxKey];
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
                        if (BitsHelper.GetBitsValue(value, j, m_FragmentBits) > 0) res++;
                    }
                }
            }
            return res;
        }

        public void Copy(DData obj, in FragmentArray32 source)
        {
            for (int i = 0; i < source.Length; i++)
            {
                SetValue(obj, GetIndexKey(i), source.GetArrayValue(i));
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetValue(Dictionary<string, int> obj, string key) => obj.TryGetValue(key, out int value) ? value : 0;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SetValue(Dictionary<string, int> obj, string key, int value) => obj[key] = value;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RemoveValue(Dictionary<string, int> obj, string key) => obj.Remove(key);

        public void Set(Dictionary<string, int> obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            SetValue(obj, key, BitsHelper.SetBitsValue(GetValue(obj, key), FIELD_INDEX(no), m_FragmentBits, value));
        }
        public int Add(Dictionary<string, int> obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            int index = FIELD_INDEX(no);
            int past = GetValue(obj, key);
            value = Math.Min(BitsHelper.GetBitsValue(past, index, m_FragmentBits) + value, MaxValue);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        public int Sub(Dictionary<string, int> obj, int no, int value)
        {
            string key = FIELD_KEY(no);
            int index = FIELD_INDEX(no);
            int past = GetValue(obj, key);
            value = Math.Max(BitsHelper.GetBitsValue(past, index, m_FragmentBits) - value, 0);
            SetValue(obj, key, BitsHelper.SetBitsValue(past, index, m_FragmentBits, value));
            return value;
        }
        public int Get(Dictionary<string, int> obj, int no)
        {
            return BitsHelper.GetBitsValue(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), m_FragmentBits);
        }

        public bool IsEmpty(Dictionary<string, int> obj, int maxNo = 1)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                if (GetValue(obj, GetIndexKey(i)) != 0) return false;
            }
            return true;
        }

        public void Clear(Dictionary<string, int> obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                RemoveValue(obj, GetIndexKey(i));
            }
        }

        public void Reset(Dictionary<string, int> obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            for (int i = 0; i < maxKey; i++)
            {
                SetValue(obj, GetIndexKey(i), 0);
            }
        }

        public int[] ToArray(Dictionary<string, int> obj, int maxNo)
        {
            int maxKey = (maxNo + m_MaxFragment - 1) / m_MaxFragment;
            int[] arr = new int[maxKey];
            for (int i = 0; i < maxKey; ++i)
            {
                var key = GetIndexKey(i);
                arr[i] = GetValue(obj, key);
            }
            return arr;
        }

        /// <summary>
        /// Scans words 0 to maxKey - 1 and skips any that are 0 before unpacking.
        /// </summary>
        public int GetNonZeroCount(Dictionary<string, int> obj, int maxNo)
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
                        if (BitsHelper.GetBitsValue(value, j, m_FragmentBits) > 0) res++;
                    }
                }
            }
            return res;
        }

        public void Copy(Dictionary<string, int> obj, in FragmentArray32 source)
        {
            for (int i = 0; i < source.Length; i++)
            {
                SetValue(obj, GetIndexKey(i), source.GetArrayValue(i));
            }
        }
    }
}

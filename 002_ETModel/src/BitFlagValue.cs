/*
 * Keeps a numbered set of boolean flags as 64-bit words in a keyed store, one long per group of 64
 * flags. Each word's key is FieldKey plus a per-word suffix. Flag number no lives in word no >> 6
 * at bit no & 63, so flag 130 is bit 2 of word 2. The same operations are repeated for DObject,
 * DData and Dictionary<string, long>. Each region differs only in its private SetValue, GetValue
 * and RemoveValue overloads, which overload resolution picks by the store's type. Range methods
 * take maxNo, the highest flag number, and work on words 0 through maxNo >> 6.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System;

namespace ETModel
{
    public class BitFlagValue
    {
        /// <summary>
        /// Mask for the bit position inside one 64-bit word; 63 keeps the low six bits of a flag
        /// number.
        /// </summary>
        private const int MASK_BITS = 63;
        /// <summary>
        /// Shift count that matches MASK_BITS: 2^6 = 64 flags per word, so no &gt;&gt; 6 is the
        /// word index.
        /// </summary>
        private const int MASK_LENGTH = 6;
        private readonly string m_FieldKey;

        public string FieldKey => m_FieldKey;

        /// <summary>
        /// Maps a word index to its store key so each key string is built only once; GetIndexKey
        /// adds entries as they are first needed, and this class never removes them.
        /// </summary>
        private readonly Dictionary<int, string> m_KeyCache = new Dictionary<int, string>();

        /// <summary>
        /// cacheNum builds the keys for words 0 through cacheNum - 1 up front; with 0 or a negative
        /// value nothing is cached until a key is first used.
        /// </summary>
        public BitFlagValue(string key, int cacheNum = 1)
        {
            m_FieldKey = key;
            for (int i = 0; i < cacheNum; i++)
            {
                GetIndexKey(i);
            }
        }

        /// <summary>
        /// Key for a word index is FieldKey followed by RadixHelper.UID(index), stored in
        /// m_KeyCache after the first call so later calls return the same string.
        /// </summary>
        private string GetIndexKey(int index)
        {
            if (!m_KeyCache.TryGetValue(index, out var indexKey))
            {
                indexKey = m_FieldKey + RadixHelper.UID(index);
                m_KeyCache[index] = indexKey;
            }
            return indexKey;
        }

        /// <summary>
        /// Store key of the word that holds flag no; for example no = 64 gives word 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private string FIELD_KEY(int no)
        {
            return GetIndexKey(no >> MASK_LENGTH);
        }

        /// <summary>
        /// Bit position of flag no inside its word, always in 0..63.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int FIELD_INDEX(int no)
        {
            return no & MASK_BITS;
        }

        #region DynamicData
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void SetValue(DObject obj, string key, long value)
        {
            obj.SetLong(key, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static long GetValue(DObject obj, string key)
        {
            return obj.GetLong(key);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void RemoveValue(DObject obj, string key)
        {
            obj.Remove(key);
        }
        
        /// <summary>
        /// Reads the whole word, changes only bit FIELD_INDEX(no) through BitsHelper.SetBitsValue
        /// with width 1, and writes the word back, so the other 63 flags that share the word keep
        /// their values.
        /// </summary>
        public void Set(DObject obj, int no, bool flag = true)
        {
            string key = FIELD_KEY(no);
            SetValue(obj, key, BitsHelper.SetBitsValue(GetValue(obj, key), FIELD_INDEX(no), 1, flag ? 1 : 0));
        }

        /// <summary>
        /// Writes -1, which in two's complement has all 64 bits set, to every word up to maxNo
        /// &gt;&gt; 6. Flags above maxNo in the last word are therefore set too: maxNo = 70 sets
        /// flags 0 through 127.
        /// </summary>
        public void SetAll(DObject obj, int maxNo)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            for (int i = 0; i < total; i++)
            {
                SetValue(obj, GetIndexKey(i), -1);
            }
        }

        /// <summary>
        /// Extracts the single bit at FIELD_INDEX(no) from the word that holds no and compares it
        /// with 1.
        /// </summary>
        public bool Check(DObject obj, int no)
        {
            return BitsHelper.GetBitsValue32(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), 1) == 1;
        }

        /// <summary>
        /// Sums BitsHelper.GetBitsCount over whole words 0 through maxNo &gt;&gt; 6, so any bits in
        /// the last word above maxNo are counted as well.
        /// </summary>
        public int TotalTrue(DObject obj, int maxNo)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            int number = 0;
            for (int i = 0; i < total; i++)
            {
                number += BitsHelper.GetBitsCount(GetValue(obj, GetIndexKey(i)));
            }
            return number;
        }

        /// <summary>
        /// Scans words starting from the one that holds from. Only that first word is searched from
        /// bit from &amp; 63; later words are searched from bit 0. The bit found becomes a flag
        /// number by adding i * 64: from = 70 starts at word 1, bit 6, and a hit at bit 9 of word 2
        /// returns 137. Returns -1 when no word up to maxNo &gt;&gt; 6 yields a bit.
        /// </summary>
        public int FirstTrue(DObject obj, int maxNo, int from = 0)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            int start = from >> MASK_LENGTH;
            for (int i = start; i < total; i++)
            {
                int bit = BitsHelper.FirstTrue(GetValue(obj, GetIndexKey(i)), (i != start) ? 0 : from & MASK_BITS);
                if (bit >= 0) return bit + (i << MASK_LENGTH);
            }
            return -1;
        }

        /// <summary>
        /// Runs the same scan as FirstTrue, but when nothing is found it returns maxNo + 1, the
        /// first number past the range, instead of -1.
        /// </summary>
        public int FirstFalse(DObject obj, int maxNo, int from = 0)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            int start = from >> MASK_LENGTH;
            for (int i = start; i < total; i++)
            {
                int bit = BitsHelper.FirstFalse(GetValue(obj, GetIndexKey(i)), (i != start) ? 0 : from & MASK_BITS);
                if (bit >= 0) return bit + (i << MASK_LENGTH);
            }
            return maxNo + 1;
        }

        /// <summary>
        /// Removes the word keys outright, unlike Reset, which keeps them with value 0. After this,
        /// Dump skips these words because Contains fails for them.
        /// </summary>
        public void Clear(DObject obj, int maxNo)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            for (int i = 0; i < total; i++)
            {
                RemoveValue(obj, GetIndexKey(i));
            }
        }

        /// <summary>
        /// Covers words without needing maxNo by matching keys on the FieldKey prefix with ordinal
        /// comparison. Any key that starts with FieldKey is removed, whether or not GetIndexKey
        /// produced it.
        /// </summary>
        public void Clear(DObject obj)
        {
            foreach (var key in obj.MutableKeys)
            {
                if (key.StartsWith(m_FieldKey, StringComparison.Ordinal))
                {
                    RemoveValue(obj, key);
                }
            }
        }

        /// <summary>
        /// Writes 0 to words 0 through maxNo &gt;&gt; 6 and keeps their keys present; the default
        /// maxNo = 1 covers only word 0.
        /// </summary>
        public void Reset(DObject obj, int maxNo = 1)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            for (int i = 0; i < total; i++)
            {
                SetValue(obj, GetIndexKey(i), 0);
            }
        }

        /// <summary>
        /// Copies the words into a new DData; with target null the words keep this field's key
        /// names.
        /// </summary>
        public DData Dump(DObject obj, int maxNo, BitFlagValue target = null)
        {
            DData result = new DData();
            this.Dump(obj, maxNo, result, target);
            return result;
        }


        /// <summary>
        /// Copies each word i that exists in obj to the key that targetFlag builds for the same
        /// index. This moves the flags under another FieldKey while keeping their numbering. Words
        /// missing from obj are skipped rather than written as 0.
        /// </summary>
        public void Dump(DObject obj, int maxNo, DData result, BitFlagValue targetFlag = null)
        {
            if (targetFlag == null) targetFlag = this;
            var total = (maxNo >> MASK_LENGTH) + 1;
            for (int i = 0; i < total; i++)
            {
                var key = GetIndexKey(i);
                if (obj.Contains(key))
                {
                    SetValue(result, targetFlag.GetIndexKey(i), GetValue(obj, key));
                }
            }
        }


        /// <summary>
        /// Performs the same copy as the DData overload, writing into another DObject instead.
        /// </summary>
        public void Dump(DObject obj, int maxNo, DObject target, BitFlagValue targetFlag = null)
        {
            if (targetFlag == null) targetFlag = this;
            var total = (maxNo >> MASK_LENGTH) + 1;
            for (int i = 0; i < total; i++)
            {
                var key = GetIndexKey(i);
                if (obj.Contains(key))
                {
                    SetValue(target, targetFlag.GetIndexKey(i), GetValue(obj, key));
                }
            }
        }
        #endregion


        #region DData

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void SetValue(DData obj, string key, long value)
        {
            obj.SetLong(key, value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static long GetValue(DData obj, string key)
        {
            return obj.QueryLong(key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void RemoveValue(DData obj, string key)
        {
            obj.Remove(key);
        }

        /// <summary>
        /// Does the same read-modify-write of one bit as the DObject overload, with the word read
        /// through DData.QueryLong.
        /// </summary>
        public void Set(DData obj, int no, bool flag = true)
        {
            string key = FIELD_KEY(no);
            SetValue(obj, key, BitsHelper.SetBitsValue(GetValue(obj, key), FIELD_INDEX(no), 1, flag ? 1 : 0));
        }

        public void SetAll(DData obj, int maxNo)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            for (int i = 0; i < total; i++)
            {
                SetValue(obj, GetIndexKey(i), -1);
            }
        }

        public bool Check(DData obj, int no)
        {
            return BitsHelper.GetBitsValue32(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), 1) == 1;
        }

        public int TotalTrue(DData obj, int maxNo)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            int number = 0;
            for (int i = 0; i < total; i++)
            {
                number += BitsHelper.GetBitsCount(GetValue(obj, GetIndexKey(i)));
            }
            return number;
        }

        public int FirstTrue(DData obj, int maxNo, int from = 0)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            int start = from >> MASK_LENGTH;
            for (int i = start; i < total; i++)
            {
                int bit = BitsHelper.FirstTrue(GetValue(obj, GetIndexKey(i)), (i != start) ? 0 : from & MASK_BITS);
                if (bit >= 0) return bit + (i << MASK_LENGTH);
            }
            return -1;
        }

        public int FirstFalse(DData obj, int maxNo, int from = 0)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            int start = from >> MASK_LENGTH;
            for (int i = start; i < total; i++)
            {
                int bit = BitsHelper.FirstFalse(GetValue(obj, GetIndexKey(i)), (i != start) ? 0 : from & MASK_BITS);
                if (bit >= 0) return bit + (i << MASK_LENGTH);
            }
            return maxNo + 1;
        }

        /// <summary>
        /// Unlike the DObject overload, maxNo defaults to 1 here, which clears only word 0.
        /// </summary>
        public void Clear(DData obj, int maxNo = 1)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            for (int i = 0; i < total; i++)
            {
                RemoveValue(obj, GetIndexKey(i));
            }
        }

        public void Reset(DData obj, int maxNo = 1)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            for (int i = 0; i < total; i++)
            {
                SetValue(obj, GetIndexKey(i), 0);
            }
        }

        #endregion

        #region Dictionary<string, long>

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void SetValue(Dictionary<string, long> obj, string key, long value)
        {
            obj[key] = value;
        }

        /// <summary>
        /// A missing key reads as 0, so an absent word means all 64 flags in it are false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static long GetValue(Dictionary<string, long> obj, string key)
        {
            if (obj.TryGetValue(key, out var value)) return value; else return 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void RemoveValue(Dictionary<string, long> obj, string key)
        {
            obj.Remove(key);
        }

        public void Set(Dictionary<string, long> obj, int no, bool flag = true)
        {
            string key = FIELD_KEY(no);
            SetValue(obj, key, BitsHelper.SetBitsValue(GetValue(obj, key), FIELD_INDEX(no), 1, flag ? 1 : 0));
        }

        /// <summary>
        /// The dictionary indexer both adds missing words and overwrites existing ones, so SetAll
        /// always leaves every word present.
        /// </summary>
        public void SetAll(Dictionary<string, long> obj, int maxNo)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            for (int i = 0; i < total; i++)
            {
                SetValue(obj, GetIndexKey(i), -1);
            }
        }

        public bool Check(Dictionary<string, long> obj, int no)
        {
            return BitsHelper.GetBitsValue32(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), 1) == 1;
        }

        public int TotalTrue(Dictionary<string, long> obj, int maxNo)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            int number = 0;
            for (int i = 0; i < total; i++)
            {
                number += BitsHelper.GetBitsCount(GetValue(obj, GetIndexKey(i)));
            }
            return number;
        }

        public int FirstTrue(Dictionary<string, long> obj, int maxNo, int from = 0)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            int start = from >> MASK_LENGTH;
            for (int i = start; i < total; i++)
            {
                int bit = BitsHelper.FirstTrue(GetValue(obj, GetIndexKey(i)), (i != start) ? 0 : from & MASK_BITS);
                if (bit >= 0) return bit + (i << MASK_LENGTH);
            }
            return -1;
        }

        public int FirstFalse(Dictionary<string, long> obj, int maxNo, int from = 0)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            int start = from >> MASK_LENGTH;
            for (int i = start; i < total; i++)
            {
                int bit = BitsHelper.FirstFalse(GetValue(obj, GetIndexKey(i)), (i != start) ? 0 : from & MASK_BITS);
                if (bit >= 0) return bit + (i << MASK_LENGTH);
            }
            return maxNo + 1;
        }

        public void Clear(Dictionary<string, long> obj, int maxNo = 1)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            for (int i = 0; i < total; i++)
            {
                RemoveValue(obj, GetIndexKey(i));
            }
        }

        public void Reset(Dictionary<string, long> obj, int maxNo = 1)
        {
            int total = (maxNo >> MASK_LENGTH) + 1;
            for (int i = 0; i < total; i++)
            {
                SetValue(obj, GetIndexKey(i), 0);
            }
        }

        #endregion
    }
}

/*
 * Stores a numbered set of boolean flags packed 32 to an int, with each int kept under its own
 * string key in a DData, a DObject or a Dictionary<string, int>. Flag no lives in word no >> 5 at
 * bit no & 31, and each word's key is the instance prefix followed by a code for the word index,
 * built once by GetIndexKey and then cached. Each storage kind has private Get, Set and Remove
 * helpers, and the public set, check, count, search, clear and reset operations are repeated for
 * each kind on top of them, with BitsHelper doing the work inside a word. Operations over a range
 * take maxNo and touch words 0 through maxNo >> 5, and a missing word is read with a default of 0.
 * Dump copies whole words from a DObject into a DData or DObject, and can rename them under
 * another instance's prefix.
 */
using System;
using System.Runtime.CompilerServices;

namespace ETModel {
    public class BitFlagValue32 {
        // 数据库优化
        // 将当前的BITS变量内容拷贝到另外一个对象上
        public DData Dump(DObject obj, int maxNo, BitFlagValue32 target = null) {
            // Allocates a fresh DData, so the result holds only the words found in obj; when
            // target is null the keys keep this instance's prefix.
            DData dData = new DData();
            this.Dump(obj, maxNo, dData, target);
            return dData;
        }

        // 数据库优化
        // 将当前的BITS变量内容拷贝到另外一个对象上
        public void Dump(DObject obj, int maxNo, DData result, BitFlagValue32 targetFlag = null) {
            // Passing another BitFlagValue32 as targetFlag renames each word: word i is read under
            // this prefix and written under targetFlag's key for the same i, so the bits keep
            // their positions under a different field name.
            if(targetFlag == null)
            {
                targetFlag = this;
            }
            // (maxNo >> 5) + 1 words cover bits 0 through maxNo: for maxNo 31 that is one word,
            // for maxNo 32 it is two.
            var num = (maxNo >> 5) + 1;
            for (int i = 0; i < num; i++)
            {
                var key = GetIndexKey(i);
                // Words absent from obj are skipped rather than zeroed, so whatever result already
                // held under those keys survives.
                if(obj.Contains(key))
                {
                    SetValue(result, targetFlag.GetIndexKey(i), GetValue(obj, key));
                }
            }
        }

        // 数据库优化
        // 将当前的BITS变量内容拷贝到另外一个对象上
        public void Dump(DObject obj, int maxNo, DObject target, BitFlagValue32 targetFlag = null) {
            if(targetFlag == null)
            {
                targetFlag = this;
            }
            var num = (maxNo >> 5) + 1;
            for (int i = 0; i < num; i++)
            {
                var key = GetIndexKey(i);
                // As in the DData overload, only words present in obj are written, and target
                // words under absent keys are left as they were.
                if(obj.Contains(key))
                {
                    SetValue(target, targetFlag.GetIndexKey(i), GetValue(obj, key));
                }
            }
        }

        // 数据库优化
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SetValue(DData obj, string key, int value) {
            obj.SetInt(key, value);
        }

        // 数据库优化
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetValue(DData obj, string key) {
            // A missing word is requested with default 0, so an unset word reads as all bits
            // false.
            return obj.QueryInt(key, 0);
        }

        // 数据库优化
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RemoveValue(DData obj, string key) {
            // Removing the key, unlike writing 0, leaves no entry behind; later reads still see 0
            // through the default.
            obj.Remove(key);
        }

        // 数据库优化
        public void Set(DData obj, int no, bool flag = true)
        {
            // Only the one word that holds bit no is read, changed and written back. For no 70
            // that is word 70 >> 5 = 2 and bit 70 & 31 = 6.
            var key = FIELD_KEY(no);
            SetValue(obj, key, BitsHelper.SetBitsValue(GetValue(obj, key), FIELD_INDEX(no), 1, flag ? 1 : 0));
        }

        // 数据库优化
        public void SetAll(DData obj, int maxNo) {
            int num = (maxNo >> 5) + 1;
            for (int i = 0; i < num; i++)
            {
                // Writing an all-ones word also sets the bits past maxNo in the last word; for
                // maxNo 40 two words are written and all 64 of their bits end up set.
                SetValue(obj, GetIndexKey(i), unchecked((int)0xFFFFFFFF));
            }
        }

        // 数据库优化
        public bool Check(DData obj, int no)
        {
            return BitsHelper.GetBitsValue(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), 1) == 1;
        }

        // 数据库优化
        public int TotalTrue(DData obj, int maxNo) {
            var num = (maxNo >> 5) + 1;
            var count = 0;
            for (int i = 0; i < num; i++)
            {
                // Counts over whole words, so any set bits above maxNo in the last word are
                // included, as after SetAll.
                count += BitsHelper.GetBitsCount(GetValue(obj, GetIndexKey(i)), true);
            }
            return count;
        }

        // 数据库优化
        // 从start开始，找到第一个结果为true的位索引，如果没有结果则-1
        public int FirstTrue(DData obj, int maxNo, int from = 0) {
            var num = (maxNo >> 5) + 1;
            // Scanning starts at the word holding from; if that word index is already at or past
            // num, the loop never runs and -1 is returned.
            var first = from >> 5;
            for (int i = first; i < num; i++)
            {
                // Only the first word scanned gets the in-word offset from & 31, so bits below
                // from are skipped; later words are searched from bit 0. With from 37 the scan
                // begins in word 1 at bit 5.
                var index = BitsHelper.FirstTrue(GetValue(obj, GetIndexKey(i)), i != first ? 0 : from & MASK_BITS);
                if(index >= 0)
                {
                    // Converts back to a global bit number: a hit at bit 9 of word 2 gives 2 * 32
                    // + 9 = 73. A negative helper result counts as no hit in that word.
                    return index + (i << 5);
                }
            }
            return -1;
        }

        // 数据库优化
        // 从start开始，找到第一个结果为false的位索引，如果没有结果则为maxNo+1
        public int FirstFalse(DData obj, int maxNo, int from = 0) {
            var num = (maxNo >> 5) + 1;
            var first = from >> 5;
            for (int i = first; i < num; i++)
            {
                var index = BitsHelper.FirstFalse(GetValue(obj, GetIndexKey(i)), i != first ? 0 : from & MASK_BITS);
                if(index >= 0)
                {
                    return index + (i << 5);
                }
            }
            // The search covers whole words, so a clear bit past maxNo in the last word can also
            // be returned; any result above maxNo means nothing clear was found from from up to
            // maxNo.
            return maxNo + 1;
        }

        // 数据库优化
        public void Clear(DData obj, int maxNo = 1) {
            // The default maxNo of 1 covers only word 0, bits 0 to 31, so higher words stay unless
            // a larger maxNo is passed. Clear deletes the keys, while Reset stores explicit zeros
            // so the keys remain present.
            var num = (maxNo >> 5) + 1;
            for (int i = 0; i < num; i++)
            {
                RemoveValue(obj, GetIndexKey(i));
            }
        }

        // 数据库优化
        public void Reset(DData obj, int maxNo = 1) {
            var num = (maxNo >> 5) + 1;
            for (int i = 0; i < num; i++)
            {
                SetValue(obj, GetIndexKey(i), 0);
            }
        }

        // 数据库优化
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SetValue(System.Collections.Generic.Dictionary<string, int> obj, string key, int value) {
            obj[key] = value;
        }

        // 数据库优化
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetValue(System.Collections.Generic.Dictionary<string, int> obj, string key) {
            // The Dictionary overloads mirror the DData ones; here a missing key reads as 0
            // through TryGetValue.
            if(obj.TryGetValue(key, out var value))
            {
                return value;
            }
            return 0;
        }

        // 数据库优化
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RemoveValue(System.Collections.Generic.Dictionary<string, int> obj, string key) {
            obj.Remove(key);
        }

        // 数据库优化
        public void Set(System.Collections.Generic.Dictionary<string, int> obj, int no, bool flag = true)
        {
            var key = FIELD_KEY(no);
            SetValue(obj, key, BitsHelper.SetBitsValue(GetValue(obj, key), FIELD_INDEX(no), 1, flag ? 1 : 0));
        }

        // 数据库优化
        public void SetAll(System.Collections.Generic.Dictionary<string, int> obj, int maxNo) {
            int num = (maxNo >> 5) + 1;
            for (int i = 0; i < num; i++)
            {
                // -1 is the same all-ones bit pattern that the other overloads write as
                // unchecked((int)0xFFFFFFFF).
                SetValue(obj, GetIndexKey(i), -1);
            }
        }

        // 数据库优化
        public bool Check(System.Collections.Generic.Dictionary<string, int> obj, int no)
        {
            return BitsHelper.GetBitsValue(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), 1) == 1;
        }

        // 数据库优化
        public int TotalTrue(System.Collections.Generic.Dictionary<string, int> obj, int maxNo) {
            var num = (maxNo >> 5) + 1;
            var count = 0;
            for (int i = 0; i < num; i++)
            {
                count += BitsHelper.GetBitsCount(GetValue(obj, GetIndexKey(i)), true);
            }
            return count;
        }

        // 数据库优化
        // 从start开始，找到第一个结果为true的位索引，如果没有结果则-1
        public int FirstTrue(System.Collections.Generic.Dictionary<string, int> obj, int maxNo, int from = 0) {
            var num = (maxNo >> 5) + 1;
            var first = from >> 5;
            for (int i = first; i < num; i++)
            {
                var index = BitsHelper.FirstTrue(GetValue(obj, GetIndexKey(i)), i != first ? 0 : from & MASK_BITS);
                if(index >= 0)
                {
                    return index + (i << 5);
                }
            }
            return -1;
        }

        // 数据库优化
        // 从start开始，找到第一个结果为false的位索引，如果没有结果则为maxNo+1
        public int FirstFalse(System.Collections.Generic.Dictionary<string, int> obj, int maxNo, int from = 0) {
            var num = (maxNo >> 5) + 1;
            var first = from >> 5;
            for (int i = first; i < num; i++)
            {
                var index = BitsHelper.FirstFalse(GetValue(obj, GetIndexKey(i)), i != first ? 0 : from & MASK_BITS);
                if(index >= 0)
                {
                    return index + (i << 5);
                }
            }
            return maxNo + 1;
        }

        // 数据库优化
        public void Clear(System.Collections.Generic.Dictionary<string, int> obj, int maxNo = 1) {
            var num = (maxNo >> 5) + 1;
            for (int i = 0; i < num; i++)
            {
                RemoveValue(obj, GetIndexKey(i));
            }
        }

        // 数据库优化
        public void Reset(System.Collections.Generic.Dictionary<string, int> obj, int maxNo = 1) {
            var num = (maxNo >> 5) + 1;
            for (int i = 0; i < num; i++)
            {
                SetValue(obj, GetIndexKey(i), 0);
            }
        }

        /// <summary>
        /// A shift of five bits gives 32 flags per stored int. The loops write a literal 5 for the
        /// same shift, so the constant and those literals must stay equal.
        /// </summary>
        private const int MASK_LENGTH = 5;
        /// <summary>
        /// 31, the mask that picks the bit position within one word.
        /// </summary>
        private const int MASK_BITS = (1 << MASK_LENGTH) - 1;

        /// <summary>
        /// Prefix shared by every word key. The instance stores no bits, only how to name them, so
        /// one instance can serve any number of storage objects.
        /// </summary>
        private readonly string m_FieldKey;
        /// <summary>
        /// Maps a word index to its key string. An entry is added for every word index ever
        /// requested and is never removed.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, string> m_KeyCache = new System.Collections.Generic.Dictionary<int, string>();

        public BitFlagValue32(string key, int cacheNum = 1) {
            m_FieldKey = key;
            // Pre-builds keys for words 0 to cacheNum - 1; with the default of 1 only word 0 is
            // ready, and other keys are built on first use.
            for (int i = 0; i < cacheNum; i++)
            {
                GetIndexKey(i);
            }
        }

        // 避免desingerId太大，使用时在提前缓存
        private string GetIndexKey(int index) {
            if(!m_KeyCache.TryGetValue(index, out var key))
            {
                // The key is the prefix followed by RadixHelper.UID of the word index, so Dump's
                // source and target keys differ only in their prefix.
                key = m_FieldKey + RadixHelper.UID(index);
                m_KeyCache[index] = key;
            }
            return key;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private string FIELD_KEY(int no) {
            // The word holding bit no is no >> 5, so bits 0 to 31 share word 0 and bit 32 starts
            // word 1.
            return GetIndexKey(no >> MASK_LENGTH);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int FIELD_INDEX(int no) {
            return no & MASK_BITS;
        }

        // 数据库优化
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SetValue(DObject obj, string key, int value) {
            obj.SetInt(key, value);
        }

        // 数据库优化
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetValue(DObject obj, string key) {
            return obj.GetInt(key, 0);
        }

        // 数据库优化
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RemoveValue(DObject obj, string key) {
            obj.Remove(key);
        }

        // 设置xx的第no个位的值
        public void Set(DObject obj, int no, bool flag = true)
        {
            var key = FIELD_KEY(no);
            // Same read-modify-write as the other overloads; calling with flag false clears the
            // one bit and leaves the other 31 in the word untouched.
            SetValue(obj, key, BitsHelper.SetBitsValue(GetValue(obj, key), FIELD_INDEX(no), 1, flag ? 1 : 0));
        }

        // 数据库优化
        public void SetAll(DObject obj, int maxNo) {
            int num = (maxNo >> 5) + 1;
            for (int i = 0; i < num; i++)
            {
                SetValue(obj, GetIndexKey(i), unchecked((int)0xFFFFFFFF));
            }
        }

        // 数据库优化
        public bool Check(DObject obj, int no)
        {
            return BitsHelper.GetBitsValue(GetValue(obj, FIELD_KEY(no)), FIELD_INDEX(no), 1) == 1;
        }

        // 数据库优化
        public int TotalTrue(DObject obj, int maxNo) {
            var num = (maxNo >> 5) + 1;
            var count = 0;
            for (int i = 0; i < num; i++)
            {
                count += BitsHelper.GetBitsCount(GetValue(obj, GetIndexKey(i)), true);
            }
            return count;
        }


        // 数据库优化
        // 从start开始，找到第一个结果为true的位索引，如果没有结果则-1
        public int FirstTrue(DObject obj, int maxNo, int from = 0) {
            var num = (maxNo >> 5) + 1;
            var first = from >> 5;
            for (int i = first; i < num; i++)
            {
                var index = BitsHelper.FirstTrue(GetValue(obj, GetIndexKey(i)), i != first ? 0 : from & MASK_BITS);
                if(index >= 0)
                {
                    return index + (i << 5);
                }
            }
            return -1;
        }

        // 数据库优化
        // 从start开始，找到第一个结果为false的位索引，如果没有结果则为maxNo+1
        public int FirstFalse(DObject obj, int maxNo, int from = 0) {
            var num = (maxNo >> 5) + 1;
            var first = from >> 5;
            for (int i = first; i < num; i++)
            {
                var index = BitsHelper.FirstFalse(GetValue(obj, GetIndexKey(i)), i != first ? 0 : from & MASK_BITS);
                if(index >= 0)
                {
                    return index + (i << 5);
                }
            }
            return maxNo + 1;
        }

        // 数据库优化
        public void Clear(DObject obj, int maxNo = 1) {
            var num = (maxNo >> 5) + 1;
            for (int i = 0; i < num; i++)
            {
                RemoveValue(obj, GetIndexKey(i));
            }
        }

        // 数据库优化
        public void Reset(DObject obj, int maxNo = 1) {
            var num = (maxNo >> 5) + 1;
            for (int i = 0; i < num; i++)
            {
                SetValue(obj, GetIndexKey(i), 0);
            }
        }
    }
}

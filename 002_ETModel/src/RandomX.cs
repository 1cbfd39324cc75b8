/*
 * RandomX is a seeded pseudo-random generator that keeps a 48-bit state and advances it with a
 * linear congruential step. It adds helpers for integer, float and Fix64 ranges, probability
 * checks, uniform and weighted picks, shuffles, success counts and random strings. Every draw goes
 * through BitsNext, via Next(), and that call locks the instance, so a given seed and the same
 * call order always give the same results. Instances come from the ConcurrentPool base, and Get
 * reseeds each one it hands out. The static RandUInt64 and RandInt64 instead use a shared
 * System.Random and ignore any instance's seed.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public partial class RandomX : ConcurrentPool<RandomX>
    {
        /// <summary>
        /// Shared instance seeded from DateMgr.Local.Now. Each draw locks it, so threads that use
        /// it at the same time interleave one sequence.
        /// </summary>
        public static readonly RandomX I = new RandomX(DateMgr.Local.Now);

        /// <summary>
        /// Scrambled generator state. SetSeed and BitsNext mask it, so it stays within 48 bits.
        /// </summary>
        private long m_Seed;
        private const long MULTIPLIER = 0x5DEECE66DL;
        private const long ADDEND = 0xBL;
        /// <summary>
        /// The product in BitsNext can overflow a long. In an unchecked context it wraps modulo
        /// 2^64, and the low 48 bits that this mask keeps are still the correct result modulo 2^48.
        /// </summary>
        private const long MASK = (1L << 48) - 1;
        /// <summary>
        /// Takes a pooled instance and reseeds it, so a recycled instance never carries over its
        /// old state. With the default seed 0, every instance from Get yields the same sequence.
        /// </summary>
        public static RandomX Get(long seed = 0)
        {
            RandomX random = RandomX.Take();
            random.SetSeed(seed);
            return random;
        }

        public static int SmartArrayAllocThreshold = 64;

        /// <summary>
        /// Used only by RandUInt64 and RandInt64. Callers lock it because System.Random instances
        /// are not thread safe.
        /// </summary>
        private static readonly Random s_Random = new Random();

        /// <summary>
        /// Leaves m_Seed at 0. Get reseeds instances that the pool creates this way.
        /// </summary>
        public RandomX()
        {

        }

        public RandomX(long seed)
        {
            SetSeed(seed);
        }

        /// <summary>
        /// The int is sign-extended to long, so RandomX(5) and RandomX(5L) produce the same
        /// sequence.
        /// </summary>
        public RandomX(int seed)
        {
            SetSeed(seed);
        }

        /// <summary>
        /// XORs the seed with MULTIPLIER and keeps 48 bits. Only the low 48 bits of the seed
        /// matter, so seeds that differ only above bit 47 give identical sequences.
        /// </summary>
        public void SetSeed(long seed)
        {
            lock (this)
            {
                m_Seed = (seed ^ MULTIPLIER) & MASK;
            }
        }

        /// <summary>
        /// Returns the scrambled state, not the value passed to SetSeed. Passing it back to SetSeed
        /// would XOR it again and start a different sequence.
        /// </summary>
        public long GetSeed()
        {
            return m_Seed;
        }

        /// <summary>
        /// Advances the state one step and returns its top numBits bits. For numBits below 32 the
        /// result is non-negative.
        /// </summary>
        internal int BitsNext(int numBits)
        {
            lock (this)
            {
                m_Seed = (m_Seed * MULTIPLIER + ADDEND) & MASK;
                // With numBits = 32 the shift is 16 and all 32 bits are kept, so the cast to int
                // can turn the top bit into a negative sign.
                return (int)(((m_Seed >> (48 - numBits)) & 0xffffffffL));
            }
        }

        private const string NonceValues = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        /// <summary>
        /// Returns a value in [0, int.MaxValue]. int.MinValue is mapped to 0 first, because
        /// Math.Abs(int.MinValue) throws OverflowException.
        /// </summary>
        public int Next()
        {
            int result = BitsNext(32);
            if (result == int.MinValue)
            {
                result = 0;
            }
            return Math.Abs((int)result);
        }

        /// <summary>
        /// Scales n to an integer bound, draws below it and scales back, giving steps of 1/precise.
        /// For example, n = 1.5 with precise 10000 becomes bound 15000, so the result lies between
        /// 0 and 1.4999. If n * precise truncates to 0, the result is 0.
        /// </summary>
        public float Next(float n, int precise = 10000)
        {
            if (n == 0f)
            {
                return 0f;
            }
            var tmp = (int)(n * precise);
            return 1f * Next(tmp) / precise;
        }

        /// <summary>
        /// Swaps the bounds so the width is non-negative. The result lies in [start, end) on a
        /// 1/precise grid.
        /// </summary>
        public float Next(float start, float end, int precise = 10000)
        {
            if (start > end)
            {
                var tmp = end;
                end = start;
                start = tmp;
            }
            return start + this.Next(end - start, precise);
        }

        /// <summary>
        /// Succeeds with probability f, truncated to a multiple of 1/precise. For f = 0.25,
        /// Next(10000) &lt; 2500 holds for 2500 of 10000 outcomes. Any f &gt;= 1 always succeeds.
        /// </summary>
        public bool True(float f, int precise = 10000)
        {
            if (f <= 0f)
                return false;
            return Next(precise) < (int)(f * precise);
        }

        /// <summary>
        /// Same check as the float overload, using the Fix64's flt_value.
        /// </summary>
        public bool True(Fix64 f, int precise = 10000)
        {
            if (f <= Fix64.zero)
                return false;
            return Next(precise) < (int)(f.flt_value * precise);
        }

        /// <summary>
        /// Multiplies by precise in Fix64, draws an integer below the int_value of the product,
        /// then divides back by precise.
        /// </summary>
        public Fix64 Next(Fix64 n, int precise = 10000)
        {
            if (n == Fix64.zero) return Fix64.zero;
            Fix64 tmp = n * precise;
            tmp = Fix64.New(Next(tmp.int_value));
            return tmp / precise;
        }

        public Fix64 Next(Fix64 start, Fix64 end, int precise = 10000)
        {
            if (start > end) {
                var tmp = end;
                end = start;
                start = tmp;
            }
            return start + this.Next(end - start, precise);
        }

        /// <summary>
        /// Returns Next() modulo n, which is in [0, n) for positive n. A zero bound returns 0
        /// instead of dividing by zero.
        /// </summary>
        public int Next(int n)
        {
            if (n == 0) return 0;
            return Next() % n;
        }

        /// <summary>
        /// The end is exclusive. Next(3, 7) is 3 + Next(4), so it gives 3 to 6. When start equals
        /// end, the result is start.
        /// </summary>
        public int Next(int start, int end)
        {
            if (start > end)
            {
                var tmp = end;
                end = start;
                start = tmp;
            }
            return start + this.Next(end - start);
        }

        /// <summary>
        /// Both ends are inclusive. Select(3, 7) is 3 + Next(5), so it gives 3 to 7.
        /// </summary>
        public int Select(int start, int end)
        {
            if (start == end) return start;
            if (start > end)
            {
                var tmp = end;
                end = start;
                start = tmp;
            }
            return start + this.Next(end - start + 1);
        }

        /// <summary>
        /// Each item is equally likely. A null or empty list yields default(T).
        /// </summary>
        public T SelectItem<T>(IList<T> source)
        {
            if (source == null || source.Count == 0)
            {
                return default(T);
            }
            return source[this.Next(source.Count)];
        }

        public TResult SelectItem<T, TResult>(IList<T> source, Func<T, TResult> converter)
        {
            if (source == null || source.Count == 0)
            {
                return default(TResult);
            }
            return converter(source[this.Next(source.Count)]);
        }

        /// <summary>
        /// A null or empty source returns null rather than an empty list. Otherwise the overload
        /// that takes a result list fills the new list.
        /// </summary>
        public List<T> SelectItems<T>(IList<T> source, int count)
        {
            if (source == null || source.Count == 0)
            {
                return null;
            }
            var result = new List<T>(count);
            SelectItems(source, count, result);
            return result;
        }

        public List<TResult> SelectItems<T, TResult>(IList<T> source, int count, Func<T, TResult> converter)
        {
            if (source == null || source.Count == 0)
            {
                return null;
            }
            var result = new List<TResult>(count);
            SelectItems(source, count, result, converter);
            return result;
        }

        /// <summary>
        /// Draws count times with replacement and tallies each item, so the values sum to count. A
        /// count of 0 gives an empty dictionary.
        /// </summary>
        public Dictionary<T, int> SelectItemsAsDict<T>(IList<T> datas, int count)
        {
            if (datas == null || datas.Count == 0)
            {
                return null;
            }
            var total = datas.Count;
            var result = new Dictionary<T, int>(count);
            for (int i = 0; i < count; i++)
            {
                var data = datas[this.Next(total)];
                if (!result.ContainsKey(data))
                {
                    result[data] = 1;
                }
                else
                {
                    result[data] += 1;
                }
            }
            return result;
        }
        /// <summary>
        /// Tallies by converted key, so distinct items that convert to the same key share one
        /// count.
        /// </summary>
        public Dictionary<TResult, int> SelectItemsAsDict<T, TResult>(IList<T> datas, int count, Func<T, TResult> converter)
        {
            if (datas == null || datas.Count == 0)
            {
                return null;
            }
            var total = datas.Count;
            var result = new Dictionary<TResult, int>(count);
            for (int i = 0; i < count; i++)
            {
                var data = converter(datas[this.Next(total)]);
                if (!result.ContainsKey(data))
                {
                    result[data] = 1;
                }
                else
                {
                    result[data] += 1;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads each entry's "rate" through QueryInt, with a default of 0, into a pooled list. The
        /// returned keys are indexes into the list, and each value is how many of the count draws
        /// landed there.
        /// </summary>
        public Dictionary<int, int> SelectMulti(List<DData> list, int count)
        {
            if (list == null || list.Count == 0)
                return null;
            var list2 = Pools.GetList<int>();
            foreach (var item in list)
            {
                list2.Add(item.QueryInt("rate", 0));
            }
            var result = this.SelectMultiInner(list2, count);
            Pools.Release(list2);
            return result;
        }

        public Dictionary<int, int> SelectMulti(DData[] list, int count)
        {
            if (list == null || list.Length == 0)
                return null;
            var list2 = Pools.GetList<int>();
            foreach (var item in list)
            {
                list2.Add(item.QueryInt("rate", 0));
            }
            var result = this.SelectMultiInner(list2, count);
            Pools.Release(list2);
            return result;
        }

        public Dictionary<int, int> SelectMulti(List<int> weights, int count)
        {
            return SelectMultiInner(weights, count);
        }

        public Dictionary<int, int> SelectMulti(int[] weights, int count)
        {
            return SelectMultiInner(weights, count);
        }

        /// <summary>
        /// Makes count weighted draws with replacement in one pass: it draws count values below the
        /// total, sorts them, and walks the cumulative weights once. For weights [2,0,3], the total
        /// is 5. Sorted draws [0,1,4] give index 0 two hits (0 and 1 are below 2) and index 2 one
        /// hit (4 is below 5), so the result is {0:2, 2:1}.
        /// </summary>
        private Dictionary<int, int> SelectMultiInner(IList<int> weights, int count)
        {
            if (weights == null || weights.Count <= 0)
                return null;
            var totalWeight = 0;
            foreach (var w in weights)
            {
                totalWeight += w;
            }
            if (totalWeight <= 0)
                return null;

            var length = weights.Count;
            // There cannot be more distinct keys than either the number of weights or the number
            // of draws.
            var resultDict = new Dictionary<int, int>(Math.Min(length, count));

            var cachedNums = Pools.GetList<int>();

            for (int i = 0; i < count; i++)
            {
                cachedNums.Add(Next(totalWeight));
            }

            // The walk below needs the draws in ascending order.
            SortHelper.SortQ(cachedNums, (lhs, rhs) => lhs - rhs, true);

            int cachedStart = 0;
            int val = 0;
            for (int i = 0; i < length; i++)
            {
                var w = weights[i];
                if (w <= 0)
                    continue;
                val += w;
                // cachedStart persists across weights, so each draw is counted exactly once. A
                // draw at or above the running total stays for a later index.
                for (; cachedStart < count; cachedStart++)
                {
                    if (val <= cachedNums[cachedStart])
                        break;

                    //select it.
                    if (!resultDict.ContainsKey(i))
                    {
                        resultDict[i] = 1;
                    }
                    else
                    {
                        resultDict[i] += 1;
                    }
                }
                // Once every draw is assigned, the remaining weights are skipped.
                if (cachedStart >= count)
                    break;
            }

            Pools.Release(cachedNums);
            return resultDict;
        }

        /// <summary>
        /// Picks uniformly with replacement until the list holds count items.
        /// </summary>
        public List<T> SelectN<T>(List<T> source, int count, bool disarrange = false)
        {
            var result = new List<T>();
            SelectN(source, result, count, disarrange);
            return result;
        }

        /// <summary>
        /// Appends to result until result.Count reaches count, so items already in result count
        /// toward the total.
        /// </summary>
        public void SelectN<T>(List<T> source, List<T> result, int count, bool disarrange = false)
        {
            var length = source.Count;
            if (length == 0)
                return;

            var selectedCnt = result.Count;
            // Locates the last item already in result so disarrange can avoid repeating it across
            // calls. IndexOf finds the first equal element, and an item not in source gives -1.
            var lastOne = selectedCnt > 0 ? source.IndexOf(result[selectedCnt - 1]) : -1;
            // With one candidate and disarrange on, at most one item is added, and only when
            // lastOne is -1. The result can therefore end up shorter than count.
            if (length == 1)
            {
                if (!disarrange)
                {
                    var data = source[0];
                    for (int i = selectedCnt; i < count; i++)
                    {
                        result.Add(data);
                    }
                    return;
                }
                else
                {
                    if (lastOne < 0)
                    {
                        result.Add(source[0]);
                        return;
                    }
                    return;
                }
            }

            while (selectedCnt < count)
            {
                var selected = this.Next(length);
                // On a repeat, the pick moves to the next index with wrap-around, so no two
                // consecutive picks share an index. For length 3 and lastOne 1, draws 1 and 2 both
                // give index 2.
                if (disarrange && selected == lastOne)
                {
                    selected = (selected + 1) % length;
                }
                result.Add(source[selected]);
                lastOne = selected;
                selectedCnt++;
            }
        }

        /// <summary>
        /// A non-positive totalWeight makes the method recompute the total from the positive
        /// weights. It then draws below the total and returns the first index whose cumulative
        /// weight exceeds the draw. For weights [3,0,5] with draw 4, the running totals are 3 and
        /// then 8, so it returns 2. It returns -1 when there are no positive weights.
        /// </summary>
        private int Select(List<int> weights, int length, int totalWeight)
        {
            if (length <= 0)
                return -1;
            if (totalWeight <= 0)
            {
                totalWeight = 0;
                for (int i = 0; i < length; i++)
                {
                    if(weights[i] > 0)
                        totalWeight += weights[i];
                }
            }
            if (totalWeight <= 0)
                return -1;
            var selected = this.Next(totalWeight);
            var val = 0;
            for (int i = 0; i < length; i++)
            {
                var w = weights[i];
                if (w <= 0)
                    continue;
                val += w;
	            if (selected < val)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Same algorithm over a span, so stackalloc buffers and arrays share it.
        /// </summary>
        private int Select(ReadOnlySpan<int> weights, int length, int totalWeight)
        {
            if (length <= 0)
                return -1;
            if (totalWeight <= 0)
            {
                totalWeight = 0;
                for (int i = 0; i < length; i++)
                {
                    if (weights[i] > 0)
                        totalWeight += weights[i];
                }
            }
            if (totalWeight <= 0)
                return -1;
            var selected = this.Next(totalWeight);
            var val = 0;
            for (int i = 0; i < length; i++)
            {
                var w = weights[i];
                if (w <= 0)
                    continue;
                val += w;
                if (selected < val)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The default -1 makes Select compute the total itself.
        /// </summary>
        public int Select(List<int> weights, int totalWeight = -1)
        {
            if (weights == null)
                return -1;
            return Select(weights, weights.Count, totalWeight);
        }

        public int Select(int[] weights, int totalWeight = -1)
        {
            if (weights == null)
                return -1;
            return Select((ReadOnlySpan<int>)weights, weights.Length, totalWeight);
        }

        /// <summary>
        /// Collects the weights, picks an index and returns that element, or default(T) when
        /// nothing is picked. Up to SmartArrayAllocThreshold weights go in a stack buffer; longer
        /// sources use a pooled list that is released afterwards.
        /// </summary>
        private T Select<T>(IList<T> source, int length, Func<T, int> weightGetter)
        {
            if (length <= 0)
                return default(T);
            var totalWeight = 0;
            var selectedIndex = -1;
            if (length <= SmartArrayAllocThreshold)
            {
                // With the default threshold of 64, this buffer is at most 256 bytes.
                Span<int> weights = stackalloc int[length];
                for (int i = 0; i < length; i++)
                {
                    var w = weightGetter(source[i]);
                    weights[i] = w;
                    totalWeight += w;
                }
                if (totalWeight > 0)
                    selectedIndex = Select((ReadOnlySpan<int>)weights, length, totalWeight);
            }
            else
            {
                var weights = Pools.GetList<int>();
                for (int i = 0; i < length; i++)
                {
                    var w = weightGetter(source[i]);
                    if (w < 0)
                        continue;
                    weights.Add(w);
                    totalWeight += w;
                }
                selectedIndex = this.Select(weights, totalWeight);
                Pools.Release(weights);
            }

            if (selectedIndex >= 0)
                return source[selectedIndex];
            else
                return default(T);
        }

        public T Select<T>(List<T> source, Func<T, int> weightGetter)
        {
            if (source == null)
                return default(T);
            return Select(source, source.Count, weightGetter);
        }

        public T Select<T>(T[] source, Func<T, int> weightGetter)
        {
            if (source == null)
                return default(T);
            return Select(source, source.Length, weightGetter);
        }

        /// <summary>
        /// Same as the one-argument version, except the weight getter also receives each element's
        /// index.
        /// </summary>
        private T Select<T>(IList<T> source, int length, Func<T, int, int> weightGetter)
        {
            if (length <= 0)
                return default(T);
            var totalWeight = 0;
            var selectedIndex = -1;
            if (length <= SmartArrayAllocThreshold)
            {
                Span<int> weights = stackalloc int[length];
                for (int i = 0; i < length; i++)
                {
                    var w = weightGetter(source[i], i);
                    weights[i] = w;
                    totalWeight += w;
                }
                if (totalWeight > 0)
                    selectedIndex = Select((ReadOnlySpan<int>)weights, length, totalWeight);
            }
            else
            {
                var weights = Pools.GetList<int>();
                for (int i = 0; i < length; i++)
                {
                    var w = weightGetter(source[i], i);
                    if (w < 0)
                        continue;
                    weights.Add(w);
                    totalWeight += w;
                }
                selectedIndex = this.Select(weights, totalWeight);
                Pools.Release(weights);
            }

            if (selectedIndex >= 0)
                return source[selectedIndex];
            else
                return default(T);
        }

        public T Select<T>(List<T> source, Func<T, int, int> weightGetter)
        {
            if (source == null)
                return default(T);
            return Select(source, source.Count, weightGetter);
        }

        public T Select<T>(T[] source, Func<T, int, int> weightGetter)
        {
            if (source == null)
                return default(T);
            return Select(source, source.Length, weightGetter);
        }

        /// <summary>
        /// The weight comes from weightKey through QueryInt, where a missing value counts as 0.
        /// </summary>
        public DData Select(DData[] source, string weightKey = "rate")
        {
            if (source == null)
                return null;
            return Select(source, (data) => data.QueryInt(weightKey, 0));
        }

        public DData Select(List<DData> source, string weightKey = "rate")
        {
            if (source == null)
                return null;
            return Select(source, (data) => data.QueryInt(weightKey, 0));
        }

        /// <summary>
        /// Throws ArgumentException unless n &lt;= m &lt;= 65536. Otherwise the overload that takes
        /// an output array fills a new array of n entries.
        /// </summary>
        public int[] SelectNFromM(int m, int n)
        {
            if (m < n || m > IntArray.MaxLength)
                throw new ArgumentException($"m >= n && m <= {IntArray.MaxLength}");

            var result = new int[n];
            SelectNFromM(m, n, result);
            return result;
        }

        /// <summary>
        /// Pools int arrays in buckets of 16, 64, 256, 1024, 4096, 16384 and 65536 entries, with
        /// one queue per bucket guarded by a lock on s_Queues.
        /// </summary>
        private class IntArray
        {
            public const int MaxLength = 65536;
            static int[] s_Capacity = new int[] { 16, 64, 256, 1024, 4096, 16384, IntArray.MaxLength};
            static readonly Dictionary<int, Queue<int[]>> s_Queues = new Dictionary<int, Queue<int[]>>();

            /// <summary>
            /// Returns an array of the bucket size, for example 256 for a length of 100. Only the
            /// first length slots are set to 0, 1, 2 and so on, so later slots may hold data from
            /// an earlier use.
            /// </summary>
            public static int[] Get(int length)
            {
                int[] array;
                var size = GetIndex(length);
                lock (s_Queues)
                {
                    if (!s_Queues.TryGetValue(size, out var list))
                    {
                        list = new Queue<int[]>();
                        s_Queues.Add(size, list);
                    }
                    if (list.Count > 0)
                    {
                        array = list.Dequeue();
                    }
                    else
                    {
                        array = new int[size];
                    }
                }
                for (int i = 0; i < length; i++)
                {
                    array[i] = i;
                }
                return array;
            }

            /// <summary>
            /// Uses array.Length as the bucket key, which matches the queue that Get created for an
            /// array it returned.
            /// </summary>
            public static void Recycle(int[] array)
            {
                lock (s_Queues)
                {
                    s_Queues[array.Length].Enqueue(array);
                }
            }

            /// <summary>
            /// Returns the smallest bucket capacity that fits the length, not a position in
            /// s_Capacity.
            /// </summary>
            private static int GetIndex(int length)
            {
                for (int i = 0; i < s_Capacity.Length; i++)
                {
                    if (length <= s_Capacity[i])
                    {
                        return s_Capacity[i];
                    }
                }
                return IntArray.MaxLength;
            }

            /// <summary>
            /// Writes each slot's own index into it.
            /// </summary>
            public static void InitArray(Span<int> span)
            {
                for (int i = 0,len = span.Length; i < len; i++)
                {
                    span[i] = i;
                }
            }
        }

        public void Disorder<T>(IList<T> list)
        {
            this.Disorder(list, 0, list.Count);
        }

        /// <summary>
        /// Fisher-Yates shuffle over the range. Each position n swaps with a random position from n
        /// to the end of the range. Throws ArgumentException if the range passes the end of the
        /// list.
        /// </summary>
        public void Disorder<T>(IList<T> list, int startIndex, int count)
        {
            if (startIndex + count > list.Count)
            {
                throw new ArgumentException("startIndex + count <= list.Count");
            }
            int num;
            int n = startIndex;
            while (count > 0)
            {
                // The post-decrement draws below the current remaining count. For a count of 3,
                // the draws use bounds 3, 2 and 1, and the last draw always returns 0.
                num = this.Next(count--) + n;
                if (num != n)
                {
                    T t = list[n];
                    list[n] = list[num];
                    list[num] = t;
                }
                n++;
            }
        }

        /// <summary>
        /// 数组乱序
        /// </summary>
        public void Disorder<T>(T[] array)
        {
            this.Disorder(array, 0, array.Length);
        }

        /// <summary>
        /// Array version of the same shuffle.
        /// </summary>
        public void Disorder<T>(T[] array, int startIndex, int count)
        {
            if (startIndex + count > array.Length)
            {
                throw new ArgumentException("startIndex + count <= array.Length");
            }
            int num;
            int n = startIndex;
            while (count > 0)
            {
                num = this.Next(count--) + n;
                if (num != n)
                {
                    T t = array[n];
                    array[n] = array[num];
                    array[num] = t;
                }
                n++;
            }
        }

        /// <summary>
        /// Weighted pick of a key. The draw is below the sum of all values, and the walk skips
        /// non-positive values. Keys are visited in dictionary enumeration order, so the outcome
        /// for a seed also depends on that order.
        /// </summary>
        public T Select<T>(Dictionary<T, int> source)
        {
            if (source == null || source.Count == 0)
            {
                return default(T);
            }
            int num = 0;
            foreach (KeyValuePair<T, int> current in source)
            {
                num += current.Value;
            }
            if (num <= 0)
            {
                return default(T);
            }
            int num2 = this.Next(num);
            int num3 = 0;
            foreach (KeyValuePair<T, int> current2 in source)
            {
                if (current2.Value > 0)
                {
                    num3 += current2.Value;
                    if (num2 < num3)
                    {
                        return current2.Key;
                    }
                }
            }
            return default(T);
        }


        /// <summary>
        /// When times is at least floor(1/percent), returns the truncated expected count without
        /// drawing. For example, 0.3 and 10 give divider 3 and return 3. Otherwise it makes a
        /// single roll, so 0.3 and 2 return 1 with probability 0.3 and otherwise 0. Throws if
        /// percent is above 1.
        /// </summary>
        public int SelectTimes(float percent, int times)
        {
            if (percent > 1f)
            {
                throw new ArgumentOutOfRangeException("percent must not greater then 1.0f");
            }
            if (percent <= 0 || times <= 0)
            {
                return 0;
            }
            var divider = (int)(1f / percent);
            if (times >= divider)
            {
                return (int)(times * percent);
            }
            else
            {
                // Next(1f, 10000) resolves to the Next(float, int) overload, a value in [0, 1) in
                // steps of 1/10000.
                return Next(1f, 10000) < percent ? 1 : 0;
            }
        }

        /// <summary>
        /// Treats percent as out of 100. Each full hundred of times contributes exactly percent
        /// successes, and the rest are rolled one by one. For 30 and 250, the result is 2 * 30 = 60
        /// plus 50 rolls of 30 percent each. A percent of 100 or more returns times.
        /// </summary>
        public int SelectTimes(int percent, int times)
        {
            if (percent <= 0 || times <= 0)
            {
                return 0;
            }
            if (percent >= 100)
            {
                return times;
            }
            var result = times >= 100 ? times / 100 * percent : 0;
            times %= 100;
            while (times-- > 0)
            {
                if (Next(100) < percent)
                    result += 1;
            }
            return result;
        }

        /// <summary>
        /// Builds the string from the 62 characters in NonceValues, so the result follows the
        /// instance's seed.
        /// </summary>
        public string Nonce(int length = 12)
        {
            return Nonce(NonceValues, length);
        }

        /// <summary>
        /// Fills a stack buffer with characters drawn uniformly from source, then copies it into a
        /// new string.
        /// </summary>
        public string Nonce(string source, int length)
        {
            var source_len = source.Length;
            Span<char> buff = stackalloc char[length];
            for (int i = 0; i < length; i++)
            {
                buff[i] = source[Next(source_len)];
            }
            return buff.ToString();
        }

        /// <summary>
        /// Reads 8 bytes from the shared System.Random and combines them in the machine's byte
        /// order. It does not use any instance's seed.
        /// </summary>
        public static UInt64 RandUInt64()
        {
            var arr = new byte[8];
            lock (s_Random) s_Random.NextBytes(arr);

            return BitConverter.ToUInt64(arr, 0);
        }

        /// <summary>
        /// Same bytes as RandUInt64 read as a signed value, so the result can be negative.
        /// </summary>
        public static Int64 RandInt64()
        {
            var arr = new byte[8];
            lock (s_Random) s_Random.NextBytes(arr);

            return BitConverter.ToInt64(arr, 0);
        }
    }
}
